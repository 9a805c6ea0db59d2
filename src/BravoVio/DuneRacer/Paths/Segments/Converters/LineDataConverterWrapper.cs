/*
 * Asset wrapper, created from the editor's asset menu, whose Init supplies a LineDataConverter,
 * which takes no settings.
 */
using BravoVio.DuneRacer.Paths.Data.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments.Converters
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Segments/Converters/Line Data Converter", fileName = "Line Data Converter")]
    public class LineDataConverterWrapper : Common.Wrappers.ScriptableObjectWrapper<LineDataConverter>
    {
        protected override void Init()
        {
            item = new LineDataConverter();
        }
    }
}
