/*
 * Asset wrapper, created from the editor's asset menu, whose Init supplies a CornerDataConverter,
 * which takes no settings.
 */
using BravoVio.DuneRacer.Paths.Data.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments.Converters
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Segments/Converters/Corner Data Converter", fileName = "Corner Data Converter")]
    public class CornerDataConverterWrapper : Common.Wrappers.ScriptableObjectWrapper<CornerDataConverter>
    {
        protected override void Init()
        {
            item = new CornerDataConverter();
        }
    }
}
