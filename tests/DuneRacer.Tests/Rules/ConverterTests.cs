/*
 * Checks that the corner and curve converters turn a start point and segment data into Bezier
 * control points: three for a corner, four for a curve, each list beginning at the start given.
 */
using BravoVio.DuneRacer.Paths.Data.Segments;
using BravoVio.DuneRacer.Paths.Segments.Converters;
using UnityEngine;
using Xunit;

namespace DuneRacer.Tests.Rules
{
    public class ConverterTests
    {
        [Fact]
        public void CornerMiddlePointSitsLowAndLeansTowardTheEndWhenRisingAndTheStartWhenFalling()
        {
            var converter = new CornerDataConverter();
            var start = new Vector3(2, 1, 0);

            // The comment's example: dX 10, stiffness 0.5 put it 7.5 from the start rising, 2.5 falling.
            Vector3[] rising = converter.Convert(start, new CornerData { Length = 10, Height = 4, Stiffness = 0.5f }).ControlPoints;
            // Rising, the end is start plus (10, 4), so (12, 5), and the middle keeps the lower
            // height 1 at x 2 + 7.5 = 9.5; falling, the end is (12, -3) and the middle takes that
            // height at x 2 + 2.5 = 4.5.
            Vector3[] falling = converter.Convert(start, new CornerData { Length = 10, Height = -4, Stiffness = 0.5f }).ControlPoints;

            Assert.Equal(new[] { start, new Vector3(9.5f, 1, 0), new Vector3(12, 5, 0) }, rising);
            Assert.Equal(new[] { start, new Vector3(4.5f, -3, 0), new Vector3(12, -3, 0) }, falling);
        }

        [Fact]
        public void CurveHandlesFollowTheEndAnglesAtHalfStiffnessTimesTheChord()
        {
            var start = new Vector3(0, 0, 0);
            // Chord 10 and stiffness 1 put each handle 0.5 * 1 * 10 = 5 from its end; at 90
            // degrees the start handle lies straight above the start, at (0, 5).
            Vector3[] points = new CurveDataConverter().Convert(start, new CurveData { End = new Vector3(10, 0, 0), Stiffness = 1, StartAngle = 90, EndAngle = 90 }).ControlPoints;

            Assert.Equal(4, points.Length);
            Assert.Equal(start, points[0]);
            Assert.True((points[1] - new Vector3(0, 5, 0)).magnitude < 1e-4f);
            // The end handle points back from the end: arriving upward, it lies below.
            Assert.True((points[2] - new Vector3(10, -5, 0)).magnitude < 1e-4f);
            Assert.Equal(new Vector3(10, 0, 0), points[3]);
        }
    }
}
