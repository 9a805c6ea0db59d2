/*
 * Builds one LoopInitializer, when Init runs, from the items of the segment, converter and
 * activator pool wrapper assets plus a coin provider. PartProviderWrapper hands this wrapper's
 * item to PartProvider, which uses it to make loop parts.
 */
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Paths.Activators.External;
using BravoVio.DuneRacer.Paths.Segments.Converters;
using BravoVio.DuneRacer.Paths.Segments.Initializers;
using BravoVio.DuneRacer.Common.Wrappers;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Parts.Initializers
{
    /// <summary>
    /// Asset that wires the segment initializer, line and curve converters, coin provider and the
    /// external activator and deactivator pools into one loop initializer.
    /// </summary>
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Parts/Initializers/Loop Iinitializer", fileName = "Loop Initializer")]
    public class LoopInitializerWrapper : ScriptableObjectWrapper<LoopInitializer>
    {
        [SerializeField]
        private SegmentInitializerWrapper segmentInitializerWrapper;
        [SerializeField]
        private LineDataConverterWrapper lineDataConverterWrapper;
        [SerializeField]
        private CurveDataConverterWrapper curveDataConverterWrapper;
        [SerializeField]
        private ExternalActivatorPoolWrapper externalActivatorPoolWrapper;
        [SerializeField]
        private ExternalDeactivatorPoolWrapper externalDeactivatorPoolWrapper;
        /// <summary>
        /// Unlike the other dependencies, the currency provider is referenced directly and passed
        /// on as it is, not through a wrapper's Item.
        /// </summary>
        [SerializeField]
        private SoftCurrencyProvider softCurrencyProvider;

        protected override void Init()
        {
            item = new LoopInitializer(softCurrencyProvider, segmentInitializerWrapper.Item, lineDataConverterWrapper.Item, curveDataConverterWrapper.Item, externalActivatorPoolWrapper.Item, externalDeactivatorPoolWrapper.Item);
        }
    }
}
