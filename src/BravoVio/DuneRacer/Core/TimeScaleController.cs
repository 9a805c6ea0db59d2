/*
 * Derives the game speed from the current level through a range read from GameCustomConfig. The
 * speed is written to Time.timeScale at Start, on each LevelController level change, and on a
 * continue reset. GameplayController reads CurrentTimeScale to restore the right speed after
 * pausing or continuing.
 */
using CalsaLio.API;
using BravoVio.DuneRacer.Configs;
using BravoVio.DuneRacer.Gameplay.Common;
using BravoVio.DuneRacer.Levels;
using BravoVio.DuneRacer.Maths;
using UnityEngine;

namespace BravoVio.DuneRacer.Core
{
    public class TimeScaleController : MonoBehaviour, IContinueAware
    {
        [Header("Dependencies")]
        [SerializeField]
        private LevelController levelController;

        /// <summary>
        /// Assigned only when GameCustomConfig is found. Otherwise Awake just logs an error and
        /// this field keeps its default.
        /// </summary>
        private ExtendedFloatRange timeScale;

        /// <summary>
        /// Recomputed from LevelController.Level on every read, so it follows level changes without
        /// caching.
        /// </summary>
        public float CurrentTimeScale { get { return timeScale.GetValue(levelController.Level); } }

        private void Awake()
        {
            var customConfig = HApi.Utils.GetConfig<GameCustomConfig>();
            if (customConfig != null)
            {
                timeScale = customConfig.TimeScale;
            }
            else
            {
                Debug.LogError("Custom config not found.");
            }
        }

        private void Start()
        {
            Time.timeScale = CurrentTimeScale;
        }

        /// <summary>
        /// On a continue, the current level's scale is reapplied, replacing any paused or other
        /// value.
        /// </summary>
        public void ResetForContinue()
        {
            UpdateTimeScale();
        }

        private void OnEnable()
        {
            levelController.OnLevelUpdated += ProcessLevelUpdated;
        }

        private void OnDisable()
        {
            if (levelController != null)
            {
                levelController.OnLevelUpdated -= ProcessLevelUpdated;
            }
        }

        /// <summary>
        /// The level argument is unused, because CurrentTimeScale reads the level from the
        /// controller itself.
        /// </summary>
        private void ProcessLevelUpdated(int level)
        {
            UpdateTimeScale();
        }

        private void UpdateTimeScale()
        {
            Time.timeScale = CurrentTimeScale;
        }
    }
}
