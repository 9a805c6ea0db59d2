using BravoVio.DuneRacer.Core;
using BravoVio.DuneRacer.Paths;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Levels
{
    /// <summary>
    /// Runs the level cycle: prepares the first level when the game starts, and after each result
    /// moves the path on to the next level and prepares it.
    /// </summary>
    public class LevelController : MonoBehaviour
    {
        public UnityAction<int> OnLevelUpdated;

        [Header("Dependencies")]
        [SerializeField] private GameplayController gameplayController;
        [SerializeField] private PathController pathController;
        [SerializeField] private PathLevelController pathLevelController;
        [SerializeField] private LevelPrepareController levelPrepareController;
        [SerializeField] private LevelFinishController levelFinishController;

        /// <summary>
        /// Kept from the finish until the result is hidden, since only a won level raises the level.
        /// </summary>
        private bool lastSuccess;

        /// <summary>
        /// Zero-based, read from the path's level, which the save holds between runs.
        /// </summary>
        public int Level => pathLevelController.Level;

        private void OnEnable()
        {
            gameplayController.OnGameStarted += ProcessGameStarted;
            levelFinishController.OnLevelFinished += ProcessLevelFinished;
            levelFinishController.OnResultHidden += ProcessResultHidden;
        }

        private void OnDisable()
        {
            if (gameplayController != null)
            {
                gameplayController.OnGameStarted -= ProcessGameStarted;
            }

            if (levelFinishController != null)
            {
                levelFinishController.OnLevelFinished -= ProcessLevelFinished;
                levelFinishController.OnResultHidden -= ProcessResultHidden;
            }
        }

        private void ProcessGameStarted()
        {
            // The path already holds the first level's start line, so the level is only prepared.
            levelPrepareController.PrepareLevel();
        }

        private void ProcessLevelFinished(int level, bool success)
        {
            lastSuccess = success;
        }

        private void ProcessResultHidden()
        {
            var previousLevel = Level;
            pathController.StartNextLevel(lastSuccess);

            // A lost level is raced again, so listeners hear only of a level that rose.
            if (Level > previousLevel && OnLevelUpdated != null)
            {
                OnLevelUpdated.Invoke(Level);
            }

            levelPrepareController.PrepareLevel();
        }
    }
}
