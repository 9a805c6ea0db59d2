/*
 * Gives bots a speed from speedRange and a skin drawn at random without replacement from the skin
 * category. The player's active skin is left out of the draw. When the pool empties, Init refills
 * it, so a skin repeats only after all the other eligible skins have been used.
 */
using BravoVio.DuneRacer.Configs.Store.Categories;
using BravoVio.DuneRacer.Maths;
using CalsaLio.API;
using System.Collections.Generic;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Bots
{
    public class BotInitializer : MonoBehaviour
    {
        [Header("Bot Settings")]
        [SerializeField]
        private FloatRange speedRange;
        [SerializeField]
        private SkinCategoryConfig skinCategoryConfig;

        private List<int> availableSkins;

        private void Awake()
        {
            // The capacity is the category size, which the pool never exceeds.
            availableSkins = new List<int>(skinCategoryConfig.NumOfItems);
        }

        public void Init()
        {
            availableSkins.Clear();

            var currentSkinId = HApi.Economy.GetActiveCustomizationItemID(skinCategoryConfig.Name);
            for (int i = 0; i < skinCategoryConfig.NumOfItems; ++i)
            {
                var skin = skinCategoryConfig.GetItem(i);
                // Skips the skin the player currently has active, so bots do not share it.
                if (currentSkinId != skin.Id)
                {
                    availableSkins.Add(i);
                }
            }
        }

        public void InitWithIndexedSpeed(BotController bot, int index, int size)
        {
            // Speeds are spread evenly from Min upward. For example, with Min 5, Width 4 and size
            // 4, index 0 gives 5 and index 3 gives 8. The top of the range is reached only when
            // index equals size.
            var speed = speedRange.Min + speedRange.Width * index / size;
            var skinConfig = skinCategoryConfig.GetItem(PullNextIndex());

            bot.Init(speed, skinConfig);
        }

        public void InitWithRandomSpeed(BotController bot)
        {
            var speed = speedRange.GetRandom();
            var skinConfig = skinCategoryConfig.GetItem(PullNextIndex());

            bot.Init(speed, skinConfig);
        }

        private int PullNextIndex()
        {
            if (availableSkins.Count <= 0)
            {
                Init();
            }

            // Random.Range with integer arguments excludes the maximum, so every position in the
            // pool can be picked.
            var randIndex = Random.Range(0, availableSkins.Count);
            var value = availableSkins[randIndex];

            // The index is removed so that each one is handed out once per refill.
            availableSkins.RemoveAt(randIndex);

            return value;
        }
    }
}
