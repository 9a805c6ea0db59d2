/*
 * Tracks player health in steps. Damage is rounded down to a multiple of healthStep before it is
 * subtracted, and death is signalled when less than one step remains. Listeners get the new value
 * on each change, and a continue refills health to maxHealth.
 */
using BravoVio.DuneRacer.Gameplay.Common;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Gameplay.Player
{
    public class PlayerHealthController : MonoBehaviour, IContinueAware
    {
        public UnityAction<float> OnPlayerHealthUpdated;
        public UnityAction OnPlayerDied;

        [SerializeField] private float maxHealth;
        [SerializeField] private float healthStep;

        private float health;

        public float MaxHealth => maxHealth;
        public float Health => health;

        private void Awake()
        {
            Init();
        }

        public void ResetForContinue()
        {
            Init();

            if (OnPlayerHealthUpdated != null)
            {
                OnPlayerHealthUpdated.Invoke(health);
            }
        }

        private void Init()
        {
            health = maxHealth;
        }

        public void Kill()
        {
            // A player already at zero health gets no second update or death signal.
            if (health > Mathf.Epsilon)
            {
                health = 0;
                
                if (OnPlayerHealthUpdated != null)
                {
                    OnPlayerHealthUpdated.Invoke(health);
                }
                    
                ProcessDeath();
            }
        }

        public void Damage(float damage)
        {
            if (health > Mathf.Epsilon)
            {
                damage = GetNormalizedDamage(damage);
                
                if (damage > Mathf.Epsilon)
                {
                    health -= damage;
                
                    if (OnPlayerHealthUpdated != null)
                    {
                        OnPlayerHealthUpdated.Invoke(health);
                    }
                
                    // Health left below one step counts as dead even while positive, e.g. 4 left
                    // with a step of 10.
                    if (health < healthStep - Mathf.Epsilon)
                    {
                        ProcessDeath();
                    }
                }
            }
        }
        /// <summary>
        /// Returns the largest multiple of healthStep strictly below damage: with a step of 10,
        /// damage 25 gives 20, 20 gives 10, and 10 or less gives 0. healthStep must be positive or
        /// the loop never ends.
        /// </summary>
        private float GetNormalizedDamage(float damage)
        {
            var normalized = 0f;
            
            for (; normalized < damage - healthStep; normalized += healthStep)
            {
                // Нормализация урона
            }
            return normalized;
        }

        private void ProcessDeath()
        {
            if (OnPlayerDied != null)
            {
                OnPlayerDied.Invoke();
            }
        }
    }
}
