/*
 * Creatable asset that, when the wrapper's Init runs, builds one CurrencyPool from the serialized
 * start size. It is the pool shared by the factory and the garbage collector.
 */
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Common.Wrappers;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Currencies
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Currencies/Currency Pool", fileName = "Currency Pool")]
    public class CurrencyPoolWrapper : ScriptableObjectWrapper<CurrencyPool>
    {
        [SerializeField]
        private int startPoolSize;

        protected override void Init()
        {
            item = new CurrencyPool(startPoolSize);
        }
    }
}
