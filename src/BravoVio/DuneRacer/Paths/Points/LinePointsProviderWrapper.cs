/*
 * Asset wrapper whose Init builds a LinePointsProvider from the inspector join counts and the
 * items of two join point wrappers, so the start and end of a line can follow different join
 * rules.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Points
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Points/Line Points Provider", fileName = "Line Points Provider")]
    public class LinePointsProviderWrapper : Common.Wrappers.ScriptableObjectWrapper<LinePointsProvider>
    {
        [SerializeField]
        private int numOfStartJoinPoints;
        [SerializeField]
        private int numOfEndJoinPoints;

        [SerializeField]
        private JoinPointsProviderWrapper startJoinPointsProviderWrapper;
        [SerializeField]
        private JoinPointsProviderWrapper endJoinPointsProviderWrapper;

        protected override void Init()
        {
            item = new LinePointsProvider(startJoinPointsProviderWrapper.Item, endJoinPointsProviderWrapper.Item,
                numOfStartJoinPoints, numOfEndJoinPoints);
        }
    }
}
