/*
 * Kills the player through the health controller when a trigger contact involves an object tagged
 * as lava. The private Destroy only forwards to Kill and removes no object.
 */
using BravoVio.DuneRacer.Utilities;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Player
{
    public class DeathController : MonoBehaviour
    {
        [Header("Dependencies")]
        [SerializeField] private PlayerHealthController healthController;
    
        private void Start()
        {
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.CompareTag(TagsManager.Lava))
            {
                Destroy();
            }
        }

        private void Destroy()
        {
            healthController.Kill();
        }
    }  
}
