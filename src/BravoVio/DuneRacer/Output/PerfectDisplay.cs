/*
 * Fires the animator's "Show" trigger after each perfect landing, first waiting delay seconds when
 * delay is above Mathf.Epsilon.
 */
using System.Collections;

using BravoVio.DuneRacer.Gameplay.Player;

using UnityEngine;

namespace BravoVio.DuneRacer.Output
{
    [RequireComponent(typeof(Animator))]
    public class PerfectDisplay : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField] private float delay;

        [Header("Dependencies")]
        [SerializeField] private PlayerLandingController playerLandingController;

        private Animator animator;
        /// <summary>
        /// Built once in Awake from delay and reused by every coroutine, so changing delay later
        /// does not change the wait length.
        /// </summary>
        private WaitForSeconds showDelayEnumerator;

        private void Awake()
        {
            this.animator = this.GetComponent<Animator>();
            this.showDelayEnumerator = new WaitForSeconds(this.delay);
        }

        private void Start()
        {
        }

        private void OnEnable()
        {
            this.playerLandingController.OnPerfectLanded += this.ProcessPerfectLanded;
        }

        private void OnDisable()
        {
            if (this.playerLandingController != null) this.playerLandingController.OnPerfectLanded -= this.ProcessPerfectLanded;
        }

        private void ProcessPerfectLanded()
        {
            // Each landing starts its own coroutine, so quick repeats can queue several triggers.
            this.StartCoroutine(this.ShowDelayed());
        }

        private IEnumerator ShowDelayed()
        {
            // A delay at or below Epsilon skips the yield, and the trigger fires in the same
            // frame.
            if (this.delay > Mathf.Epsilon)
                yield return this.showDelayEnumerator;
            this.animator.SetTrigger("Show");
        }
    }
}
