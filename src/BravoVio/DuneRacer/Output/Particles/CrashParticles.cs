/*
 * Spawns a pooled crash effect at the target plus offset whenever the landing controller reports a
 * crash stronger than minShowValue. Each spawned effect gets the start colour currently held by
 * the template's main module, which SetColor changes.
 */
using BravoVio.DuneRacer.Gameplay.Player;

using UnityEngine;

namespace BravoVio.DuneRacer.Output.Particles
{
    public class CrashParticles : MonoBehaviour
    {
        [SerializeField] private float minShowValue;
        [SerializeField] private Vector3 offset;
        [SerializeField] private GameObject template;
        [SerializeField] private Transform target;
        [SerializeField] private PlayerLandingController playerLandingController;

        /// <summary>
        /// Cached in Awake; SetColor writes through it to the template's particle system.
        /// </summary>
        private ParticleSystem.MainModule mainModule;

        private void Awake()
        {
            ParticleSystem particles = this.template.GetComponent<ParticleSystem>();
            this.mainModule = particles.main;
        }

        private void Start()
        {
        }

        private void OnEnable()
        {
            this.playerLandingController.OnCrashed += this.ProcessPlayerCrashed;
        }

        private void OnDisable()
        {
            if (this.playerLandingController != null) this.playerLandingController.OnCrashed -= this.ProcessPlayerCrashed;
        }

        private void ProcessPlayerCrashed(float crashValue)
        {
            // A crash value equal to the threshold spawns nothing.
            if (crashValue <= this.minShowValue) return;
            GameObject go = CFX_SpawnSystem.GetNextObject(this.template, true);
            go.transform.position = this.target.position + this.offset;
            ParticleSystem particles = go.GetComponent<ParticleSystem>();
            ParticleSystem.MainModule effectConfig = particles.main;
            // Copying the colour on every spawn keeps reused pool objects matching the latest
            // SetColor.
            effectConfig.startColor = this.mainModule.startColor;
        }

        public void SetColor(Color color)
        {
            this.mainModule.startColor = color;
        }
    }
}
