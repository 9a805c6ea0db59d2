/*
 * Stamps Time.realtimeSinceStartup when the level starts, the player dies, the level is continued
 * and the level finishes, using events from the level and health controllers, and turns those
 * stamps into a race duration. Handlers are attached in OnEnable and detached in OnDisable.
 * CalculateLevelDuration reads the stamps as they stand, so it gives a meaningful value only once
 * the finish event has fired. With a death, it adds the time before dying to the time after
 * continuing and leaves out the gap between them.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Player
{
    /// <summary>
    /// Controls the player's time.
    /// </summary>
    public class PlayerTimeController : MonoBehaviour
    {
        [SerializeField]
        private Levels.LevelBeginController levelBeginController = default;
        [SerializeField]
        private Levels.LevelContinueController levelContinueController = default;
        [SerializeField]
        private Levels.LevelFinishController levelFinishController = default;
        [SerializeField]
        private PlayerHealthController playerHealthController = default;

        private float startTime = 0f;
        private float deathTime = 0f;
        private float continueTime = 0f;
        private float finishTime = 0f;

        #region UNITY

        private void OnEnable()
        {
            this.levelBeginController.OnLevelStarted += this.ProcessLevelStarted;
            this.levelContinueController.OnLevelContinued += this.ProcessLevelContinued;
            this.levelFinishController.OnLevelFinished += this.ProcessLevelFinished;
            this.playerHealthController.OnPlayerDied += this.ProcessPlayerDied;
        }

        private void OnDisable()
        {
            // The null checks use Unity's overloaded equality, so controllers already destroyed
            // during scene teardown are skipped instead of throwing.
            if (this.levelBeginController != null)
            {
                this.levelBeginController.OnLevelStarted -= this.ProcessLevelStarted;
            }
            if (this.levelContinueController != null)
            {
                this.levelContinueController.OnLevelContinued -= this.ProcessLevelContinued;
            }
            if (this.levelFinishController != null)
            {
                this.levelFinishController.OnLevelFinished -= this.ProcessLevelFinished;
            }
            if (this.playerHealthController != null)
            {
                this.playerHealthController.OnPlayerDied -= this.ProcessPlayerDied;
            }
        }

        private void ProcessLevelStarted()
        {
            this.startTime = Time.realtimeSinceStartup;
            // Clearing the death stamp marks a fresh run as deathless, which is how
            // CalculateLevelDuration tells the two cases apart.
            this.deathTime = 0f;
        }

        private void ProcessLevelContinued()
        {
            this.continueTime = Time.realtimeSinceStartup;
        }

        private void ProcessLevelFinished(int level, bool success)
        {
            this.finishTime = Time.realtimeSinceStartup;
        }

        private void ProcessPlayerDied()
        {
            this.deathTime = Time.realtimeSinceStartup;
        }

        #endregion

        public float CalculateLevelDuration()
        {
            // Example with a death: start 10, death 40, continue 55 and finish 90 give 35 + 30 =
            // 65 seconds, dropping the 15 seconds spent dead.
            if (this.deathTime < Maths.MathUtils.Epsilon)
            {
                // survived.
                return this.finishTime - this.startTime;
            }
            else
            {
                // died.
                return this.finishTime - this.continueTime + this.deathTime - this.startTime;
            }
        }
    }
}
