using BravoVio.DuneRacer.Common.Wrappers;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments
{
    /// <summary>
    /// Asset that builds the shared segment pool from the size set in the inspector.
    /// </summary>
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Segments/Segment Pool", fileName = "Segment Pool")]
    public class SegmentPoolWrapper : ScriptableObjectWrapper<SegmentPool>
    {
        [SerializeField]
        private int startPoolSize;

        protected override void Init()
        {
            item = new SegmentPool(startPoolSize);
        }
    }
}
