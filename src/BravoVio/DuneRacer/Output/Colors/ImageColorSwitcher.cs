/*
 * Recolours a UI Image with the first colour of the current level theme.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BravoVio.DuneRacer.Output.Colors
{
    [RequireComponent(typeof(Image))]
    public class ImageColorSwitcher : LevelColorSwitcher
    {
        private Image image;
        
        protected override void Init()
        {
            // Fetched before base.Init, because base.Init calls SetColors, which needs image.
            image = GetComponent<Image>();
            base.Init();
        }

        protected override void SetColors(ColorThemeData colorTheme)
        {
            image.color = colorTheme.Colors[0];
        }
    }
}
