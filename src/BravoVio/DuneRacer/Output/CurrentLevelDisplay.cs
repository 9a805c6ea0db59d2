/*
 * Shows the 1-based current level as text and animates changes to it. It also drives the animator
 * bools "shown" and "lower" from game events. Start and continue set "lower", finish clears it,
 * and player death clears "shown". ResetForContinue shows the display again, not lowered.
 */
using System.Collections;
using BravoVio.DuneRacer.Gameplay.Common;
using BravoVio.DuneRacer.Gameplay.Player;
using BravoVio.DuneRacer.Levels;
using UnityEngine;
using UnityEngine.UI;

namespace BravoVio.DuneRacer.Output
{
    [RequireComponent(typeof(Animator))]
    public class CurrentLevelDisplay : MonoBehaviour, IContinueAware
    {
        [Header("Settings")]
        [SerializeField]
        private float interval;
        [SerializeField]
        private float updateLevelDuration;
        /// <summary>
        /// {0} receives Level + 1.
        /// </summary>
        [SerializeField]
        private string format = "LEVEL {0}";
        [Header("Dependencies")]
        [SerializeField]
        private Text currentLevel;
        [SerializeField]
        private LevelController levelController;
        [SerializeField]
        private PlayerHealthController playerHealthController;
        [SerializeField]
        private LevelBeginController levelBeginController;
        [SerializeField]
        private LevelContinueController levelContinueController;
        [SerializeField]
        private LevelFinishController levelFinishController;

        private Animator animator;
        /// <summary>
        /// Built once in Awake from half of updateLevelDuration, so later changes to that field
        /// have no effect.
        /// </summary>
        private WaitForSeconds updateLevelEnumerator;

        private void Awake()
        {
            animator = GetComponent<Animator>();
            updateLevelEnumerator = new WaitForSeconds(updateLevelDuration / 2.0f);
        }

        private void Start()
        {
            // Level is zero-based here: Level 0 shows "LEVEL 1".
            currentLevel.text = string.Format(format, levelController.Level + 1);
        }
        
        private void OnEnable()
        {
            levelController.OnLevelUpdated += ProcessLevelUpdated;
            playerHealthController.OnPlayerDied += ProcessPlayerDied;
            levelBeginController.OnLevelStarted += ProcessLevelStarted;
            levelContinueController.OnLevelContinued += ProcessLevelContinued;
            levelFinishController.OnLevelFinished += ProcessLevelFinished;
        }

        private void OnDisable()
        {
            // Destroyed Unity objects compare equal to null, so unsubscribing is skipped for
            // controllers already torn down.
            if (levelController != null)
            {
                levelController.OnLevelUpdated -= ProcessLevelUpdated;
            }
            
            if (playerHealthController != null)
            {
                playerHealthController.OnPlayerDied -= ProcessPlayerDied;
            }

            if (levelBeginController != null)
            {
                levelBeginController.OnLevelStarted -= ProcessLevelStarted;
            }
            
            if (levelContinueController != null)
            {
                levelContinueController.OnLevelContinued -= ProcessLevelContinued;
            }
            
            if (levelFinishController != null)
            {
                levelFinishController.OnLevelFinished -= ProcessLevelFinished;
            }
        }

        private void ProcessLevelUpdated(int level)
        {
            // Cancels a pending text write from an earlier update, so only the newest level is
            // written.
            StopAllCoroutines();
            StartCoroutine(AnimateLevelChange(level));
        }
        
        private IEnumerator AnimateLevelChange(int level)
        {
            animator.SetTrigger("Update");
            // The text changes halfway through the animation, after half of updateLevelDuration.
            yield return updateLevelEnumerator;
            currentLevel.text = string.Format(format, level + 1);
        }
        
        private void ProcessPlayerDied()
        {
            // Only ResetForContinue sets "shown" back to true.
            animator.SetBool("shown", false);
        }

        private void ProcessLevelStarted()
        {
            animator.SetBool("lower", true);
        }

        private void ProcessLevelContinued()
        {
            // A continued level lowers the display just as a fresh start does.
            animator.SetBool("lower", true);
        }

        private void ProcessLevelFinished(int level, bool success)
        {
            animator.SetBool("lower", false);
        }

        /// <summary>
        /// Reverses both death and start: "shown" becomes true and "lower" false. The level text is
        /// not changed.
        /// </summary>
        public void ResetForContinue()
        {
            animator.SetBool("shown", true);
            animator.SetBool("lower", false);
        }
    }
}
