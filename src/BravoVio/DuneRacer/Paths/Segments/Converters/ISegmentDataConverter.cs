/*
 * Contract that turns typed input at a start position into SegmentData; it is contravariant in the
 * input type.
 */
using BravoVio.DuneRacer.Paths.Data.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments.Converters
{
    public interface ISegmentDataConverter<in TData>
    {
        SegmentData Convert(Vector3 start, TData data);
    }
}
