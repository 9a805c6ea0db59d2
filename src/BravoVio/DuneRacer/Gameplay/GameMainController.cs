/*
 * Ends the game when the health controller reports the player's death, and exposes coroutines that
 * a caller yields on to prepare a game or reset it for a continue. Both coroutines hand the work
 * to the continue controller. The death subscription lasts only while this component is enabled.
 */
using System.Collections;
using BravoVio.DuneRacer.Core;
using BravoVio.DuneRacer.Gameplay.Player;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay
{
    public class GameMainController : MonoBehaviour
    {
        [Header("Dependencies")]
        [SerializeField] private ContinueController continueController;
        [SerializeField] private GameplayController gameplayController;
        [SerializeField] private PlayerHealthController playerHealthController;

        private void OnEnable()
        {
            playerHealthController.OnPlayerDied += ProcessPlayerDied;
        }

        private void OnDisable()
        {
            // Unity's overloaded null check skips unsubscribing when the health controller has
            // already been destroyed, as can happen during scene teardown.
            if (playerHealthController != null)
            {
                playerHealthController.OnPlayerDied -= ProcessPlayerDied;
            }
        }

        private void ProcessPlayerDied()
        {
            gameplayController.EndGame();
        }

        public IEnumerator PrepareGame()
        {
            yield return continueController.Prepare();
        }

        public IEnumerator ContinueGame()
        {
            yield return continueController.ResetForContinue();
        }
    }
}
