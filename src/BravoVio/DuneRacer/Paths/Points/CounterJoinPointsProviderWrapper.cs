/*
 * Asset wrapper whose Init supplies a CounterJoinPointsProvider, which has no settings, to any
 * JoinPointsProviderWrapper field.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Points
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Points/Counter Join Points Provider", fileName = "Counter Join Points Provider")]
    public class CounterJoinPointsProviderWrapper : JoinPointsProviderWrapper
    {
        protected override void Init()
        {
            item = new CounterJoinPointsProvider();
        }
    }
}
