/*
 * Checks LevelPathStorage against the game save: it loads the saved level's parts, drops older
 * levels as new ones are stored, and writes the saved level's parts back. The save is set and read
 * through HApi.Gameplay, and the warning is caught by swapping Console.Error for a StringWriter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BravoVio.DuneRacer.Paths;
using BravoVio.DuneRacer.Saves;
using CalsaLio.API;
using UnityEngine;
using Xunit;

namespace DuneRacer.Tests.Rules
{
    public class StorageTests : FreshWorld
    {
        /// <summary>
        /// Only ConfigIndex is read back, so an empty JSON object is enough.
        /// </summary>
        private static StoredPartData Part(int index) => new StoredPartData { ConfigIndex = index, Json = "{}" };

        /// <summary>
        /// Gives null when the level has no part at that index.
        /// </summary>
        private static int? Stored(LevelPathStorage storage, long level, int index) => storage.GetStoredPartData(level, index)?.ConfigIndex;

        [Fact]
        public void StorageLoadsTheSavedLevelAndDropsLevelsTwoBehindDownToTheFirstGap()
        {
            // The save is set before the component is added, so the storage starts out with level
            // 1 and its one part.
            HApi.Gameplay.SetCustomSave(new GameSave { Level = 1, StoredPath = new List<StoredPartData> { Part(7) } });
            var storage = new GameObject("Path").AddComponent<LevelPathStorage>();

            Assert.Equal(7, Stored(storage, 1, 0));
            Assert.Null(Stored(storage, 1, 1));
            // Only the saved level is loaded, so level 0 is empty.
            Assert.Null(Stored(storage, 0, 0));

            storage.StorePartData(2, Part(2));
            storage.StorePartData(3, Part(3));
            // Storing level 3 drops level 1, which is two behind it.
            Assert.Null(Stored(storage, 1, 0));
            // Level 4 is missing, so storing level 6 stops before 3 and 2.
            storage.StorePartData(6, Part(6));
            // A second part for the same level goes in at index 1.
            storage.StorePartData(6, Part(8));
            Assert.Equal(new int?[] { 2, 3, 6, 8 }, new[] { Stored(storage, 2, 0), Stored(storage, 3, 0), Stored(storage, 6, 0), Stored(storage, 6, 1) });
            // The comment's example: level 5 removes 3, then 2, and stops at the missing 1.
            storage.StorePartData(5, Part(5));
            // Level 6 stays, being ahead of level 5.
            Assert.Equal(new int?[] { null, null, 5, 6 }, new[] { Stored(storage, 2, 0), Stored(storage, 3, 0), Stored(storage, 5, 0), Stored(storage, 6, 0) });
        }

        [Fact]
        public void SaveWritesOnlyTheSavedLevelsPartsOrAnEmptyListWithAWarning()
        {
            var storage = new GameObject("Path").AddComponent<LevelPathStorage>();
            // The saved level is 0, so only part 4 is written and level 1's part 5 is left out.
            storage.StorePartData(0, Part(4));
            storage.StorePartData(1, Part(5));
            storage.SaveStoredPath();
            Assert.Equal(new[] { 4 }, HApi.Gameplay.GetCustomSave<GameSave>().StoredPath.Select(p => p.ConfigIndex));

            // The level rose in the save (PathLevelController writes it) with nothing stored for it.
            HApi.Gameplay.SetCustomSave(new GameSave { Level = 2, StoredPath = new List<StoredPartData> { Part(9) } });
            var errors = new StringWriter();
            TextWriter console = Console.Error;
            // LogWarning writes to Console.Error, so the warning lands in errors; finally puts the
            // console back even if the save throws.
            Console.SetError(errors);
            try
            {
                storage.SaveStoredPath();
            }
            finally
            {
                Console.SetError(console);
            }
            GameSave save = HApi.Gameplay.GetCustomSave<GameSave>();
            Assert.Equal(2, save.Level);
            // Nothing is stored for level 2, so the old list holding part 9 is replaced by an
            // empty one while the level stays 2.
            Assert.Empty(save.StoredPath);
            // The warning names the level that had no parts.
            Assert.Contains("level: 2", errors.ToString());
        }
    }
}
