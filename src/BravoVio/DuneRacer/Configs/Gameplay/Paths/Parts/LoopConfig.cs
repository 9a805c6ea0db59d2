/*
 * Produces random LoopData by drawing the start, end and join lengths, radius and stiffness each
 * from its own range, plus a soft-currency layout.
 */
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Currency;
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Paths.Data.Parts;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Gameplay/Paths/Parts/LoopConfig")]
    public class LoopConfig : PartConfig<LoopData>
    {
        #region Editor

        [Header("Part Settings")]
        [SerializeField] private FloatRange startLength;
        [SerializeField] private FloatRange endLength;
        [SerializeField] private FloatRange joinLength;
        [SerializeField] private FloatRange radius;
        [SerializeField] private FloatRange stiffness;

        [Header("Soft Currency Settings")]
        [SerializeField] private SoftCurrencyConfig softCurrency;

        #endregion

        public override LoopData GetRandom()
        {
            // Each field is drawn independently, so no relation between them is enforced, e.g.
            // joinLength is not tied to radius.
            return new LoopData
            {
                StartLength = startLength.GetRandom(),
                EndLength = endLength.GetRandom(),
                JoinLength = joinLength.GetRandom(),
                Radius = radius.GetRandom(),
                Stiffness = stiffness.GetRandom(),
                CurrencyData = softCurrency.GetRandom()
            };
        }
    }
}
