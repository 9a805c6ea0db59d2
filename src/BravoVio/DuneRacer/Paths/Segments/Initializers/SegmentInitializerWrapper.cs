/*
 * Asset wrapper whose Init builds a SegmentInitializer from the inspector density and the items of
 * the referenced segment pool, edge point and line point wrappers, so every segment it makes comes
 * from that pool and uses those providers.
 */
using BravoVio.DuneRacer.Paths.Points;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments.Initializers
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Segments/Initializers/Segment Initializer", fileName = "Segment Initializer")]
    public class SegmentInitializerWrapper : Common.Wrappers.ScriptableObjectWrapper<SegmentInitializer>
    {
        [SerializeField]
        private float density;
        [SerializeField]
        private SegmentPoolWrapper segmentPoolWrapper;
        [SerializeField]
        private EdgePointsProviderWrapper edgePointsProviderWrapper;
        [SerializeField]
        private LinePointsProviderWrapper linePointsProviderWrapper;

        protected override void Init()
        {
            item = new SegmentInitializer(edgePointsProviderWrapper.Item, linePointsProviderWrapper.Item, segmentPoolWrapper.Item, density);
        }
    }
}
