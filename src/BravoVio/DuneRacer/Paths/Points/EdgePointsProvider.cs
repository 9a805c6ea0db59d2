/*
 * Thins a sampled curve to every ratio-th point while keeping its last point, and drops z by
 * converting to Vector2.
 */
using System;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Points
{
    public class EdgePointsProvider
    {
        private readonly int ratio;

        public EdgePointsProvider(int ratio)
        {
            this.ratio = ratio;
        }

        public Vector2[] GetPoints(Vector3[] points)
        {
            if (ratio < 1)
            {
                throw new ArgumentOutOfRangeException("Ratio should be positive. Givent: " + ratio);
            }

            // With 10 points and ratio 3, count is 3 and indices 0, 3, 6 and 9 are kept; with
            // ratio 1, or no more points than ratio, every point is copied.
            if (ratio > 1 && points.Length > ratio)
            {
                int count = points.Length / ratio;
                Vector2[] rePoints = new Vector2[count + 1];
                for (int i = 0; i < count; i++)
                {
                    rePoints[i] = points[ratio * i];
                }
                rePoints[rePoints.Length - 1] = points[points.Length - 1];
                return rePoints;
            }
            else
            {
                Vector2[] rePoints = new Vector2[points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    rePoints[i] = points[i];
                }
                return rePoints;
            }
        }
    }
}
