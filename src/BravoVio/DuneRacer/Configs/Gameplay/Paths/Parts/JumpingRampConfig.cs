/*
 * Produces random JumpingRampData: a distance, a left and a right ramp sampled from corner
 * configs, and a soft-currency layout. Each call draws fresh values for every field.
 */
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Currency;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Segments;
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Paths.Data.Parts;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Gameplay/Paths/Parts/JumpingRampConfig")]
    public class JumpingRampConfig : PartConfig<JumpingRampData>
    {
        #region Editor

        [Header("Part Settings")]
        [SerializeField] private FloatRange distance;
        [SerializeField] private CornerConfig leftRamp;
        [SerializeField] private CornerConfig rightRamp;
        
        [Header("Soft Currency Settings")]
        [SerializeField] private SoftCurrencyConfig softCurrency;

        #endregion

        public override JumpingRampData GetRandom()
        {
            // Left and right ramps use separate CornerConfig assets, so they may differ in length,
            // height and stiffness.
            return new JumpingRampData 
            { 
                Distance = distance.GetRandom(), 
                LeftRamp = leftRamp.GetRandom(), 
                RightRamp = rightRamp.GetRandom(), 
                CurrencyData = softCurrency.GetRandom()
            };
        }
    }
}
