/*
 * Raises an optional callback with the other object's position on each collision with an object
 * tagged as the player. It needs a non-trigger collider, since it listens for collision rather
 * than trigger messages.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Gameplay.Level
{
    [RequireComponent(typeof(Collider2D))]
    public class Lava : MonoBehaviour
    {
        public UnityAction<Vector3> OnTrolleyCrashed;

        private void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.CompareTag(Utilities.TagsManager.Player))
            {
                if (OnTrolleyCrashed != null)
                {
                    OnTrolleyCrashed.Invoke(other.transform.position);
                }
            }
        }
    }
}
