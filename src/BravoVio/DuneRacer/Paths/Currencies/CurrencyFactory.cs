/*
 * Supplies SoftCurrencyController instances through the base factory, which draws them from the
 * CurrencyPool held by the serialized wrapper asset.
 */
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Common.Factories;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Currencies
{
    public class CurrencyFactory : BaseItemFactory<SoftCurrencyController>
    {
        [SerializeField]
        private CurrencyPoolWrapper currencyPoolWrapper;

        protected override IItemPool<SoftCurrencyController> GetItemPool()
        {
            return currencyPoolWrapper.Item;
        }
    }
}
