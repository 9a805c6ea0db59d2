/*
 * Builds a soft-currency layout for a path part from the progress probability and the positions of
 * one preset picked at random.
 */
using System;
using BravoVio.DuneRacer.Configs.Common;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Probability;
using BravoVio.DuneRacer.Gameplay.Currencies;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Currency
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Gameplay/Paths/Currency/SoftCurrencyConfig")]
    public class SoftCurrencyConfig : BaseConfig
    {
        public ProbabilityConfig Probability;
        public SoftCurrencyPresetConfig[] Presets;

        public SoftCurrencyData GetRandom()
        {
            // Integer Random.Range excludes its max, so any index 0..Length-1 can be picked; an
            // empty Presets array throws, and the preset's Positions array is handed over by
            // reference.
            return new SoftCurrencyData
            {
                Probability = Probability.ProgressProbability,
                Positions = Presets[UnityEngine.Random.Range(0, Presets.Length)].Positions
            };
        }
    }
}
