/*
 * Serializable length, height and stiffness, the same three fields as SlopeData.
 */
using System;

namespace BravoVio.DuneRacer.Paths.Data.Segments
{
    [Serializable]
    public class SSlopeData
    {
        public float Length;
        public float Height;
        public float Stiffness;
    }
}
