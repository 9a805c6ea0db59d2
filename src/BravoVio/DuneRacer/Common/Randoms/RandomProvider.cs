/*
 * Thin instance wrapper around Unity's static Random, with an overridable range method.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Common.Randoms
{
    public class RandomProvider
    {
        public float Value => Random.value;


        public virtual float GetRandom(float min, float max)
        {
            return Random.Range(min, max);
        }
    }
}
