/*
 * Lengths, radius and stiffness that LoopInitializer turns into a loop with a lead-in and a
 * lead-out.
 */
using System;

namespace BravoVio.DuneRacer.Paths.Data.Parts
{
    [Serializable]
    public class LoopData : PartData
    {
        public float StartLength;
        public float EndLength;
        public float JoinLength;
        public float Radius;
        public float Stiffness;
    }
}
