/*
 * Produces random HillData by sampling each configured slope and attaching a random soft-currency
 * layout.
 */
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Currency;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Segments;
using BravoVio.DuneRacer.Paths.Data.Parts;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Gameplay/Paths/Parts/HillConfig")]
    public class HillConfig : PartConfig<HillData>
    {
        #region Editor

        [Header("Part Settings")]
        [SerializeField] private SlopeConfig[] slopes;

        [Header("Soft Currency Settings")]
        [SerializeField] private SoftCurrencyConfig softCurrency;

        #endregion

        public override HillData GetRandom()
        {
            // One SlopeData per SlopeConfig, in the same order; an empty slopes array yields a
            // hill with no slopes.
            var data = new SlopeData[slopes.Length];
            for(int i = 0; i < slopes.Length; i++)
            {
                data[i] = slopes[i].GetRandom();
            }

            // Currency is drawn fresh on each call, so two hills from this config can get
            // different presets.
            return new HillData { Slopes = data, CurrencyData = softCurrency.GetRandom() };
        }
    }
}
