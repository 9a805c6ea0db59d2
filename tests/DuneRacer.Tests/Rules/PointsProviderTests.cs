/*
 * Checks the providers that thin a path's points, add join points near its ends, and place one
 * join point from an edge point and its neighbours. The line provider is built from two join
 * providers and counts of joins for the start and the end.
 */
using System;
using BravoVio.DuneRacer.Paths.Points;
using UnityEngine;
using Xunit;

namespace DuneRacer.Tests.Rules
{
    public class PointsProviderTests
    {
        /// <summary>
        /// Points at x 0, 1, 2 and so on, with y alternating 0 and 1, so each index is easy to tell
        /// apart.
        /// </summary>
        private static Vector3[] Points(int count)
        {
            var points = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                points[i] = new Vector3(i, i % 2, 0);
            }
            return points;
        }

        [Fact]
        public void EdgePointsKeepEveryRatioThPointAndTheLastOrCopyAll()
        {
            Vector3[] ten = Points(10);
            Vector3[] nine = Points(9);

            // A ratio of 0 throws ArgumentOutOfRangeException, whether from the constructor or
            // from GetPoints.
            Assert.Throws<ArgumentOutOfRangeException>(() => new EdgePointsProvider(0).GetPoints(ten));
            // The comment's examples: 10 points keep 0, 3, 6, 9; 9 points keep 0, 3, 6, 8.
            Assert.Equal(new[] { ten[0], ten[3], ten[6], ten[9] }, Array.ConvertAll(new EdgePointsProvider(3).GetPoints(ten), p => (Vector3)p));
            Assert.Equal(new[] { nine[0], nine[3], nine[6], nine[8] }, Array.ConvertAll(new EdgePointsProvider(3).GetPoints(nine), p => (Vector3)p));
            // Ratio 1 keeps every point.
            Assert.Equal(ten, Array.ConvertAll(new EdgePointsProvider(1).GetPoints(ten), p => (Vector3)p));
            // Three points with ratio 3 come back whole, not as just indices 0 and 2.
            Assert.Equal(new[] { ten[0], ten[1], ten[2] }, Array.ConvertAll(new EdgePointsProvider(3).GetPoints(new[] { ten[0], ten[1], ten[2] }), p => (Vector3)p));
        }

        [Fact]
        public void LinePointsAddJoinsBesideTheInnerPointsOrTowardTheOtherEndWhenTooFew()
        {
            var middle = new MiddleJoinPointsProvider();
            // Counts 0 and 0 add no joins; counts 2 and 1 add two joins at the start and one at
            // the end.
            var noJoins = new LinePointsProvider(middle, middle, 0, 0);
            var joins = new LinePointsProvider(middle, middle, 2, 1);
            var single = new[] { new Vector3(1, 1, 0) };
            // From (0, 0) toward (4, 2) the half step is (2, 1); its larger part is x, so the
            // inner join is (2, 0), and halving toward that gives (1, 0). From (20, 0) toward (16,
            // 2) the same rule gives (18, 0).
            var six = new[] { new Vector3(0, 0, 0), new Vector3(4, 2, 0), new Vector3(8, 2, 0), new Vector3(12, 2, 0), new Vector3(16, 2, 0), new Vector3(20, 0, 0) };
            // With one inner point, the expected joins (2, 0) and (4, 0) lie on the line between
            // the ends, and the end join is (4, 0), halfway back toward the start rather than
            // toward (4, 2).
            var three = new[] { new Vector3(0, 0, 0), new Vector3(4, 2, 0), new Vector3(8, 0, 0) };

            // With no joins the same array comes back, and a single point is returned as it is,
            // even when joins are asked for.
            Assert.Same(six, noJoins.GetPoints(six));
            Assert.Same(single, joins.GetPoints(single));
            // Enough inner points: the inner start join halves toward the first inner point, the outer
            // one toward that join; the end join halves toward the last inner point.
            Assert.Equal(new[] { six[0], new Vector3(1, 0, 0), new Vector3(2, 0, 0), six[1], six[2], six[3], six[4], new Vector3(18, 0, 0), six[5] },
                joins.GetPoints(six));
            // Too few: the first joins head for the opposite end instead.
            Assert.Equal(new[] { three[0], new Vector3(2, 0, 0), new Vector3(4, 0, 0), three[1], new Vector3(4, 0, 0), three[2] },
                joins.GetPoints(three));
        }

        [Fact]
        public void JoinPointsSnapToTheEdgePointsDominantAxisAndCounterMirrorsAtTheFirstMidPoint()
        {
            var middle = new MiddleJoinPointsProvider();
            var counter = new CounterJoinPointsProvider();
            var edge = new Vector3(0, 0, 0);
            var flat = new Vector3(4, 1, 0);
            var steep = new Vector3(1, 4, 0);
            // The midpoint of edge and flat is (2, 0.5) and keeps only its x offset, giving (2,
            // 0); for steep the midpoint (0.5, 2) keeps only its y, giving (0, 2).
            var far = new Vector3(10, 10, 0);

            // The comments' examples.
            Assert.Equal(new Vector3(2, 0, 0), middle.GetPoint(edge, flat, far));
            Assert.Equal(new Vector3(0, 2, 0), middle.GetPoint(edge, steep, far));
            Assert.Equal(new Vector3(2, 0, 0), counter.GetPoint(edge, flat, far));
            Assert.Equal(new Vector3(0, 2, 0), counter.GetPoint(edge, steep, far));
            // When the third point is the second one itself, the counter provider negates the
            // smaller offset: (2, 0.5) becomes (2, -0.5) and (0.5, 2) becomes (-0.5, 2).
            Assert.Equal(new Vector3(2, -0.5f, 0), counter.GetPoint(edge, flat, flat));
            Assert.Equal(new Vector3(-0.5f, 2, 0), counter.GetPoint(edge, steep, steep));
        }
    }
}
