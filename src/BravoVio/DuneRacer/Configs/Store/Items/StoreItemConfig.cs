/*
 * Base store item asset, identified by the Id used for category lookups.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Store.Items
{
    public class StoreItemConfig : ScriptableObject
    {
        public string Id;
    }
}
