/*
 * Straight part of a given Length. As a PartData it also carries currency data.
 */
using System;
using BravoVio.DuneRacer.Paths.Data.Parts;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Data.Segments
{
    [Serializable]
    public class LineData : PartData
    {
        public float Length;
    }
}
