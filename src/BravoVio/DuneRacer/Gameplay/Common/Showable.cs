using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Common
{
    /// <summary>
    /// Plays the "Show" animation of its object on request.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class Showable : MonoBehaviour
    {
        private Animator animator;

        private void Awake()
        {
            this.animator = this.GetComponent<Animator>();
        }

        public void Show()
        {
            this.animator.SetTrigger("Show");
        }
    }
}
