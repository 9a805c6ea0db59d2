/*
 * Base for serializable objects that apply a selected store item to scene objects, with an
 * optional coroutine step afterward.
 */
using System;
using System.Collections;
using BravoVio.DuneRacer.Configs.Store.Items;

namespace BravoVio.DuneRacer.Configs.Store.Assets
{
    [Serializable]
    public abstract class StoreAssetConfig<TItem> where TItem : StoreItemConfig
    {
        public abstract void UpdateAsset(TItem config);

        /// <summary>
        /// The default follow-up step only waits one frame when run as a coroutine.
        /// </summary>
        public virtual IEnumerator PostUpdate() { yield return null; }
    }
}
