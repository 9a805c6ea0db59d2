/*
 * Turns corner data into three control points: the start, an end offset by Length in x and Height
 * in y, and a middle point at the lower of the two heights.
 */
using BravoVio.DuneRacer.Paths.Data.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments.Converters
{
    public class CornerDataConverter : ISegmentDataConverter<CornerData>
    {
        public SegmentData Convert(Vector3 start, CornerData data)
        {
            Vector3 end = CalculateEnd(start, data);
            Vector3 mid = CalculateMid(start, end, data);
            return new SegmentData { ControlPoints = new[] { start, mid, end } };
        }

        private Vector3 CalculateEnd(Vector3 start, CornerData data)
        {
            return start + Vector3.right * data.Length + Vector3.up * data.Height;
        }

        /// <summary>
        /// Stiffness slides the middle point from halfway toward the higher end. Start (0, 0),
        /// Length 10, Height 4 and Stiffness 0.5 give end (10, 4) and middle (7.5, 0), while Height
        /// -4 gives middle (2.5, -4). Equal heights take the second branch.
        /// </summary>
        private Vector3 CalculateMid(Vector3 start, Vector3 end, CornerData data)
        {
            float y = Mathf.Min(start.y, end.y);
            float dX = end.x - start.x;
            if (start.y < end.y)
            {
                float x = start.x + dX * 0.5f + dX * 0.5f * data.Stiffness;
                return new Vector3(x, y, start.z);
            }
            else
            {
                float x = start.x + dX * 0.5f - dX * 0.5f * data.Stiffness;
                return new Vector3(x, y, start.z);
            }
        }
    }
}
