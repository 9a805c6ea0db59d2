using BravoVio.DuneRacer.Gameplay.Player;
using BravoVio.DuneRacer.Levels;
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Paths;

using UnityEngine;

namespace BravoVio.DuneRacer.Output
{
    public class MapProgressIndicator : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField] private FloatRange positionRange;

        [Header("Dependencies")]
        [SerializeField] private Transform indicator;
        [SerializeField] private Transform player;
        [SerializeField] private PathLevelController pathLevelController;
        [SerializeField] private LevelBeginController levelBeginController;

        private float levelStart;
        private float levelLength;

        private void OnEnable()
        {
            this.levelBeginController.OnLevelStarted += this.ProcessLevelStarted;
        }

        private void OnDisable()
        {
            if (this.levelBeginController != null) this.levelBeginController.OnLevelStarted -= this.ProcessLevelStarted;
        }

        private void ProcessLevelStarted()
        {
            // Start and length are captured once per level start; before the first start both stay
            // zero.
            this.levelStart = this.pathLevelController.LevelStart;
            this.levelLength = this.pathLevelController.GetLevelLength();
        }

        private void Update()
        {
            float distance = this.player.position.x - this.levelStart;
            Vector3 localPosition = this.indicator.transform.localPosition;
            // The player's progress fraction maps onto the marker's local x. For example, with a
            // start of 100, a length of 400 and the player at 300, the fraction is 0.5, so the
            // marker sits at the middle of positionRange. Before the first start it stays at the
            // start of the range.
            localPosition.x = this.positionRange.Lerp(this.levelLength > 0f ? distance / this.levelLength : 0f);
            this.indicator.transform.localPosition = localPosition;
        }
    }
}
