/*
 * Builds a hill part by turning each slope into a curve segment that starts where the previous one
 * ended. Each slope is converted to curve data with zero start and end angles and the slope's
 * stiffness, then initialized into a segment. The base class then spawns currencies on the result.
 */
using BravoVio.DuneRacer.Paths.Data.Parts;
using BravoVio.DuneRacer.Paths.Data.Segments;
using BravoVio.DuneRacer.Paths.Segments;
using BravoVio.DuneRacer.Paths.Segments.Converters;
using BravoVio.DuneRacer.Paths.Segments.Initializers;
using BravoVio.DuneRacer.Gameplay.Currencies;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Parts.Initializers
{
    public class HillInitializer : BasePartInitializer<HillData>
    {
        private readonly SegmentInitializer segmentInitializer;
        private readonly CurveDataConverter curveDataConverter;

        public HillInitializer(SoftCurrencyProvider softCurrencyProvider, SegmentInitializer segmentInitializer, CurveDataConverter curveDataConverter) : base(softCurrencyProvider)
        {
            this.segmentInitializer = segmentInitializer;
            this.curveDataConverter = curveDataConverter;
        }

        protected override Part CreateInternal(Vector3 start, HillData data)
        {
            var segments = new Segment[data.Slopes.Length];
            for (var i = 0; i < data.Slopes.Length; i++)
            {
                var slope = data.Slopes[i];
                // With start (0,0) and slopes {Length 4, Height 2} then {Length 3, Height -1}, the
                // curves run (0,0) to (4,2), then (4,2) to (7,1).
                var end = start + Vector3.right * slope.Length + Vector3.up * slope.Height;

                var segmentData = new CurveData()
                {
                    End = end,
                    StartAngle = 0,
                    EndAngle = 0,
                    Stiffness = slope.Stiffness
                };

                // Reassigning start chains the slopes, so each segment's start equals the previous
                // segment's end.
                segments[i] = segmentInitializer.Init(curveDataConverter.Convert(start, segmentData));                
                start = end;
            }
            // An empty Slopes array yields a part with no segments. Hills supply no activators or
            // deactivators, hence the two nulls.
            return new Part(segments, null, null);
        }
    }
}
