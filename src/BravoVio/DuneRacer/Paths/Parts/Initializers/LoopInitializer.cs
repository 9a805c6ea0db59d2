/*
 * Builds a loop part. A straight lead-in, four quarter curves around a circle, and a straight
 * lead-out are laid out from the start point. The lead-in and lead-out lines and the four curves
 * are each initialized into a segment. The first and last curves cross, so they are put on
 * different layers and the last one is pushed back in depth. One external activator and one
 * external deactivator are fetched from their pools and positioned before everything is packed
 * into the Part. The base class then spawns currencies.
 */
using BravoVio.DuneRacer.Paths.Activables;
using BravoVio.DuneRacer.Paths.Activators.External;
using BravoVio.DuneRacer.Paths.Data.Parts;
using BravoVio.DuneRacer.Paths.Data.Segments;
using BravoVio.DuneRacer.Paths.Segments;
using BravoVio.DuneRacer.Paths.Segments.Converters;
using BravoVio.DuneRacer.Paths.Segments.Initializers;
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Utilities;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Parts.Initializers
{
    public class LoopInitializer : BasePartInitializer<LoopData>
    {
        private readonly SegmentInitializer segmentInitializer;
        private readonly LineDataConverter lineDataConverter;
        private readonly CurveDataConverter curveDataConverter;
        private readonly ExternalActivatorPool externalActivatorPool;
        private readonly ExternalDeactivatorPool externalDeactivatorPool;

        public LoopInitializer(SoftCurrencyProvider softCurrencyProvider, SegmentInitializer segmentInitializer, LineDataConverter lineDataConverter, CurveDataConverter curveDataConverter, ExternalActivatorPool externalActivatorPool, ExternalDeactivatorPool externalDeactivatorPool) : base(softCurrencyProvider)
        {
            this.segmentInitializer = segmentInitializer;
            this.lineDataConverter = lineDataConverter;
            this.curveDataConverter = curveDataConverter;
            this.externalActivatorPool = externalActivatorPool;
            this.externalDeactivatorPool = externalDeactivatorPool;
        }

        /// <summary>
        /// Derives every point from start using data.StartLength, JoinLength and Radius. The circle
        /// is centred Radius above bottom.
        /// </summary>
        protected override Part CreateInternal(Vector3 start, LoopData data)
        {
            // With start (0,0), StartLength 5, JoinLength 2 and Radius 3: entry (5,0), bottom
            // (7,0), top (7,6), rightSide (10,3), leftSide (4,3), end (9,0).
            var entry = start + Vector3.right * data.StartLength;
            var bottom = entry + Vector3.right * data.JoinLength;
            var top = bottom + Vector3.up * data.Radius * 2;
            var rightSide = bottom + Vector3.right * data.Radius + Vector3.up * data.Radius;
            var leftSide = bottom + Vector3.left * data.Radius + Vector3.up * data.Radius;
            // end is entry plus twice JoinLength, so the lead-out starts JoinLength past the loop's
            // bottom.
            var end = entry + Vector3.right * data.JoinLength * 2;

            // The four curves go entry to rightSide, rightSide to top, top to leftSide, then
            // leftSide to end. Their angles step 0-90, 90-180, 180-270 and 270-0, so each curve
            // starts where the previous one ended.
            var curve1Data = new CurveData
            {
                End = rightSide,
                StartAngle = 0,
                EndAngle = 90,
                Stiffness = data.Stiffness
            };

            var curve2Data = new CurveData
            {
                End = top,
                StartAngle = 90,
                EndAngle = 180,
                Stiffness = data.Stiffness
            };

            var curve3Data = new CurveData
            {
                End = leftSide,
                StartAngle = 180,
                EndAngle = 270,
                Stiffness = data.Stiffness
            };

            var curve4Data = new CurveData
            {
                End = end,
                StartAngle = 270,
                EndAngle = 0,
                Stiffness = data.Stiffness
            };

            // Each curve's start is the previous curve's End, matching the order of the data
            // above.
            var curve1 = segmentInitializer.Init(curveDataConverter.Convert(entry, curve1Data));
            var curve2 = segmentInitializer.Init(curveDataConverter.Convert(rightSide, curve2Data));
            var curve3 = segmentInitializer.Init(curveDataConverter.Convert(top, curve3Data));
            var curve4 = segmentInitializer.Init(curveDataConverter.Convert(leftSide, curve4Data));

            // The lead-in line spans from start to entry. The lead-out starts at end and runs
            // EndLength.
            var lineData = new LineData { Length = data.StartLength };
            var line2Data = new LineData { Length = data.EndLength };

            var curve1LineSegment = segmentInitializer.Init(lineDataConverter.Convert(start, lineData));
            var curve4LineSegment = segmentInitializer.Init(lineDataConverter.Convert(end, line2Data));

            // Vector3.back is (0,0,-1), so curve4 and its lead-out move 2 units along -z. This
            // separates them in depth from curve1 where the two cross.
            curve4.transform.position += 2 * Vector3.back;
            curve4LineSegment.transform.position += 2 * Vector3.back;
            // All four curves are marked not grounded. The lead-in and lead-out lines keep their
            // default.
            curve1.Grounded = false;
            curve2.Grounded = false;
            curve3.Grounded = false;
            curve4.Grounded = false;

            // Curve1 and curve4 overlap near the bottom, so they take different layers: curve1 on
            // PathBehind, curve4 on PathBefore.
            curve1.gameObject.layer = LayersManager.PathBehind;
            curve4.gameObject.layer = LayersManager.PathBefore;

            var externalActivator = externalActivatorPool.FetchNext();
            // This is the midpoint of rightSide and top. With the example values it lands at (8.5,
            // 4.5, 0).
            externalActivator.transform.position = (rightSide + top) / 2;

            var externalDeactivator = externalDeactivatorPool.FetchNext();
            // The deactivator is centred half its Height above start. Height comes from the
            // fetched object's collider bounds.
            externalDeactivator.transform.position = start + Vector3.up * externalDeactivator.Height / 2;

            // Segments are listed in the order the path runs from start, lead-in first and
            // lead-out last.
            return new Part(new Segment[] { curve1LineSegment, curve1, curve2, curve3, curve4, curve4LineSegment }, new ExternalActivator[] { externalActivator }, new ExternalDeactivator[] { externalDeactivator });
        }
    }
}
