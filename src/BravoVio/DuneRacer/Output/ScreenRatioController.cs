using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Output
{
    /// <summary>
    /// Watches the screen's size and turns a width in world units into the orthographic size that
    /// shows it across the screen.
    /// </summary>
    public class ScreenRatioController : MonoBehaviour
    {
        public UnityAction OnRatioChanged;

        private int width;
        private int height;

        private void Awake()
        {
            this.width = Screen.width;
            this.height = Screen.height;
        }

        private void Update()
        {
            if (this.width != Screen.width || this.height != Screen.height)
            {
                this.width = Screen.width;
                this.height = Screen.height;
                if (this.OnRatioChanged != null) this.OnRatioChanged.Invoke();
            }
        }

        /// <summary>
        /// The orthographic size is half the visible height, so a 16:9 landscape screen shows 16
        /// units across at a size of 4.5.
        /// </summary>
        public float CalculateOrtographicSize(float width)
        {
            return width * Screen.height / (2f * Screen.width);
        }
    }
}
