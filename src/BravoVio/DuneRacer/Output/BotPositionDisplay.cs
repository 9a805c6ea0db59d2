/*
 * Shows one bot's race position as text, shown when a level starts and hidden when it finishes.
 * Update asks BotsController for the position of Id every frame and compares it with the cached
 * value. On a change it restarts a coroutine that fires the "Update" animator trigger and writes
 * the new text halfway through updatePositionDuration.
 */
using System.Collections;
using BravoVio.DuneRacer.Gameplay.Bots;
using BravoVio.DuneRacer.Levels;
using UnityEngine;

namespace BravoVio.DuneRacer.Output
{
    public class BotPositionDisplay : MonoBehaviour
    {
        [Header("Dependencies")]
        [SerializeField]
        private Animator animator;
        [SerializeField]
        private TextMesh currentPosition;
        [SerializeField]
        private float updatePositionDuration;
        [Header("Settings")]
        [SerializeField]
        private string format = "#{0}";
        public int Id;
        public LevelBeginController LevelBeginController;
        public LevelFinishController LevelFinishController;
        public BotsController BotsController;
        /// <summary>
        /// Starts at 0, so the first frame that reports any other position runs the change
        /// animation.
        /// </summary>
        private int position;
    
        private void OnEnable()
        {
            LevelBeginController.OnLevelStarted += ProcessLevelStarted;
            LevelFinishController.OnLevelFinished += ProcessLevelFinished;
        }
    
        private void OnDisable()
        {
            // Unity's destroyed objects compare equal to null, so these checks skip unsubscribing
            // from controllers already torn down.
            if (LevelBeginController != null)
            {
                LevelBeginController.OnLevelStarted -= ProcessLevelStarted;
            }
            
            if (LevelFinishController != null)
            {
                LevelFinishController.OnLevelFinished -= ProcessLevelFinished;
            }
        }
    
        private void ProcessLevelStarted()
        {
            Show();
        }

        private void ProcessLevelFinished(int level, bool success)
        {
            Hide();
        }
    
        public void Show()
        {
            animator.SetBool("shown", true);
        }
    
        public void Hide()
        {
            animator.SetBool("shown", false);
        }
    
        private void Update()
        {
            int position = BotsController.GetBotPosition(Id);
            if (this.position != position)
            {
                this.position = position;
                // Cancels a pending text write, so after quick changes such as 3 then 2, only the
                // newest position is written.
                StopAllCoroutines();
                StartCoroutine(AnimatePositionChange(position));
            }
        }
    
        private IEnumerator AnimatePositionChange(int pos)
        {
            animator.SetTrigger("Update");
            yield return new WaitForSeconds(updatePositionDuration / 2.0f);
            currentPosition.text = string.Format(format, pos);
        }
    }
}
