using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Levels
{
    /// <summary>
    /// Announces that a level is ready to be raced; the countdown, the autopilot and the bots start
    /// from it.
    /// </summary>
    public class LevelPrepareController : MonoBehaviour
    {
        public UnityAction OnLevelPrepared;

        /// <summary>
        /// Called by the level controller on the game start and after each result is hidden.
        /// </summary>
        public void PrepareLevel()
        {
            if (OnLevelPrepared != null)
            {
                OnLevelPrepared.Invoke();
            }
        }
    }
}
