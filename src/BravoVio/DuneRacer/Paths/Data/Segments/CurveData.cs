/*
 * A curved segment's end point, stiffness and tangent angles. Its start point is passed to the
 * converter separately.
 */
using System;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Data.Segments
{
    [Serializable]
    public class CurveData
    {
        public Vector3 End;
        public float Stiffness;
        public float StartAngle;
        public float EndAngle;
    }
}
