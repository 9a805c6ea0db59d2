using BravoVio.DuneRacer.Maths;

using UnityEngine;

namespace BravoVio.DuneRacer.Output.Indicators
{
    [CreateAssetMenu(menuName = "Dorrania/Output/Indicators/Distance Indicators Config")]
    public class DistanceIndicatorsConfig : ScriptableObject
    {
        /// <summary>
        /// The Min ranges are interpolated by the camera's orthographic size ratio; the Max values
        /// stay fixed.
        /// </summary>
        public FloatRange ActiveLeftBotDistanceMin;
        public float ActiveLeftBotDistanceMax;
        public FloatRange ActiveRightBotDistanceMin;
        public float ActiveRightBotDistanceMax;
        /// <summary>
        /// The band's distances are shown scaled onto this range; Max is also the capped number
        /// shown when no rival is in the band.
        /// </summary>
        public FloatRange DistanceDisplayRange;
    }
}
