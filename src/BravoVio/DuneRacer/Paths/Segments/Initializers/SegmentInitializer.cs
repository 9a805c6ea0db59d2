/*
 * Builds a path segment from control points. It fetches a segment from the pool and samples the
 * curve at the given density. It then gives the segment the same samples in two forms: with join
 * points added by the line provider, and thinned to 2D edge points by the edge provider.
 */
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Paths.Data.Segments;
using BravoVio.DuneRacer.Paths.Points;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments.Initializers
{
    public class SegmentInitializer : ISegmentInitializer
    {
        private readonly float density;
        private readonly SegmentPool segmentPool;
        private readonly EdgePointsProvider edgePointsProvider;
        private readonly LinePointsProvider linePointsProvider;

        public SegmentInitializer(EdgePointsProvider edgePointsProvider, LinePointsProvider linePointsProvider, SegmentPool segmentPool, float density)
        {
            this.edgePointsProvider = edgePointsProvider;
            this.linePointsProvider = linePointsProvider;
            this.segmentPool = segmentPool;
            this.density = density;
        }

        public Segment Init(SegmentData data)
        {
            Segment segment = segmentPool.FetchNext();

            Vector3[] curvePoints = BeziersCurves.GetCurve(data.ControlPoints, density);
            segment.Init(linePointsProvider.GetPoints(curvePoints), edgePointsProvider.GetPoints(curvePoints));
            return segment;
        }
    }
}
