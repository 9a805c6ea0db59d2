/*
 * Supplies ExternalDeactivator instances through the base factory, which draws them from the pool
 * held by the serialized pool wrapper asset.
 */
using BravoVio.DuneRacer.Common.Factories;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Activators.External
{
    public class ExternalDeactivatorFactory : BaseItemFactory<ExternalDeactivator>
    {
        [SerializeField]
        private ExternalDeactivatorPoolWrapper externalDeactivatorPoolWrapper;

        protected override IItemPool<ExternalDeactivator> GetItemPool()
        {
            return externalDeactivatorPoolWrapper.Item;
        }
    }
}
