/*
 * Asset wrapper whose Init supplies a MiddleJoinPointsProvider, which has no settings, to any
 * JoinPointsProviderWrapper field.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Points
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Points/Middle Join Points Provider", fileName = "Middle Join Points Provider")]
    public class MiddleJoinPointsProviderWrapper : JoinPointsProviderWrapper
    {
        protected override void Init()
        {
            item = new MiddleJoinPointsProvider();
        }
    }
}
