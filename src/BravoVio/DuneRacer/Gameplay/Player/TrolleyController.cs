/*
 * Drives one trolley body that is lost when player health falls to its number: after fallDelay
 * seconds it moves to the Destroyed layer. ResetForContinue cancels that pending move, restores
 * the layer the object had at Start and stops the body. The activable hooks move the trolley
 * between the Default and WithinLoop layers, shifting it along z as it enters or leaves.
 * Subclasses can extend AwakeInit and Destroy.
 */
using System.Collections;
using UnityEngine;
using Common = BravoVio.DuneRacer.Gameplay.Common;
using LayersManager = BravoVio.DuneRacer.Utilities.LayersManager;
using Paths = BravoVio.DuneRacer.Paths;
using Activables = BravoVio.DuneRacer.Paths.Activables;

namespace BravoVio.DuneRacer.Gameplay.Player
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class TrolleyController : MonoBehaviour, Common.IContinueAware, Activables.IActivable, Activables.IDeactivable
    {
        [Header("Settings")]
        [SerializeField]
        protected int number = default;
        [SerializeField]
        private float fallDelay = default;

        [Header("Dependencies")]
        [SerializeField]
        protected PlayerHealthController healthController = default;

        #region PROTECTED

        protected Rigidbody2D rigidBody;

        #endregion

        #region UNITY

        private int defaultLayer = 0;
        private WaitForSeconds fallDelayEnumerator;

        private void Awake()
        {
            this.AwakeInit();
        }

        protected virtual void AwakeInit()
        {
            rigidBody = this.GetComponent<Rigidbody2D>();
            // One WaitForSeconds is built here and reused by each SwitchLayer run, so fallDelay is
            // read only once, in Awake.
            fallDelayEnumerator = new WaitForSeconds(fallDelay);
        }

        private void Start()
        {
            this.defaultLayer = this.gameObject.layer;
        }

        #endregion

        #region Common.IContinueAware

        public void ResetForContinue()
        {
            // Cancels a SwitchLayer still waiting out fallDelay, so a trolley lost before the
            // continue is not moved to Destroyed afterwards.
            this.StopAllCoroutines();

            this.gameObject.layer = this.defaultLayer;

            this.rigidBody.velocity = Vector3.zero;
            this.rigidBody.angularVelocity = 0;
        }

        #endregion

        #region UNITY

        private void OnEnable()
        {
            this.healthController.OnPlayerHealthUpdated += this.ProcessPlayerHealthUpdated;
        }

        private void OnDisable()
        {
            if (this.healthController != null)
            {
                this.healthController.OnPlayerHealthUpdated -= this.ProcessPlayerHealthUpdated;
            }
        }

        #endregion

        private void ProcessPlayerHealthUpdated(float health)
        {
            // With number 2, health of 2 or lower triggers Destroy, while health of 2.5 does not.
            if (health - this.number < Mathf.Epsilon)
            {
                Destroy();
            }
        }

        protected virtual void Destroy()
        {
            this.StartCoroutine(this.SwitchLayer());
        }

        private IEnumerator SwitchLayer()
        {
            yield return fallDelayEnumerator;

            this.gameObject.layer = LayersManager.Destroyed;
        }

        #region Activables.IActivable.

        public void Init()
        {
            this.gameObject.layer = LayersManager.Default;
        }

        public void Activate()
        {
            if (this.gameObject.layer == LayersManager.Default)
            {
                this.gameObject.layer = LayersManager.WithinLoop;
                // Vector3.back is (0, 0, -1), so entering the loop lowers z by 2 and Deactivate
                // adds it back; the layer checks keep the shifts paired, so repeated calls do
                // nothing.
                this.transform.position += 2 * Vector3.back;
            }
        }

        public void Deactivate()
        {
            if (this.gameObject.layer == LayersManager.WithinLoop)
            {
                this.gameObject.layer = LayersManager.Default;
                this.transform.position += 2 * Vector3.forward;
            }
        }

        #endregion
    }
}
