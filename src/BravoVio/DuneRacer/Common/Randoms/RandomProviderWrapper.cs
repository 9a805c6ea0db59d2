/*
 * Asset that creates its RandomProvider on first need, so scene objects can reference one provider
 * through a ScriptableObject.
 */
using BravoVio.DuneRacer.Common.Wrappers;
using UnityEngine;

namespace BravoVio.DuneRacer.Common.Randoms
{
    [CreateAssetMenu(fileName = "Random Provider", menuName = "Dorrania/Wrappers/Common/Randoms/Random Provider")]
    public class RandomProviderWrapper : ScriptableObjectWrapper<RandomProvider>
    {
        protected override void Init()
        {
            item = new RandomProvider();
        }
    }
}
