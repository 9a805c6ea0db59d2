/*
 * Contract that builds a Segment from given SegmentData.
 */
using BravoVio.DuneRacer.Paths.Data.Segments;

namespace BravoVio.DuneRacer.Paths.Segments.Initializers
{
    public interface ISegmentInitializer
    {
        Segment Init(SegmentData data);
    }
}
