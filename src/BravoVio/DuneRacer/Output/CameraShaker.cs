/*
 * Forwards player crash events to an ItemShaker, using the crash value as the shake strength when
 * it reaches minShakeValue.
 */
using BravoVio.DuneRacer.Gameplay.Player;
using UnityEngine;

namespace BravoVio.DuneRacer.Output
{
    public class CameraShaker : MonoBehaviour
    {
        [SerializeField]
        private float minShakeValue;
        [SerializeField]
        private PlayerLandingController playerLandingController;
        [SerializeField]
        private ItemShaker itemShaker;

        private void OnEnable()
        {
            playerLandingController.OnCrashed += ProcessPlayerCrashed;
        }

        private void OnDisable()
        {
            if (playerLandingController != null)
            {
                playerLandingController.OnCrashed -= ProcessPlayerCrashed;
            }
        }
        
        private void ProcessPlayerCrashed(float crashValue)
        {
            // The threshold is inclusive: with minShakeValue 0.5, a crash of exactly 0.5 still
            // shakes.
            if (crashValue >= minShakeValue)
            {
                itemShaker.Shake(crashValue);
            }
        }
    }
}
