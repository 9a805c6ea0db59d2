/*
 * Binds the skin category, skin asset and skin item types into one serializable store entry.
 */
using System;
using BravoVio.DuneRacer.Configs.Store.Assets;
using BravoVio.DuneRacer.Configs.Store.Categories;
using BravoVio.DuneRacer.Configs.Store.Items;

namespace BravoVio.DuneRacer.Configs.Store.Entries
{
    [Serializable] 
    public class SkinEntryConfig : StoreEntryConfig<SkinCategoryConfig, SkinAssetConfig, SkinItemConfig>
    { }
}
