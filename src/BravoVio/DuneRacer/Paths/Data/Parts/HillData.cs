/*
 * Hill part described as an ordered sequence of slopes chained end to end.
 */
using System;

namespace BravoVio.DuneRacer.Paths.Data.Parts
{
    [Serializable]
    public class HillData : PartData
    {
        public SlopeData[] Slopes;
    }
}
