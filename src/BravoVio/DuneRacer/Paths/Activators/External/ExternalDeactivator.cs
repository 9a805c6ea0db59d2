/*
 * Trigger zone that calls Deactivate on whatever IDeactivable component an entering collider's
 * object carries, and reports its own size from its collider's world-space bounds.
 */
using UnityEngine;
using BravoVio.DuneRacer.Paths.Activables;

namespace BravoVio.DuneRacer.Paths.Activators.External
{
    [RequireComponent(typeof(Collider2D))]
    public class ExternalDeactivator : MonoBehaviour
    {
        /// <summary>
        /// These are the width and height of the collider's axis-aligned world bounds, so they
        /// reflect the current scale.
        /// </summary>
        public float Width => theCollider.bounds.max.x - theCollider.bounds.min.x;
        public float Height => theCollider.bounds.max.y - theCollider.bounds.min.y;

        private Collider2D theCollider;

        private void Awake()
        {
            theCollider = GetComponent<CircleCollider2D>();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            var item = other.GetComponent<IDeactivable>();
            // Colliders with no IDeactivable component are ignored.
            item?.Deactivate();
        }
    }
}
