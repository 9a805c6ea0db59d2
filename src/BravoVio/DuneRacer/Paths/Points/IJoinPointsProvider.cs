/*
 * Contract that computes one join point from an edge point and two mid points.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Points
{
    public interface IJoinPointsProvider
    {
        Vector3 GetPoint(Vector3 edgePoint, Vector3 midPoint, Vector3 firstMidPoint);
    }
}
