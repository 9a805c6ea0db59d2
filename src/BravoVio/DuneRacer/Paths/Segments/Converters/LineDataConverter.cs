/*
 * Turns line data into two control points: the start and a point Length further along x at the
 * same height.
 */
using BravoVio.DuneRacer.Paths.Data.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments.Converters
{
    public class LineDataConverter : ISegmentDataConverter<LineData>
    {
        public SegmentData Convert(Vector3 start, LineData data)
        {
            Vector3[] controlPoints = { start, start + Vector3.right * data.Length };
            return new SegmentData { ControlPoints = controlPoints };
        }
    }
}
