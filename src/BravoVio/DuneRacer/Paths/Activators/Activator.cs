using BravoVio.DuneRacer.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Paths.Activators
{
    /// <summary>
    /// Trigger on the track that tells its listeners when the player drives into it.
    /// </summary>
    [RequireComponent(typeof(Collider2D))]
    public class Activator : MonoBehaviour
    {
        public UnityAction OnActivated;

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Bots and coins pass through unnoticed; only an object tagged Player counts.
            if (other.CompareTag(TagsManager.Player))
            {
                if (OnActivated != null)
                {
                    OnActivated.Invoke();
                }
            }
        }
    }
}
