/*
 * Creatable asset that, when the wrapper's Init runs, builds a LineInitializer from the items of
 * the segment-initializer and line-converter wrappers, read at that moment.
 */
using BravoVio.DuneRacer.Paths.Segments.Converters;
using BravoVio.DuneRacer.Paths.Segments.Initializers;
using BravoVio.DuneRacer.Common.Wrappers;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Parts.Initializers
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Parts/Initializers/Line Iinitializer", fileName = "Line Initializer")]
    public class LineInitializerWrapper : ScriptableObjectWrapper<LineInitializer>
    {
        [SerializeField]
        private SegmentInitializerWrapper segmentInitializerWrapper;
        [SerializeField]
        private LineDataConverterWrapper lineDataConverterWrapper;

        protected override void Init()
        {
            // No currency provider is passed, because LineInitializer takes none.
            item = new LineInitializer(segmentInitializerWrapper.Item, lineDataConverterWrapper.Item);
        }
    }
}
