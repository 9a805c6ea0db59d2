using UnityEngine;
using BravoVio.DuneRacer.Paths.Activables;

namespace BravoVio.DuneRacer.Paths.Activators.External
{
    /// <summary>
    /// Trigger placed inside a loop that switches on any path piece that can be activated when it
    /// touches it.
    /// </summary>
    [RequireComponent(typeof(Collider2D))]
    public class ExternalActivator : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            // Colliders without an IActivable component are ignored.
            var item = other.GetComponent<IActivable>();
            item?.Activate();
        }
    }
}
