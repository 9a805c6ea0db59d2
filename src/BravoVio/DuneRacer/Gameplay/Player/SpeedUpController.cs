/*
 * Shows a particle trail only while input is held, switching its emission on at each input-start
 * event and off at each input-finish event.
 */
using UnityEngine;
using Inputs = BravoVio.DuneRacer.Inputs;

namespace BravoVio.DuneRacer.Gameplay.Player
{
    public class SpeedUpController : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem trailParticles = default;
        [SerializeField]
        private Inputs.InputController inputController = default;

        /// <summary>
        /// Cached in Awake; the module writes through to trailParticles, so the handlers toggle the
        /// real emission.
        /// </summary>
        private ParticleSystem.EmissionModule trailEmission = default;

        #region UNITY

        private void Awake()
        {
            this.trailEmission = this.trailParticles.emission;
        }

        private void Start()
        {
            // Start runs after Awake and the first OnEnable, so the trail begins hidden until the
            // first input-start event.
            this.trailEmission.enabled = false;
        }

        private void OnEnable()
        {
            this.inputController.OnInputStarted += this.ProcessInputStarted;
            this.inputController.OnInputFinished += this.ProcessInputFinished;
        }

        private void OnDisable()
        {
            // Unity's overloaded null check skips detaching when the input controller is already
            // destroyed.
            if (this.inputController != null)
            {
                this.inputController.OnInputStarted -= this.ProcessInputStarted;
                this.inputController.OnInputFinished -= this.ProcessInputFinished;
            }
        }

        #endregion

        private void ProcessInputStarted()
        {
            this.trailEmission.enabled = true;
        }

        private void ProcessInputFinished()
        {
            this.trailEmission.enabled = false;
        }
    }
}
