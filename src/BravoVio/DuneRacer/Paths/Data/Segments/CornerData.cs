/*
 * A ramp's length, height and stiffness, converted into a single segment.
 */
using System;

namespace BravoVio.DuneRacer.Paths.Data.Segments
{
    [Serializable]
    public class CornerData
    {
        public float Length;
        public float Height;
        public float Stiffness;
    }
}
