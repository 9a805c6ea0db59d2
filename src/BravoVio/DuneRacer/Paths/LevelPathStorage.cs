/*
 * Keeps generated path parts per level so a level's path can be rebuilt and persisted. Awake seeds
 * the store with the saved path for the save's current level. StorePartData appends a part, first
 * dropping entries two or more levels back. SaveStoredPath writes the current level's list back
 * into the custom save.
 */
using System.Collections.Generic;
using BravoVio.DuneRacer.Saves;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths
{
    public class LevelPathStorage : MonoBehaviour
    {
        /// <summary>
        /// Keyed by level. For the save's level, the list initially is the same object as
        /// save.StoredPath, so appends are visible through that reference.
        /// </summary>
        private Dictionary<long, List<StoredPartData>> storedPath;

        private void Awake()
        {
            var save = CalsaLio.API.HApi.Gameplay.GetCustomSave<GameSave>();
            storedPath = new Dictionary<long, List<StoredPartData>>();
            storedPath[save.Level] = save.StoredPath;
        }

        /// <summary>
        /// Returns null when the level has no entry or the index is at or past the list's end. A
        /// negative index is not guarded.
        /// </summary>
        public StoredPartData GetStoredPartData(long level, int index)
        {
            if (storedPath.ContainsKey(level))
            {
                var data = storedPath[level];
                if(index < data.Count)
                {
                    return data[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Cleanup runs before the add, so storing for level 5 first drops levels 3 and below,
        /// keeping levels 4 and 5.
        /// </summary>
        public void StorePartData(long level, StoredPartData data)
        {
            CleanUpStorage(level);

            if (storedPath.ContainsKey(level))
            {
                var dataList = storedPath[level];
                dataList.Add(data);
            }
            else
            {
                var dataList = new List<StoredPartData>() { data };
                storedPath[level] = dataList;
            }
        }

        // removes StoredPartData past 2 levels.
        private void CleanUpStorage(long level)
        {
            // For level 5, this tries keys 3, 2, 1 and 0 and stops at the first missing one. If
            // level 3 is absent, nothing is removed. For level 0 or 1, the loop never runs.
            for(var i = (int)level - 2; i >= 0; i--)
            {
                if (storedPath.ContainsKey(i))
                {
                    storedPath.Remove(i);
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// When no list exists for the save's level, it logs a warning and saves an empty list
        /// rather than leaving the previous one.
        /// </summary>
        public void SaveStoredPath()
        {
            var save = CalsaLio.API.HApi.Gameplay.GetCustomSave<GameSave>();
            if (storedPath.ContainsKey(save.Level))
            {
                save.StoredPath = storedPath[save.Level];
            }
            else
            {
                Debug.LogWarning($"Cannot find StoredPartData for level: {save.Level}.");
                save.StoredPath = new List<StoredPartData>();
            }
            CalsaLio.API.HApi.Gameplay.SetCustomSave(save);
        }
    }
}
