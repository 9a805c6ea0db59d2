/*
 * Adds join points next to both ends of a sampled curve and keeps its first and last points in
 * place. GetPoints copies the curve into a longer array, leaving empty slots after the first point
 * and before the last. It fills each run of slots starting next to the curve body and working
 * toward the edge. The join provider computes each slot from the edge point and the slot filled
 * just before it.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Points
{
    public class LinePointsProvider
    {
        private readonly IJoinPointsProvider startJoinPointsProvider;
        private readonly IJoinPointsProvider endJoinPointsProvider;
        private readonly int numOfStartJoinPoints;
        private readonly int numOfEndJoinPoints;

        public LinePointsProvider(IJoinPointsProvider startJoinPointsProvider, IJoinPointsProvider endJoinPointsProvider, int numOfStartJoinPoints, int numOfEndJoinPoints)
        {
            this.startJoinPointsProvider = startJoinPointsProvider;
            this.endJoinPointsProvider = endJoinPointsProvider;
            this.numOfStartJoinPoints = numOfStartJoinPoints;
            this.numOfEndJoinPoints = numOfEndJoinPoints;
        }

        public Vector3[] GetPoints(Vector3[] points)
        {
            // Returns the input array itself, not a copy, when no join points are requested or
            // there are fewer than two points.
            if (numOfStartJoinPoints + numOfEndJoinPoints <= 0)
            {
                return points;
            }

            if (points.Length < 2)
            {
                return points;
            }

            Vector3[] rePoints = new Vector3[points.Length + numOfStartJoinPoints + numOfEndJoinPoints];
            CopyBasePoints(points, rePoints);
            // Aims at the nearest body point only when more than two points remain after
            // subtracting both join counts. Five points with 2 and 1 joins leave 2, so the ForTwo
            // variants run and aim the first slot of each run at the opposite end.
            if (points.Length - numOfStartJoinPoints - numOfEndJoinPoints > 2)
            {
                AddStartJoinPoints(rePoints);
                AddEndJoinPoints(rePoints);
            }
            else
            {
                AddStartJoinPointsForTwo(rePoints);
                AddEndJoinPointsForTwo(rePoints);
            }
            return rePoints;
        }

        private void CopyBasePoints(Vector3[] from, Vector3[] to)
        {
            // With 5 points, 2 start joins and 1 end join, the result has 8 slots: p0 at 0, p1 to
            // p3 at 3 to 5, and p4 at 7, leaving 1, 2 and 6 for join points.
            to[0] = from[0];
            for (int i = 1; i < from.Length - 1; i++)
            {
                to[numOfStartJoinPoints + i] = from[i];
            }
            to[to.Length - 1] = from[from.Length - 1];
        }

        private void AddStartJoinPoints(Vector3[] points)
        {
            // Fills slots numOfStartJoinPoints down to 1. With the middle provider, edge (0, 0)
            // and first body point (8, 4), slot 2 becomes (4, 0) and slot 1 becomes (2, 0), so the
            // line leaves the edge flat. The first call passes the body point as both middle and
            // first middle, which lets the counter provider mirror only that slot.
            Vector3 prev = points[0];
            int currIndex = numOfStartJoinPoints;
            Vector3 next = points[currIndex + 1];
            for (int curr = 0; curr < numOfStartJoinPoints; curr++)
            {
                points[currIndex] = startJoinPointsProvider.GetPoint(prev, points[currIndex + 1], next);
                currIndex--;
            }
        }

        private void AddStartJoinPointsForTwo(Vector3[] points)
        {
            Vector3 prev = points[0];
            int currIndex = numOfStartJoinPoints;
            Vector3 next = points[points.Length - 1];
            points[currIndex--] = startJoinPointsProvider.GetPoint(prev, next, next);
            for (int curr = 1; curr < numOfStartJoinPoints; curr++)
            {
                points[currIndex] = startJoinPointsProvider.GetPoint(prev, points[currIndex + 1], next);
                currIndex--;
            }
        }

        private void AddEndJoinPoints(Vector3[] points)
        {
            Vector3 prev = points[points.Length - 1];
            // Mirror of the start case: fills from Length - 1 - numOfEndJoinPoints up to the slot
            // before the last point, each slot from the last point and the slot below it.
            int currIndex = points.Length - 1 - numOfEndJoinPoints;
            Vector3 next = points[currIndex - 1];
            for (int curr = 0; curr < numOfEndJoinPoints; curr++)
            {
                points[currIndex] = endJoinPointsProvider.GetPoint(prev, points[currIndex - 1], next);
                currIndex++;
            }
        }

        private void AddEndJoinPointsForTwo(Vector3[] points)
        {
            Vector3 prev = points[points.Length - 1];
            int currIndex = points.Length - 1 - numOfEndJoinPoints;
            Vector3 next = points[0];
            points[currIndex++] = endJoinPointsProvider.GetPoint(prev, next, next);
            for (int curr = 1; curr < numOfEndJoinPoints; curr++)
            {
                points[currIndex] = endJoinPointsProvider.GetPoint(prev, points[currIndex - 1], next);
                currIndex++;
            }
        }
    }
}
