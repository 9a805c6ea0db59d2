using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Bots
{
    /// <summary>
    /// Spins a skin round its z axis while enabled; rotating skins switch it on.
    /// </summary>
    public class SkinRotator : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField]
        private float degreesPerSecond;

        private float angle;

        private void Update()
        {
            // Scaled time, so the spin stops while the game is paused.
            angle = (angle + degreesPerSecond * Time.deltaTime) % 360f;
            transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }

        /// <summary>
        /// Puts the skin back upright, so a reused skin starts level.
        /// </summary>
        public void ResetRotation()
        {
            angle = 0f;
            transform.rotation = Quaternion.identity;
        }
    }
}
