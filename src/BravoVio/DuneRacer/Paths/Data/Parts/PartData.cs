/*
 * Base for part descriptions. It carries the currency data used when spawning coins on a part.
 */
using System;
using BravoVio.DuneRacer.Gameplay.Currencies;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Data.Parts
{
    [Serializable]
    public class PartData
    {
        public SoftCurrencyData CurrencyData;
    }
}
