/*
 * Asset wrapper, created from the editor's asset menu, whose Init supplies an SSlopeDataConverter,
 * which takes no settings.
 */
using BravoVio.DuneRacer.Paths.Data.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments.Converters
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Segments/Converters/SSlope Data Converter", fileName = "SSlope Data Converter")]
    public class SSlopeDataConverterWrapper : Common.Wrappers.ScriptableObjectWrapper<SSlopeDataConverter>
    {
        protected override void Init()
        {
            item = new SSlopeDataConverter();
        }
    }
}
