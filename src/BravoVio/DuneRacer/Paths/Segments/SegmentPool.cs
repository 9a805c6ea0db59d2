using BravoVio.DuneRacer.Common.Factories;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments
{
    /// <summary>
    /// Pool of track segments that shows a segment while it is handed out and hides it, back on
    /// the ground, its first layer and the origin, when it returns.
    /// </summary>
    public class SegmentPool : BaseItemPool<Segment>
    {
        /// <summary>
        /// Every segment comes from the same template, so the first one's layer is the layer of
        /// them all.
        /// </summary>
        private int firstLayer;

        public SegmentPool(int startPoolSize) : base(startPoolSize)
        {
        }

        protected override void Init(Segment item)
        {
            base.Init(item);
            firstLayer = item.gameObject.layer;
            item.gameObject.SetActive(false);
        }

        protected override void SetUp(Segment item)
        {
            base.SetUp(item);
            item.gameObject.SetActive(true);
        }

        protected override void CleanUp(Segment item)
        {
            base.CleanUp(item);
            // The loop moves and relayers some of its segments, so all of that is undone here.
            item.gameObject.SetActive(false);
            item.Grounded = true;
            item.gameObject.layer = firstLayer;
            item.transform.position = Vector3.zero;
        }
    }
}
