/*
 * Shows a Showable background each time the player makes a perfect landing.
 */
using BravoVio.DuneRacer.Gameplay.Common;
using BravoVio.DuneRacer.Gameplay.Player;
using UnityEngine;

namespace BravoVio.DuneRacer.Output.Environment
{
    [RequireComponent(typeof(Showable))]
    public class PerfectBackground : MonoBehaviour
    {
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
            // Landings are only heard while this component is enabled.
            playerLandingController.OnPerfectLanded += ProcessPlayerPerfectLanded;
        }

        private void OnDisable()
        {
            if (playerLandingController != null)
            {
                playerLandingController.OnPerfectLanded -= ProcessPlayerPerfectLanded;
            }
        }

        private void ProcessPlayerPerfectLanded()
        {
            showable.Show();
        }
    }
}
