// Stand-in for the Unity engine's Rigidbody2D: a point mass that Physics2D.Simulate moves each fixed step.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A body moved by the physics step; its position is its transform's world position.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool isKinematic;

        [NonSerialized] internal Vector2 force;
        [NonSerialized] internal bool touching;

        /// <summary>
        /// Setting it moves the transform and keeps its depth.
        /// </summary>
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>
        /// The force acts over the next physics step, then it is cleared.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            this.force += force;
        }
    }
}
