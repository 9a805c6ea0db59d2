/*
 * Creatable asset that, when the wrapper's Init runs, builds a HillInitializer from a serialized
 * currency provider plus the items of the segment-initializer and curve-converter wrappers. Those
 * wrapper items are read at that moment.
 */
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Paths.Segments.Converters;
using BravoVio.DuneRacer.Paths.Segments.Initializers;
using BravoVio.DuneRacer.Common.Wrappers;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Parts.Initializers
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Parts/Initializers/Hill Iinitializer", fileName = "Hill Initializer")]
    public class HillIinitializerWrapper : ScriptableObjectWrapper<HillInitializer>
    {
        [SerializeField]
        private SegmentInitializerWrapper segmentInitializerWrapper;
        [SerializeField]
        private CurveDataConverterWrapper curveDataConverterWrapper;
        [SerializeField]
        private SoftCurrencyProvider softCurrencyProvider;

        /// <summary>
        /// The currency provider is passed as serialized, while the other two dependencies come
        /// from the wrappers' Item.
        /// </summary>
        protected override void Init()
        {
            item = new HillInitializer(softCurrencyProvider, segmentInitializerWrapper.Item, curveDataConverterWrapper.Item);
        }
    }
}
