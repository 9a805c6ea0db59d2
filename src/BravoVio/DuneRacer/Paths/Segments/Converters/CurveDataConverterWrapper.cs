/*
 * Asset wrapper, created from the editor's asset menu, whose Init supplies a CurveDataConverter,
 * which takes no settings.
 */
using BravoVio.DuneRacer.Paths.Data.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments.Converters
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Segments/Converters/Curve Data Converter", fileName = "Curve Data Converter")]
    public class CurveDataConverterWrapper : Common.Wrappers.ScriptableObjectWrapper<CurveDataConverter>
    {
        protected override void Init()
        {
            item = new CurveDataConverter();
        }
    }
}
