/*
 * Freezes and restores Unity's global Time.timeScale, remembering the scale that was in effect
 * when pausing. Pause and Unpause do nothing when already in the target state, while ForceUnpause
 * applies a given scale whatever the state.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Core
{
    public class PauseController : MonoBehaviour
    {
        private bool paused;
        private float prevTimeScale;

        public void Pause()
        {
            if (!paused)
            {
                paused = true;

                // For example, a scale of 1.3 at pause is restored as 1.3 by Unpause. A second
                // Pause returns early, so prevTimeScale is not overwritten with 0.
                prevTimeScale = Time.timeScale;
                Time.timeScale = 0f;
            }
        }

        public void Unpause()
        {
            if (paused)
            {
                paused = false;

                Time.timeScale = prevTimeScale;
            }
        }

        public void ForceUnpause(float timeScale)
        {
            // Ignores prevTimeScale and clears the paused flag even if Pause was never called.
            paused = false;
            
            Time.timeScale = timeScale;
        }
    }
}
