/*
 * Sets a particle system's start colour from the first colour of the current level theme.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Output.Colors
{
    public class ParticleColorSwitcher : LevelColorSwitcher
    {
        [SerializeField]
        private ParticleSystem particleSystem;

        private ParticleSystem.MainModule mainModule;

        private void Awake()
        {
            // Cached in Awake, which Unity runs before Start, so the module is ready when Init
            // first calls SetColors.
            mainModule = particleSystem.main;
        }

        protected override void SetColors(ColorThemeData colorTheme)
        {
            mainModule.startColor = colorTheme.Colors[0];
        }
    }
}
