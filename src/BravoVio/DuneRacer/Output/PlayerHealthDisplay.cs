/*
 * Mirrors player health on a progress bar as the fraction health / MaxHealth; for example, 30 of
 * 120 gives 0.25.
 */
using BravoVio.DuneRacer.Gameplay.Player;

using UnityEngine;

namespace BravoVio.DuneRacer.Output
{
    public class PlayerHealthDisplay : MonoBehaviour
    {
        [Header("Dependencies")]
        [SerializeField] private ProgressBar progressBar;
        [SerializeField] private PlayerHealthController playerHealthController;

        private void OnEnable()
        {
            this.playerHealthController.OnPlayerHealthUpdated += this.ProcessPlayerHealthUpdated;
        }

        private void OnDisable()
        {
            if (this.playerHealthController != null) this.playerHealthController.OnPlayerHealthUpdated -= this.ProcessPlayerHealthUpdated;
        }

        private void ProcessPlayerHealthUpdated(float health)
        {
            // Updates that arrive while the bar is inactive are dropped, so it keeps its old value
            // until the next change after it becomes active.
            if (this.progressBar.isActiveAndEnabled)
                this.progressBar.SetProgress(health / this.playerHealthController.MaxHealth);
        }
    }
}
