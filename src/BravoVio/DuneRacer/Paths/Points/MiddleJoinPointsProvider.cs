/*
 * Returns the point halfway from the edge point to the middle point, set level with the edge point
 * along the dominant axis: edge (0, 0) and mid (4, 2) give (2, 0).
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Points
{
    public class MiddleJoinPointsProvider : IJoinPointsProvider
    {
        private float ratio;

        public Vector3 GetPoint(Vector3 edgePoint, Vector3 midPoint, Vector3 firstMidPoint)
        {
            Vector3 point = (edgePoint + midPoint) * 0.5f;
            Vector3 direction = point - edgePoint;
            if (Mathf.Abs(direction.y) < Mathf.Abs(direction.x))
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
