using BravoVio.DuneRacer.Gameplay.Common;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Gameplay.Bots
{
    /// <summary>
    /// Casts a short ray under the body each physics step to tell whether it is near the path, which
    /// way the path runs there, and when the body leaves and meets the ground again.
    /// </summary>
    public class GroundController : MonoBehaviour, IContinueAware
    {
        public UnityAction OnJumped;
        /// <summary>
        /// Angle in degrees between the velocity before the touch and the path direction, then the
        /// speed before the touch.
        /// </summary>
        public UnityAction<float, float> OnLanded;

        [Header("Settings")]
        [SerializeField]
        private float rayDistance;
        [SerializeField]
        private LayerMask groundLayers;

        [Header("Dependencies")]
        [SerializeField]
        private Rigidbody2D body;

        /// <summary>
        /// Right until the first hit, so a body spawned before any physics step is pushed forward.
        /// </summary>
        private Vector2 pathDirection = Vector2.right;
        /// <summary>
        /// The velocity of the previous step: the contact has already taken the velocity into the
        /// ground away when the ray finds it.
        /// </summary>
        private Vector2 lastVelocity;
        /// <summary>
        /// The first check only records the state, so a body placed on the ground does not land;
        /// a continue places the body again.
        /// </summary>
        private bool groundChecked;

        public bool IsNearGround { get; private set; }

        public void ResetForContinue()
        {
            groundChecked = false;
        }

        public Vector2 GetPathDirection()
        {
            return pathDirection;
        }

        public bool IsUpSideDown()
        {
            return body.transform.up.y < 0;
        }

        private void FixedUpdate()
        {
            // The ray follows the body's own down, so a car upside down in a loop still finds the
            // loop's top.
            Vector2 down = -body.transform.up;
            var hit = Physics2D.Raycast(body.position, down, rayDistance, groundLayers);
            var wasNearGround = IsNearGround;

            IsNearGround = hit;
            if (IsNearGround)
            {
                // The normal is turned to face the body; the tangent on its right is forward, right
                // on flat ground and left on the top of a loop.
                var normal = Vector2.Dot(hit.normal, down) > 0 ? -hit.normal : hit.normal;
                pathDirection = new Vector2(normal.y, -normal.x);
            }

            if (groundChecked && wasNearGround != IsNearGround)
            {
                if (IsNearGround)
                {
                    if (OnLanded != null)
                    {
                        OnLanded.Invoke(Vector2.Angle(lastVelocity, pathDirection), lastVelocity.magnitude);
                    }
                }
                else if (OnJumped != null)
                {
                    OnJumped.Invoke();
                }
            }

            groundChecked = true;
            lastVelocity = body.velocity;
        }
    }
}
