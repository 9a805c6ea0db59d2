/*
 * Serializable coin data for one part: a probability range evaluated at a position, and offsets
 * added to a part's midpoint when coins spawn.
 */
using BravoVio.DuneRacer.Configs;
using BravoVio.DuneRacer.Maths;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Currencies
{
    [System.Serializable]
    public class SoftCurrencyData
    {
        public ExtendedFloatRange Probability;

        public Vector3[] Positions;

        public SoftCurrencyData()
        {
            Probability = new ExtendedFloatRange();
            // With the default empty array, a successful roll spawns nothing.
            Positions = new Vector3[0];
        }
    }
}
