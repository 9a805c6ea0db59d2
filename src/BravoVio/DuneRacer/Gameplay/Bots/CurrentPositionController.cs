using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Gameplay.Bots
{
    /// <summary>
    /// Reports the player's race place whenever it changes.
    /// </summary>
    public class CurrentPositionController : MonoBehaviour
    {
        /// <summary>
        /// The player's place, then the number of racers.
        /// </summary>
        public UnityAction<int, int> OnPositionUpdated;

        [Header("Dependencies")]
        [SerializeField]
        private BotsController botsController;

        private int position;

        private void Update()
        {
            // Places count only while rivals race; otherwise putting the bots away at the finish
            // would seem to move the player up to first.
            if (botsController.LastPosition > 1)
            {
                var currentPosition = botsController.GetCurrentPosition();
                if (currentPosition != position)
                {
                    position = currentPosition;

                    if (OnPositionUpdated != null)
                    {
                        OnPositionUpdated.Invoke(position, botsController.LastPosition);
                    }
                }
            }
        }
    }
}
