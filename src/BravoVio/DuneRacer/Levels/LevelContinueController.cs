using BravoVio.DuneRacer.Gameplay.Common;
using BravoVio.DuneRacer.Gameplay.Player;
using BravoVio.DuneRacer.Inputs;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Levels
{
    /// <summary>
    /// After a continue that follows a death, resumes the level with the next input; the reset
    /// that prepares the game is no continue, and a level prepared after it starts on its own.
    /// </summary>
    public class LevelContinueController : MonoBehaviour, IContinueAware
    {
        public UnityAction OnLevelContinued;

        [Header("Dependencies")]
        [SerializeField] private InputController inputController;
        [SerializeField] private PlayerHealthController playerHealthController;
        [SerializeField] private LevelPrepareController levelPrepareController;

        private bool playerDied;
        /// <summary>
        /// Set by a continue and cleared by the input that resumes the level.
        /// </summary>
        private bool waitingForInput;

        private void OnEnable()
        {
            inputController.OnInputStarted += ProcessInputStarted;
            playerHealthController.OnPlayerDied += ProcessPlayerDied;
            levelPrepareController.OnLevelPrepared += ProcessLevelPrepared;
        }

        private void OnDisable()
        {
            if (inputController != null)
            {
                inputController.OnInputStarted -= ProcessInputStarted;
            }

            if (playerHealthController != null)
            {
                playerHealthController.OnPlayerDied -= ProcessPlayerDied;
            }

            if (levelPrepareController != null)
            {
                levelPrepareController.OnLevelPrepared -= ProcessLevelPrepared;
            }
        }

        private void ProcessLevelPrepared()
        {
            waitingForInput = false;
        }

        private void ProcessPlayerDied()
        {
            playerDied = true;
        }

        public void ResetForContinue()
        {
            waitingForInput = playerDied;
            playerDied = false;
        }

        private void ProcessInputStarted()
        {
            if (waitingForInput)
            {
                waitingForInput = false;

                if (OnLevelContinued != null)
                {
                    OnLevelContinued.Invoke();
                }
            }
        }
    }
}
