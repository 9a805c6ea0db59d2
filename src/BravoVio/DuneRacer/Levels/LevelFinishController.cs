using System.Collections;
using BravoVio.DuneRacer.Gameplay.Bots;
using BravoVio.DuneRacer.Gameplay.Player;
using BravoVio.DuneRacer.Paths;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Levels
{
    /// <summary>
    /// Finishes the running level once the player passes its length, won only in first place, and
    /// hides the result after a set time.
    /// </summary>
    public class LevelFinishController : MonoBehaviour
    {
        public UnityAction<int, bool> OnLevelFinished;
        public UnityAction OnResultHidden;

        [Header("Settings")]
        [SerializeField] private float resultDuration;

        [Header("Dependencies")]
        [SerializeField] private Transform player;
        [SerializeField] private PathLevelController pathLevelController;
        [SerializeField] private BotsController botsController;
        [SerializeField] private PlayerHealthController playerHealthController;
        [SerializeField] private LevelBeginController levelBeginController;
        [SerializeField] private LevelContinueController levelContinueController;

        /// <summary>
        /// True from the start or a continue until a death or the finish.
        /// </summary>
        private bool levelRunning;
        /// <summary>
        /// True from the finish until the result is hidden, so a continue in between does not finish
        /// the same level twice.
        /// </summary>
        private bool levelFinished;

        private void OnEnable()
        {
            levelBeginController.OnLevelStarted += ProcessLevelStarted;
            levelContinueController.OnLevelContinued += ProcessLevelContinued;
            playerHealthController.OnPlayerDied += ProcessPlayerDied;
        }

        private void OnDisable()
        {
            if (levelBeginController != null)
            {
                levelBeginController.OnLevelStarted -= ProcessLevelStarted;
            }

            if (levelContinueController != null)
            {
                levelContinueController.OnLevelContinued -= ProcessLevelContinued;
            }

            if (playerHealthController != null)
            {
                playerHealthController.OnPlayerDied -= ProcessPlayerDied;
            }
        }

        private void ProcessLevelStarted()
        {
            levelRunning = true;
        }

        private void ProcessLevelContinued()
        {
            levelRunning = !levelFinished;
        }

        private void ProcessPlayerDied()
        {
            levelRunning = false;
        }

        private void Update()
        {
            if (levelRunning && pathLevelController.CanStartNewLevel(player.position.x))
            {
                FinishLevel();
            }
        }

        private void FinishLevel()
        {
            levelRunning = false;
            levelFinished = true;

            // The place is read before the finish is told, since the bots are put away on it.
            var success = botsController.GetCurrentPosition() == 1;

            if (OnLevelFinished != null)
            {
                OnLevelFinished.Invoke(pathLevelController.Level, success);
            }

            StartCoroutine(HideResult());
        }

        private IEnumerator HideResult()
        {
            yield return new WaitForSeconds(resultDuration);

            levelFinished = false;

            if (OnResultHidden != null)
            {
                OnResultHidden.Invoke();
            }
        }
    }
}
