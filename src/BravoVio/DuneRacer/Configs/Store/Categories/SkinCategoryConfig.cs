/*
 * Concrete asset type for the skin category, so the generic category can be created as a Unity
 * asset.
 */
using BravoVio.DuneRacer.Configs.Store.Items;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Store.Categories
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Store/Categories/SkinCategoryConfig")]
    public class SkinCategoryConfig : StoreCategoryConfig<SkinItemConfig>
    { }
}
