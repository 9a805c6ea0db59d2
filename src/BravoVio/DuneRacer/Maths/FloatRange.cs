using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace BravoVio.DuneRacer.Maths
{
    /// <summary>
    /// A span of floats from Min to Max, set in the inspector or filled by code.
    /// </summary>
    [Serializable]
    public class FloatRange
    {
        public float Min;
        public float Max;

        public float Width => Max - Min;

        public float Clamp(float value)
        {
            return Mathf.Clamp(value, Min, Max);
        }

        /// <summary>
        /// Clamped like Mathf.Lerp: 0 gives Min, 1 gives Max, nothing outside.
        /// </summary>
        public float Lerp(float t)
        {
            return Mathf.Lerp(Min, Max, t);
        }

        /// <summary>
        /// The inverse of Lerp, clamped to 0..1; a range of no width gives 0.
        /// </summary>
        public float GetLerp(float value)
        {
            if (Mathf.Abs(Width) < Mathf.Epsilon)
            {
                return 0f;
            }

            return Mathf.Clamp01((value - Min) / Width);
        }

        /// <summary>
        /// Both ends count as inside.
        /// </summary>
        public bool IsIn(float value)
        {
            return value >= Min && value <= Max;
        }

        public float GetRandom()
        {
            return Random.Range(Min, Max);
        }
    }
}
