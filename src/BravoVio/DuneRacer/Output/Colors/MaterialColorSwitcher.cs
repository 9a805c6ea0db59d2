/*
 * Writes the first numOfColors theme colours into colour properties of one material, with names
 * built from a format.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Output.Colors
{
    public class MaterialColorSwitcher : LevelColorSwitcher
    {
        [SerializeField]
        private int firstColor = 1;
        [SerializeField]
        private int numOfColors;
        [SerializeField]
        private string colorNameFormat = "_Color{0}";
        [SerializeField]
        private Material material;

        protected override void SetColors(ColorThemeData colorTheme)
        {
            for (int i = 0; i < numOfColors; i++)
            {
                // With firstColor 1, entry 0 goes to "_Color1" and entry 1 to "_Color2". The theme
                // needs at least numOfColors entries.
                material.SetColor(string.Format(colorNameFormat, i + firstColor), colorTheme.Colors[i]);
            }
        }
    }
}
