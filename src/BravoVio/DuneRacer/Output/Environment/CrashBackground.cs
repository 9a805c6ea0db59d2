/*
 * Shows a Showable background when a player crash is stronger than minShowValue.
 */
using BravoVio.DuneRacer.Gameplay.Common;
using BravoVio.DuneRacer.Gameplay.Player;
using UnityEngine;

namespace BravoVio.DuneRacer.Output.Environment
{
    [RequireComponent(typeof(Showable))]
    public class CrashBackground : MonoBehaviour
    {
        [SerializeField]
        private float minShowValue;
        [SerializeField]
        private PlayerLandingController playerLandingController;

        private Showable showable;

        private void Awake()
        {
            // RequireComponent ensures a Showable is present on this object.
            showable = GetComponent<Showable>();
        }
        
        private void Start()
        {
            
        }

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
            // The comparison is strict: with minShowValue 0.5, a crash of exactly 0.5 shows
            // nothing, though CameraShaker would still shake.
            if (crashValue > minShowValue)
            {
                showable.Show();
            }
        }
    }
}
