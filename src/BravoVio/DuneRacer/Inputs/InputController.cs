using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Inputs
{
    /// <summary>
    /// Reports the press and release of the screen input; the held state is read statically.
    /// </summary>
    public class InputController : MonoBehaviour
    {
        public UnityAction OnInputStarted;
        public UnityAction OnInputFinished;

        /// <summary>
        /// True every frame while the input is held, not only on the press.
        /// </summary>
        public static bool IsInputOn()
        {
            return Input.GetMouseButton(0);
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0) && OnInputStarted != null)
            {
                OnInputStarted.Invoke();
            }

            if (Input.GetMouseButtonUp(0) && OnInputFinished != null)
            {
                OnInputFinished.Invoke();
            }
        }
    }
}
