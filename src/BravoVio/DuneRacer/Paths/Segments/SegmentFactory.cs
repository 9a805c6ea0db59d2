using BravoVio.DuneRacer.Common.Factories;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments
{
    /// <summary>
    /// Hands out segments from the pool held by the assigned segment pool asset.
    /// </summary>
    public class SegmentFactory : BaseItemFactory<Segment>
    {
        [SerializeField]
        private SegmentPoolWrapper segmentPoolWrapper;

        protected override IItemPool<Segment> GetItemPool()
        {
            return segmentPoolWrapper.Item;
        }
    }
}
