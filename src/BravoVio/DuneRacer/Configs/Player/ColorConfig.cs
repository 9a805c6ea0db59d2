/*
 * Pair of colors for one element: its default look and its boosted look.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Player
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Player/ColorConfig")]
    public class ColorConfig : ScriptableObject
    {
        public Color Default; 
        public Color Boosted;
    }
}
