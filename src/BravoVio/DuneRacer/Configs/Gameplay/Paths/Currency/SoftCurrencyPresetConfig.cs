/*
 * Asset holding one fixed set of currency positions for SoftCurrencyConfig to choose from.
 */
using BravoVio.DuneRacer.Configs.Common;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Currency
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Gameplay/Paths/Currency/SoftCurrencyPresetConfig")]
    public class SoftCurrencyPresetConfig : BaseConfig
    {
        public Vector3[] Positions;
    }
}
