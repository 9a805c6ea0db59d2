/*
 * One hill slope's horizontal length, vertical rise and curve stiffness.
 */
using System;

namespace BravoVio.DuneRacer.Paths.Data.Parts
{
    [Serializable]
    public class SlopeData
    {
        public float Length;
        public float Height;
        public float Stiffness;
    }
}
