/*
 * Declares a pool contract that receives an item factory in Init and has enable, disable and clean
 * hooks; TItem is contravariant.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Common.Factories
{
    public interface IItemPool<in TItem>
    {
        void Init(IItemFactory<TItem> itemFactory);
        void OnEnable();
        void OnDisable();
        void Clean();
    }
}
