using System;

namespace BravoVio.DuneRacer.Maths
{
    /// <summary>
    /// A value that follows a key such as the level, the progress or a speed: the Values range is
    /// spread over the Keys range, e.g. keys 0..10 and values 1..2 give 1.5 at key 5.
    /// </summary>
    [Serializable]
    public class ExtendedFloatRange
    {
        public FloatRange Keys = new FloatRange();
        public FloatRange Values = new FloatRange();

        /// <summary>
        /// Clamped at both ends; a key range of no width gives Values.Min.
        /// </summary>
        public float GetValue(float key)
        {
            return Values.Lerp(Keys.GetLerp(key));
        }

        /// <summary>
        /// Scales the values in place; the keys stay.
        /// </summary>
        public void Multiply(float ratio)
        {
            Values.Min *= ratio;
            Values.Max *= ratio;
        }
    }
}
