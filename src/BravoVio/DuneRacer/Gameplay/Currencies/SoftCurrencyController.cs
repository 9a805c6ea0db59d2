/*
 * Collectible pickup: when a player-tagged trigger collider enters, it invokes OnCollected with
 * itself, then hides through the Animator's "shown" flag and disables itself until Show is called.
 */
using BravoVio.DuneRacer.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Gameplay.Currencies {
    [RequireComponent(typeof(Animator))]
    public class SoftCurrencyController : MonoBehaviour {

        #region Fields

        public UnityAction<SoftCurrencyController> OnCollected;

        Animator animator;

        #endregion

        private void Awake() {
            animator = GetComponent<Animator>();
        }

        private void Start() {

        }

        #region Trigger event

        private void OnTriggerEnter2D(Collider2D other) {
            // The enabled check makes a hidden pickup ignore any further contact, so OnCollected
            // fires only once per Show.
            if (enabled && other.CompareTag(TagsManager.Player) && other.isTrigger) {
                OnCollected?.Invoke(this);
                Hide();
            }

        }

        #endregion

        public void Hide() {
            animator.SetBool("shown", false);
            enabled = false;
        }

        public void Show() {
            animator.SetBool("shown", true);
            enabled = true;
        }

    }
}
