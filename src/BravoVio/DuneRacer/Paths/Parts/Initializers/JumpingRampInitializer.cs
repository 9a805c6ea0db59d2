using BravoVio.DuneRacer.Paths.Data.Parts;
using BravoVio.DuneRacer.Paths.Segments.Converters;
using BravoVio.DuneRacer.Paths.Segments.Initializers;
using BravoVio.DuneRacer.Gameplay.Currencies;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Parts.Initializers
{
    /// <summary>
    /// Builds a left ramp, a gap the car jumps over, then a right ramp.
    /// </summary>
    public class JumpingRampInitializer : BasePartInitializer<JumpingRampData>
    {
        private readonly SegmentInitializer segmentInitializer;
        private readonly CornerDataConverter cornerDataConverter;

        public JumpingRampInitializer(SoftCurrencyProvider softCurrencyProvider, SegmentInitializer segmentInitializer, CornerDataConverter cornerDataConverter) : base(softCurrencyProvider)
        {
            this.segmentInitializer = segmentInitializer;
            this.cornerDataConverter = cornerDataConverter;
        }

        protected override Part CreateInternal(Vector3 start, JumpingRampData data)
        {
            var segments = new Segments.Segment[2];
            int index = 0;

            // initialize first big slope
            // The left ramp gets only an end decoration and the right ramp only a start
            // decoration, which mark the edges of the gap.
            var segment = segmentInitializer.Init(cornerDataConverter.Convert(start, data.LeftRamp));
            segments[index++] = segment;
            segment.InitEndDecorator();

            // initialize second big slope after flying part
            start = segment.End + Vector3.right * data.Distance;
            // The right ramp starts Distance to the right of the left ramp's end at the same
            // height; with the end at (12,4) and Distance 6 it starts at (18,4).
            segment = segmentInitializer.Init(cornerDataConverter.Convert(start, data.RightRamp));
            segments[index] = segment;
            segment.InitStartDecorator();

            return new Part(segments, null, null);
        }
    }
}
