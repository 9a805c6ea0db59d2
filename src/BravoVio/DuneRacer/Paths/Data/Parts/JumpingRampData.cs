/*
 * Two ramps separated by a horizontal Distance that forms the gap between them.
 */
using System;
using BravoVio.DuneRacer.Paths.Data.Segments;

namespace BravoVio.DuneRacer.Paths.Data.Parts
{
    [Serializable]
    public class JumpingRampData : PartData
    {
        public float Distance;
        public CornerData LeftRamp;
        public CornerData RightRamp;
    }
}
