/*
 * Creatable asset that, when the wrapper's Init runs, builds a JumpingRampInitializer from a
 * serialized currency provider plus the items of the segment-initializer and corner-converter
 * wrappers, read at that moment.
 */
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Paths.Segments.Converters;
using BravoVio.DuneRacer.Paths.Segments.Initializers;
using BravoVio.DuneRacer.Common.Wrappers;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Parts.Initializers
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Parts/Initializers/Jumping Ramp Iinitializer", fileName = "Jumping Ramp Initializer")]
    public class JumpingRampInitializerWrapper : ScriptableObjectWrapper<JumpingRampInitializer>
    {
        [SerializeField]
        private SegmentInitializerWrapper segmentInitializerWrapper;
        [SerializeField]
        private CornerDataConverterWrapper cornerDataConverterWrapper;
        [SerializeField]
        private SoftCurrencyProvider softCurrencyProvider;

        /// <summary>
        /// Dependency order matches the initializer's constructor: provider, segment initializer,
        /// corner converter.
        /// </summary>
        protected override void Init()
        {
            item = new JumpingRampInitializer(softCurrencyProvider, segmentInitializerWrapper.Item, cornerDataConverterWrapper.Item);
        }
    }
}
