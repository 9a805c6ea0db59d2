/*
 * Sets the emission rate of each listed particle system every frame. When the chosen show
 * condition holds, the rate follows the player's speed through rateOverTime; otherwise it is zero.
 * The condition checks the ground controller and, for WhenAccelerating, the static input state as
 * well.
 */
using UnityEngine;
using Inputs = BravoVio.DuneRacer.Inputs;

namespace BravoVio.DuneRacer.Gameplay.Player
{
    public class SparksController : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField]
        private ShowTypeEnum showType = default;
        [SerializeField]
        private Maths.FloatRange rateOverTime = default;
        [SerializeField]
        private Maths.FloatRange speedRange = default;
        [SerializeField]
        private ParticleSystem[] particleSystems = default;

        [Header("Dependencies")]
        [SerializeField]
        private Bots.GroundController groundController = default;
        [SerializeField]
        private Rigidbody2D playerBody = default;
        [SerializeField]
        private Inputs.InputController inputController = default;

        #region UNITY

        private void Update()
        {
            if (this.CanShow())
            {
                var speed = this.speedRange.Clamp(this.playerBody.velocity.magnitude);
                // Speed is clamped into speedRange and turned into a fraction of its width; with
                // Min 5 and Width 10, a speed of 10 gives progress 0.5.
                var progress = (speed - this.speedRange.Min) / this.speedRange.Width;
                var rate = this.rateOverTime.Lerp(progress);

                this.SetRateOverTime(rate);
            }
            else
            {
                this.SetRateOverTime(0);
            }
        }

        private bool CanShow()
        {
            switch (this.showType)
            {
                case ShowTypeEnum.OnGround:
                    return this.groundController.IsNearGround;
                case ShowTypeEnum.WhenAccelerating:
                    return this.groundController.IsNearGround && Inputs.InputController.IsInputOn();
                default:
                    // Always, and any value outside the declared members, shows sparks
                    // unconditionally.
                    return true;
            }
        }

        private void SetRateOverTime(float value)
        {
            foreach (var ps in this.particleSystems)
            {
                // The emission module writes through to its particle system, so setting the
                // property on this local copy takes effect.
                var emission = ps.emission;
                emission.rateOverTime = value;
            }
        }

        #endregion

        private enum ShowTypeEnum
        {
            Always,
            OnGround,
            WhenAccelerating
        }
    }
}
