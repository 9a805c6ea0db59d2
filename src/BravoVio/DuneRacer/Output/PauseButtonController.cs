/*
 * Hides the pause button when a level finishes and shows it again, after showButtonDelay, once the
 * result screen is hidden. The button is found lazily by a scene search, so it may be absent;
 * every use retries the lookup and skips the call when none exists.
 */
using BravoVio.DuneRacer.Levels;

using CalsaLio.GameplayUI;

using UnityEngine;

namespace BravoVio.DuneRacer.Output
{
    public class PauseButtonController : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField] private float showButtonDelay;

        [Header("Dependencies")]
        [SerializeField] private LevelFinishController levelFinishController;

        private PauseButton pauseButton;

        private void Start()
        {
            this.InitButton();
        }

        private void InitButton()
        {
            // Searches only while nothing is cached, so a button found once is reused.
            if (this.pauseButton == null)
            {
                this.pauseButton = FindObjectOfType<PauseButton>();
            }
        }

        private void OnEnable()
        {
            this.levelFinishController.OnLevelFinished += this.ProcessLevelFinished;
            this.levelFinishController.OnResultHidden += this.ProcessResultHidden;
        }

        private void OnDisable()
        {
            if (this.levelFinishController != null)
            {
                this.levelFinishController.OnLevelFinished -= this.ProcessLevelFinished;
                this.levelFinishController.OnResultHidden -= this.ProcessResultHidden;
            }
        }

        private void ProcessLevelFinished(int level, bool success)
        {
            this.InitButton();
            // The null guard leaves scenes without a PauseButton unaffected.
            if (this.pauseButton != null) this.pauseButton.Hide(true);
        }

        private void ProcessResultHidden()
        {
            this.InitButton();
            if (this.pauseButton != null) this.pauseButton.Show(this.showButtonDelay);
        }
    }
}
