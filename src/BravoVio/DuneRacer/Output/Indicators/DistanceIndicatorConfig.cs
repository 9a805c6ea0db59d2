/*
 * Asset holding a follow speed in the 0..1 range, created from the Unity asset menu.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Output.Indicators
{
    [CreateAssetMenu(menuName = "Dorrania/Output/Indicators/Distance Indicator Config")]
    public class DistanceIndicatorConfig : ScriptableObject
    {
        /// <summary>
        /// Range limits only the inspector slider, not values assigned from code.
        /// </summary>
        [Range(0f,1f)] public float TargetFollowSpeed;
    }
}
