/*
 * Turns curve data into four control points from start to the absolute data.End, with handles
 * turned by the start and end angles. Each handle lies distance × Stiffness × 0.5 from its
 * endpoint, so a 10-unit span with Stiffness 1 gives 5-unit handles.
 */
using BravoVio.DuneRacer.Extensions;
using BravoVio.DuneRacer.Paths.Data.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments.Converters
{
    public class CurveDataConverter : ISegmentDataConverter<CurveData>
    {
        public SegmentData Convert(Vector3 start, CurveData data)
        {
            Vector3 end = data.End;
            float length = (end - start).magnitude;
            Vector3 startHandle = start + (Vector3)Vector2.right.GetRotated(data.StartAngle) * length * data.Stiffness * 0.5f;
            Vector3 endHandle = end + (Vector3)Vector2.left.GetRotated(data.EndAngle) * length * data.Stiffness * 0.5f;
            return new SegmentData { ControlPoints = new[] { start, startHandle, endHandle, end } };
        }
    }
}
