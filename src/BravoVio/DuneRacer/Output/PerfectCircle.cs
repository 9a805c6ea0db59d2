/*
 * On each perfect landing, moves this object to the target's position and calls Show on its
 * Showable.
 */
using BravoVio.DuneRacer.Gameplay.Common;
using BravoVio.DuneRacer.Gameplay.Player;

using UnityEngine;

namespace BravoVio.DuneRacer.Output
{
    /// <summary>
    /// Guarantees the Showable that Awake fetches, so the handler never meets a missing component.
    /// </summary>
    [RequireComponent(typeof(Showable))]
    public class PerfectCircle : MonoBehaviour
    {
        [SerializeField] private PlayerLandingController playerLandingController;
        [SerializeField] private Transform target;

        private Showable showable;

        private void Awake()
        {
            this.showable = this.GetComponent<Showable>();
        }

        private void Start()
        {
        }

        private void OnEnable()
        {
            this.playerLandingController.OnPerfectLanded += this.ProcessPlayerPerfectLanded;
        }

        private void OnDisable()
        {
            if (this.playerLandingController != null) this.playerLandingController.OnPerfectLanded -= this.ProcessPlayerPerfectLanded;
        }

        private void ProcessPlayerPerfectLanded()
        {
            // The position is set before Show, so the circle appears at the landing spot.
            this.transform.position = this.target.transform.position;
            this.showable.Show();
        }
    }
}
