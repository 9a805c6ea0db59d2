/*
 * Provides a public method that switches off the GameObject this component belongs to.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Customizing
{
    public class Deactivable : MonoBehaviour
    {
        public void Deactivate()
        {
            this.gameObject.SetActive(false);
        }
    }
}
