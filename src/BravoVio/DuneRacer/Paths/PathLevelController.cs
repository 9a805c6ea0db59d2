/*
 * Tracks the current level number and the x where the current level started, and tells whether an
 * x lies past the level's length. The level is read lazily from the GameSave through HApi on first
 * use. StartNextLevel records a new start x and, when asked to raise the level, writes the new
 * level and an empty stored path back to the save.
 */
using System.Collections.Generic;
using CalsaLio.API;
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Saves;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Paths/Path Level Controller", fileName = "Path Level Controller")]
    public class PathLevelController : ScriptableObject
    {
        [SerializeField]
        private ExtendedFloatRange levelLengths;

        /// <summary>
        /// Null until first read from the save; both the getter and the setter of Level load it
        /// first.
        /// </summary>
        private int? level;
        private float levelStart;
        

        public int Level
        {
            get
            {
                TryInitializeLevel();
                return level.Value;
            }

            private set
            {
                TryInitializeLevel();
                level = value;
            }
        }

        private void TryInitializeLevel()
        {
            if (!level.HasValue)
            {
                GameSave gameSave = HApi.Gameplay.GetCustomSave<GameSave>();
                level = gameSave.Level;
            }
        }

        public float LevelStart => levelStart;


        public float GetLevelLength()
        {
            return levelLengths.GetValue(Level);
        }

        public bool CanStartNewLevel(float x)
        {
            // With the level started at x 20 and a length of 500, x 520 is the first value that
            // returns true.
            return x - levelStart >= GetLevelLength();
        }

        public void StartNextLevel(float x, bool increaseLevel)
        {
            levelStart = x;
            if (increaseLevel)
            {
                Level++;
                // Nothing of the new level is stored yet, so the save starts its path empty.
                GameSave gameSave = HApi.Gameplay.GetCustomSave<GameSave>();
                gameSave.Level = Level;
                gameSave.StoredPath = new List<StoredPartData>();
                HApi.Gameplay.SetCustomSave(gameSave);
            }
        }

        public float GetLevelProgress(float x)
        {
            // Not clamped: with start 20 and length 500, x 270 gives 0.5 and x 770 gives 1.5.
            return (x - levelStart) / GetLevelLength();
        }
    }
}
