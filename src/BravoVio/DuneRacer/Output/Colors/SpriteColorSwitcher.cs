/*
 * Tints a SpriteRenderer with the first colour of the current level theme.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Output.Colors
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteColorSwitcher : LevelColorSwitcher
    {
        private SpriteRenderer spriteRenderer;
        
        protected override void Init()
        {
            // Fetched before base.Init, because base.Init calls SetColors, which uses
            // spriteRenderer.
            spriteRenderer = GetComponent<SpriteRenderer>();
            base.Init();
        }

        protected override void SetColors(ColorThemeData colorTheme)
        {
            spriteRenderer.color = colorTheme.Colors[0];
        }
    }
}
