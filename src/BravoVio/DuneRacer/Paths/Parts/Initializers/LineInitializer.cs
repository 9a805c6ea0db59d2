/*
 * Builds a single straight segment from LineData and wraps it in a part. It raises OnInitialized
 * with the new segment before returning. Unlike the other initializers it does not derive from
 * BasePartInitializer, so it spawns no currencies here.
 */
using BravoVio.DuneRacer.Paths.Data.Segments;
using BravoVio.DuneRacer.Paths.Segments;
using BravoVio.DuneRacer.Paths.Segments.Converters;
using BravoVio.DuneRacer.Paths.Segments.Initializers;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Paths.Parts.Initializers
{
    public class LineInitializer : IPartInitializer<LineData>
    {
        /// <summary>
        /// Raised once per Create with the segment just built, before the Part is constructed.
        /// </summary>
        public UnityAction<Segment> OnInitialized;

        private readonly SegmentInitializer segmentInitializer;
        private readonly LineDataConverter lineDataConverter;

        public LineInitializer(SegmentInitializer segmentInitializer, LineDataConverter lineDataConverter)
        {
            this.segmentInitializer = segmentInitializer;
            this.lineDataConverter = lineDataConverter;
        }

        public Part Create(Vector3 start, LineData data)
        {
            var converted = lineDataConverter.Convert(start, data);
            var segment = segmentInitializer.Init(converted);
            OnInitialized?.Invoke(segment);
            // The part holds only this one segment and has no activators or deactivators.
            return new Part(new Segment[] { segment }, null, null);
        }
    }
}
