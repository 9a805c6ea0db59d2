/*
 * Supplies ExternalActivator instances through the base factory, which draws them from the pool
 * held by the serialized pool wrapper asset.
 */
using BravoVio.DuneRacer.Common.Factories;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Activators.External
{
    public class ExternalActivatorFactory : BaseItemFactory<ExternalActivator>
    {
        [SerializeField]
        private ExternalActivatorPoolWrapper externalActivatorPoolWrapper;

        protected override IItemPool<ExternalActivator> GetItemPool()
        {
            return externalActivatorPoolWrapper.Item;
        }
    }
}
