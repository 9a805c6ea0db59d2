using BravoVio.DuneRacer.Paths.Activators;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Levels
{
    /// <summary>
    /// Starts the prepared level when the player reaches the level start activator at the end of the
    /// start line.
    /// </summary>
    public class LevelBeginController : MonoBehaviour
    {
        public UnityAction OnLevelStarted;

        [Header("Dependencies")]
        [SerializeField] private Activator levelStartActivator;
        [SerializeField] private LevelPrepareController levelPrepareController;

        /// <summary>
        /// Set by each prepared level and cleared by its start, so a level starts only once.
        /// </summary>
        private bool levelPrepared;

        private void OnEnable()
        {
            levelStartActivator.OnActivated += ProcessActivated;
            levelPrepareController.OnLevelPrepared += ProcessLevelPrepared;
        }

        private void OnDisable()
        {
            if (levelStartActivator != null)
            {
                levelStartActivator.OnActivated -= ProcessActivated;
            }

            if (levelPrepareController != null)
            {
                levelPrepareController.OnLevelPrepared -= ProcessLevelPrepared;
            }
        }

        private void ProcessLevelPrepared()
        {
            levelPrepared = true;
        }

        private void ProcessActivated()
        {
            if (levelPrepared)
            {
                levelPrepared = false;

                if (OnLevelStarted != null)
                {
                    OnLevelStarted.Invoke();
                }
            }
        }
    }
}
