/*
 * Named list of store items that can be looked up by id or by index.
 */
using System.Collections.Generic;
using BravoVio.DuneRacer.Configs.Store.Items;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Store.Categories
{
    public class StoreCategoryConfig<T> : ScriptableObject where T : StoreItemConfig
    {
        public string Name;

        [SerializeField] private List<T> items;
        [SerializeField] private string invalidItemError = "Cannot find item '{0}' in category '{1}'.";

        public int NumOfItems => items.Count;

        public T GetItem(string id)
        {
            // Find returns the first match, so a duplicate id hides later entries; a missing id
            // logs an error and returns null.
            T item = items.Find(x => x.Id == id);
            if(item == null)
            {
                Debug.LogError(string.Format(invalidItemError, id, Name));
            }

            return item;
        }

        public T GetItem(int index)
        {
            // No range check, so an index outside 0..NumOfItems-1 throws.
            return items[index];
        }
    }
}
