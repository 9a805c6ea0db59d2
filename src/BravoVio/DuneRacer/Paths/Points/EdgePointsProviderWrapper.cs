/*
 * Asset wrapper whose Init builds an EdgePointsProvider from the inspector ratio; a ratio below 1
 * fails only later, when GetPoints throws.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Points
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Points/Edge Points Provider", fileName = "Edge Points Provider")]
    public class EdgePointsProviderWrapper : Common.Wrappers.ScriptableObjectWrapper<EdgePointsProvider>
    {
        [SerializeField]
        private int ratio;

        protected override void Init()
        {
            item = new EdgePointsProvider(ratio);
        }
    }
}
