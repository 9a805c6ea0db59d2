/*
 * Returns the point halfway from the edge point to the middle point, flattened onto the edge
 * point's line along the dominant axis, or mirrored across that line when the middle point is
 * within 0.1 of the first middle point.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Points
{
    public class CounterJoinPointsProvider : IJoinPointsProvider
    {
        public Vector3 GetPoint(Vector3 edgePoint, Vector3 midPoint, Vector3 firstMidPoint)
        {
            Vector3 point = (edgePoint + midPoint) * 0.5f;
            Vector3 direction = point - edgePoint;
            // Edge (0, 0) and mid (4, 2) give the halfway point (2, 1); a mid matching the first
            // mid gives (2, -1), any other gives (2, 0).
            if ((firstMidPoint - midPoint).magnitude < 0.1f)
            {
                if (Mathf.Abs(direction.y) < Mathf.Abs(direction.x))
                {
                    point.y = 2 * edgePoint.y - point.y;
                }
                else
                {
                    point.x = 2 * edgePoint.x - point.x;
                }
            }
            else if (Mathf.Abs(direction.y) < Mathf.Abs(direction.x))
            {
                point.y = edgePoint.y;
            }
            else
            {
                point.x = edgePoint.x;
            }
            return point;
        }
    }
}
