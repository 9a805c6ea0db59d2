/*
 * Holds an ordered colour palette and can blend two palettes entry by entry.
 */
using System;
using UnityEngine;

namespace BravoVio.DuneRacer.Output.Colors
{
    [Serializable]
    public class ColorThemeData
    {
        public Color[] Colors;

        /// <summary>
        /// The result has as many entries as from; if to has fewer, indexing throws. Color.Lerp
        /// clamps t to 0..1, so t 0.25 blends a quarter of the way to to.
        /// </summary>
        public static ColorThemeData Lerp(ColorThemeData from, ColorThemeData to, float t)
        {
            ColorThemeData result = new ColorThemeData
            {
                Colors = new Color[from.Colors.Length]
            };
            
            for (int i = 0; i < result.Colors.Length; i++)
            {
                result.Colors[i] = Color.Lerp(from.Colors[i], to.Colors[i], t);
            }

            return result;
        }
    }
}
