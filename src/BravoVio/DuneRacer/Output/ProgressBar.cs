/*
 * Shows a progress value as the fill of an inspector-assigned UI image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BravoVio.DuneRacer.Output
{
    /// <summary>
    /// Fills an image from 0 to 1.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        [Header("Dependencies")]
        [SerializeField] private Image fill;

        public void SetProgress(float progress)
        {
            // Clamping makes 1.4 show full and -0.1 show empty.
            this.fill.fillAmount = Mathf.Clamp01(progress);
        }
    }
}
