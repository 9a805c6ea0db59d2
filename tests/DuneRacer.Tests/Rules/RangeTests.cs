/*
 * Checks the float range helpers and Bezier curve sampling from the maths namespace against worked
 * values.
 */
using BravoVio.DuneRacer.Maths;
using UnityEngine;
using Xunit;

namespace DuneRacer.Tests.Rules
{
    public class RangeTests
    {
        [Fact]
        public void FloatRangeClampsLerpsBothWaysAndCountsItsEndsIn()
        {
            var range = new FloatRange { Min = 2, Max = 6 };

            Assert.Equal(new[] { 2f, 3f, 6f }, new[] { range.Clamp(1), range.Clamp(3), range.Clamp(7) });
            // For range 2 to 6, Lerp(0.25) is 2 + 0.25 * 4 = 3, and arguments outside 0 to 1 are
            // clamped to the ends.
            Assert.Equal(new[] { 2f, 3f, 6f }, new[] { range.Lerp(-1), range.Lerp(0.25f), range.Lerp(1.5f) });
            // GetLerp(3) is (3 - 2) / 4 = 0.25; values below 2 give 0 and values above 6 give 1.
            Assert.Equal(new[] { 0f, 0.25f, 1f }, new[] { range.GetLerp(0), range.GetLerp(3), range.GetLerp(9) });
            // A zero-width range returns 0 from GetLerp.
            Assert.Equal(0f, new FloatRange { Min = 4, Max = 4 }.GetLerp(5));
            Assert.True(range.IsIn(2) && range.IsIn(6));
            Assert.False(range.IsIn(1.99f) || range.IsIn(6.01f));
        }

        [Fact]
        public void ExtendedFloatRangeFollowsItsKeyClampedAndScalesOnlyItsValues()
        {
            // The summary's example: keys 0..10 and values 1..2 give 1.5 at key 5.
            var curve = new ExtendedFloatRange { Keys = new FloatRange { Min = 0, Max = 10 }, Values = new FloatRange { Min = 1, Max = 2 } };
            // With both keys at 3, key 7 still gives the first value, 1.
            var flat = new ExtendedFloatRange { Keys = new FloatRange { Min = 3, Max = 3 }, Values = new FloatRange { Min = 1, Max = 2 } };

            Assert.Equal(new[] { 1f, 1.5f, 2f }, new[] { curve.GetValue(-3), curve.GetValue(5), curve.GetValue(20) });
            Assert.Equal(1f, flat.GetValue(7));

            // Multiply(2) doubles the values to 2 to 4 and leaves the keys at 0 to 10, so key 5
            // now gives 3.
            curve.Multiply(2);
            Assert.Equal(new[] { 2f, 3f, 4f }, new[] { curve.GetValue(0), curve.GetValue(5), curve.GetValue(10) });
        }

        [Fact]
        public void BeziersCurveOfTwoPointsIsTheLineAndOfThreeBendsTowardTheMiddlePoint()
        {
            Vector3[] line = BeziersCurves.GetCurve(new[] { new Vector3(0, 0, 0), new Vector3(4, 2, 0) }, 1f);
            Vector3[] sparse = BeziersCurves.GetCurve(new[] { new Vector3(0, 0, 0), new Vector3(4, 2, 0) }, 0.01f);
            Vector3[] bent = BeziersCurves.GetCurve(new[] { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(2, 0, 0) }, 1f);

            // The line is sqrt(20), about 4.47, long and gives five evenly spaced points from (0,
            // 0) to (4, 2), one x unit apart.
            Assert.Equal(5, line.Length);
            for (int i = 0; i < line.Length; i++)
            {
                Assert.True((line[i] - new Vector3(i, i * 0.5f, 0)).magnitude < 1e-4f);
            }
            // With 0.01 as the second argument, only the two end points come back.
            Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(4, 2, 0) }, sparse);
            // The polygon is 2 * sqrt(5) long: five points, the middle one at t = 0.5.
            Assert.Equal(5, bent.Length);
            // A quadratic Bezier at t = 0.5 is 0.25 * P0 + 0.5 * P1 + 0.25 * P2, which here is (1,
            // 1).
            Assert.True((bent[2] - new Vector3(1, 1, 0)).magnitude < 1e-4f);
        }
    }
}
