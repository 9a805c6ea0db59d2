/*
 * Sorts each landing reported by the ground controller. A landing after a long enough flight at a
 * small enough angle fires the perfect-landing event. Any other landing takes damage from config
 * curves of angle and velocity, passes it to the health controller, then fires the simple-landing
 * event. Jump time is cleared on continue, so a landing with no jump since start or the last
 * continue is never perfect.
 */
using BravoVio.DuneRacer.Configs;
using BravoVio.DuneRacer.Gameplay.Bots;
using BravoVio.DuneRacer.Gameplay.Common;
using CalsaLio.API;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Gameplay.Player
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class PlayerLandingController : MonoBehaviour, IContinueAware
    {
        public UnityAction OnSimpleLanded;
        public UnityAction OnPerfectLanded;
        public UnityAction<float> OnCrashed;

        [Header("Perfect Landing Settings")]
        [SerializeField] private float maxPerfectLandingAngle;

        [SerializeField] private float minPerfectFlightDuration;

        [Header("Dependencies")]
        [SerializeField] private GroundController groundController;
        [SerializeField] private PlayerHealthController playerHealthController;

        private GameCustomConfig config;

        private float jumpTime = -1f;

        private void Awake()
        {
            // Loaded here so it is ready before the first landing, since GetDamage reads it.
            config = HApi.Utils.GetConfig<GameCustomConfig>();
        }

        private void OnEnable()
        {
            groundController.OnJumped += ProcessJumped;
            groundController.OnLanded += ProcessLanded;
        }

        private void OnDisable()
        {
            if (groundController != null)
            {
                groundController.OnJumped -= ProcessJumped;
                groundController.OnLanded -= ProcessLanded;
            }
        }

        private void ProcessJumped()
        {
            // realtimeSinceStartup ignores the time scale, so flight time is counted in wall-clock
            // seconds even when the game is slowed or paused.
            jumpTime = Time.realtimeSinceStartup;
        }

        private void ProcessLanded(float angle, float velocity)
        {
            if (IsPerfectLanding(angle))
            {
                if (OnPerfectLanded != null)
                {
                    OnPerfectLanded.Invoke();
                }
            }
            else
            {
                var damage = GetDamage(angle, velocity);
                
                if (damage > Mathf.Epsilon)
                {
                    playerHealthController.Damage(damage);

                    if (OnCrashed != null)
                    {
                        OnCrashed.Invoke(damage);
                    }
                }
                
                // Fires for every non-perfect landing, with or without damage, after health has
                // been updated.
                if (OnSimpleLanded != null)
                {
                    OnSimpleLanded.Invoke();
                }
            }
        }

        private bool IsPerfectLanding(float angle)
        {
            if (jumpTime < 0) return false;

            // Example: a minimum flight of 0.5 and a max angle of 15; a 0.8 s flight landing at
            // angle 10 is perfect, at 20 it is not.
            return Time.realtimeSinceStartup - jumpTime > minPerfectFlightDuration && angle < maxPerfectLandingAngle;
        }
        
        /// <summary>
        /// The product means either factor at zero cancels the crash; an angle factor of 0.5 and a
        /// velocity factor of 40 give 20.
        /// </summary>
        private float GetDamage(float angle, float velocity)
        {
            var angleDamage = config.CrashAngleToDamage.GetValue(angle);
            var velocityDamage = config.CrashVelocityToDamage.GetValue(velocity);
            return angleDamage * velocityDamage;
        }
        
        public void ResetForContinue()
        {
            jumpTime = -1f;
        }
    }
}
