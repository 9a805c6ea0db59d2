/*
 * When a level finishes, writes finishText and fires the "Show" animator trigger.
 */
using BravoVio.DuneRacer.Levels;
using UnityEngine;
using UnityEngine.UI;

namespace BravoVio.DuneRacer.Output
{
    public class FinishLevelDisplay : MonoBehaviour
    {
        [SerializeField]
        private string finishText = "GREAT!";
        [SerializeField]
        private Text text;
        [SerializeField]
        private Animator animator;
        [SerializeField]
        private LevelFinishController levelFinishController;

        private void OnEnable()
        {
            levelFinishController.OnLevelFinished += ProcessLevelFinished;
        }

        private void OnDisable()
        {
            if (levelFinishController != null)
            {
                levelFinishController.OnLevelFinished -= ProcessLevelFinished;
            }
        }

        /// <summary>
        /// The level and success arguments are ignored, so a failed finish shows the same text as a
        /// success.
        /// </summary>
        private void ProcessLevelFinished(int level, bool success)
        {
            text.text = finishText;
            animator.SetTrigger("Show");
        }
    }
}
