/*
 * Connects a store category to the scene asset it drives. Init looks up the player's active item
 * for this category and applies it, and UpdateAsset applies any item by id. PostUpdate forwards to
 * the asset's follow-up coroutine, meant to run after UpdateAsset.
 */
using System.Collections;
using BravoVio.DuneRacer.Configs.Store.Assets;
using BravoVio.DuneRacer.Configs.Store.Categories;
using BravoVio.DuneRacer.Configs.Store.Items;
using CalsaLio.API;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Store.Entries
{
    [System.Serializable]
    public class StoreEntryConfig<TCategory, TAsset, TItem> 
        where TCategory : StoreCategoryConfig<TItem> 
        where TAsset : StoreAssetConfig<TItem> 
        where TItem : StoreItemConfig
    {
        #region Editor

        [SerializeField] private TCategory category;
        [SerializeField] private TAsset asset;

        #endregion

        public string CategoryName => category.Name;

        public void Init()
        {
            string id = HApi.Economy.GetActiveCustomizationItemID(CategoryName);
            UpdateAsset(id);
        }

        public void UpdateAsset(string item)
        {
            // For an unknown id GetItem logs an error and returns null, and that null is passed on
            // to the asset.
            TItem config = category.GetItem(item);
            asset.UpdateAsset(config);
        }

        public IEnumerator PostUpdate()
        {
            return asset.PostUpdate();
        }
    }
}
