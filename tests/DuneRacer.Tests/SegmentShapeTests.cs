using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Paths.Data.Segments;
using BravoVio.DuneRacer.Paths.Points;
using BravoVio.DuneRacer.Paths.Segments.Converters;
using UnityEngine;
using Xunit;

namespace DuneRacer.Tests
{
    /// <summary>
    /// A segment's shape, as SegmentInitializer makes it: converted data, sampled by BeziersCurves,
    /// then handed to the line and edge points providers.
    /// </summary>
    public class SegmentShapeTests
    {
        private static readonly Vector3 Start = new Vector3(2, 1, 0);

        [Fact]
        public void CornerAndCurveSegmentsRunFromTheirStartToTheDataEndWithTheProvidersCounts()
        {
            var line = new LinePointsProvider(new MiddleJoinPointsProvider(), new CounterJoinPointsProvider(), 1, 2);
            var edge = new EdgePointsProvider(3);
            SegmentData corner = new CornerDataConverter().Convert(Start, new CornerData { Length = 10, Height = 4, Stiffness = 0.5f });
            SegmentData curve = new CurveDataConverter().Convert(Start, new CurveData { End = new Vector3(12, -3, 0), Stiffness = 1, StartAngle = 0, EndAngle = -30 });

            foreach (SegmentData data in new[] { corner, curve })
            {
                Vector3 end = data.ControlPoints[data.ControlPoints.Length - 1];
                Vector3[] sampled = BeziersCurves.GetCurve(data.ControlPoints, 2f);
                Vector3[] linePoints = line.GetPoints(sampled);
                Vector2[] edgePoints = edge.GetPoints(sampled);

                Assert.True(sampled.Length > 10);
                Assert.Equal(sampled.Length + 3, linePoints.Length);
                Assert.Equal(sampled.Length / 3 + 1, edgePoints.Length);
                Assert.Equal(Start, linePoints[0]);
                Assert.Equal(end, linePoints[linePoints.Length - 1]);
                Assert.Equal((Vector2)Start, edgePoints[0]);
                Assert.Equal((Vector2)end, edgePoints[edgePoints.Length - 1]);
            }
            Assert.Equal(new Vector3(12, 5, 0), corner.ControlPoints[2]);
        }
    }
}
