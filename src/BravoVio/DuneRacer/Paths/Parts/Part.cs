using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Paths.Activators.External;
using BravoVio.DuneRacer.Paths.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Parts
{
    /// <summary>
    /// One piece of track: its segments in driving order and the triggers placed with them.
    /// </summary>
    public class Part
    {
        /// <summary>
        /// Missing triggers become empty arrays, so the pools can always take them back.
        /// </summary>
        public Part(Segment[] segments, ExternalActivator[] activators, ExternalDeactivator[] deactivators)
        {
            Segments = segments;
            Activators = activators ?? new ExternalActivator[0];
            Deactivators = deactivators ?? new ExternalDeactivator[0];
        }

        public Segment[] Segments { get; }
        public ExternalActivator[] Activators { get; }
        public ExternalDeactivator[] Deactivators { get; }

        public Segment FirstSegment => Segments[0];
        public Vector3 Start => FirstSegment.RealPosition;
        public Vector3 End => Segments[Segments.Length - 1].End;

        /// <summary>
        /// Of the segments whose collider crosses the range, the one lowest at the range's middle,
        /// such as the bottom of a loop; null over a gap or outside the part.
        /// </summary>
        public Segment GetLowestSegment(FloatRange xRange)
        {
            Segment lowest = null;
            float lowestY = float.MaxValue;
            foreach (var segment in Segments)
            {
                float y;
                if (TryGetLowestY(segment, xRange, out y) && y < lowestY)
                {
                    lowest = segment;
                    lowestY = y;
                }
            }
            return lowest;
        }

        private static bool TryGetLowestY(Segment segment, FloatRange xRange, out float lowestY)
        {
            Vector2 offset = segment.transform.position;
            Vector2[] points = segment.GetColliderPoints();
            float x = (xRange.Min + xRange.Max) / 2f;
            bool found = false;
            lowestY = float.MaxValue;
            for (int i = 1; i < points.Length; i++)
            {
                Vector2 a = points[i - 1] + offset;
                Vector2 b = points[i] + offset;
                // A piece counts when its x span meets the range; a loop side may run right to left.
                if (Mathf.Min(a.x, b.x) <= xRange.Max && Mathf.Max(a.x, b.x) >= xRange.Min)
                {
                    float t = Mathf.Abs(b.x - a.x) < MathUtils.Epsilon ? 0f : (x - a.x) / (b.x - a.x);
                    lowestY = Mathf.Min(lowestY, Mathf.Lerp(a.y, b.y, t));
                    found = true;
                }
            }
            return found;
        }
    }
}
