/*
 * Holds a segment's control points. Unlike the other data types here, it is not marked
 * Serializable.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Data.Segments
{
    public class SegmentData
    {
        public Vector3[] ControlPoints;
    }
}
