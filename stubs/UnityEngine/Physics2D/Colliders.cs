// Stand-in for the Unity engine's 2D colliders: Collider2D, CircleCollider2D, BoxCollider2D, EdgeCollider2D.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A shape on an object; without a shape of its own it meets the world as a point.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>
        /// World-space box; its depth is the transform's, with no thickness.
        /// </summary>
        public Bounds bounds => new Bounds(Center, (Vector3)(Extents * 2f));

        /// <summary>
        /// The Rigidbody2D on this object or the nearest parent, else null.
        /// </summary>
        internal Rigidbody2D Body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal virtual Vector3 Center => transform.TransformPoint(offset);

        internal virtual float Radius => 0f;

        internal virtual Vector2 Extents => new Vector2(Radius, Radius);

        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = Center, b = other.Center, ea = Extents, eb = other.Extents;
            return Math.Abs(a.x - b.x) <= ea.x + eb.x && Math.Abs(a.y - b.y) <= ea.y + eb.y;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius => radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>
        /// A box meets edges as a circle of half its height.
        /// </summary>
        internal override float Radius => size.y * 0.5f;

        internal override Vector2 Extents => size * 0.5f;
    }

    /// <summary>
    /// A chain of segments, two-sided; its world points are kept until the transform, offset or
    /// points change.
    /// </summary>
    public class EdgeCollider2D : Collider2D
    {
        private Vector2[] pointsValue = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        [NonSerialized] private Vector2[] worldSource;
        [NonSerialized] private Vector3 worldPosition;
        [NonSerialized] private Quaternion worldRotation;
        [NonSerialized] private Vector2 worldOffset;

        /// <summary>
        /// World points and their box, as of the last Refresh.
        /// </summary>
        [NonSerialized] internal Vector2[] WorldPoints;
        [NonSerialized] internal Vector2 Min;
        [NonSerialized] internal Vector2 Max;

        public Vector2[] points
        {
            get => (Vector2[])pointsValue.Clone();
            set => pointsValue = (Vector2[])value.Clone();
        }

        internal override Vector2 Extents
        {
            get
            {
                Refresh();
                return (Max - Min) * 0.5f;
            }
        }

        /// <summary>
        /// The bounds' centre is the middle of the points, not the transform.
        /// </summary>
        internal override Vector3 Center
        {
            get
            {
                Refresh();
                return new Vector3((Min.x + Max.x) * 0.5f, (Min.y + Max.y) * 0.5f, worldPosition.z);
            }
        }

        internal void Refresh()
        {
            var p = transform.position;
            var q = transform.rotation;
            if (WorldPoints != null && worldSource == pointsValue && p.x == worldPosition.x && p.y == worldPosition.y && p.z == worldPosition.z
                && q.x == worldRotation.x && q.y == worldRotation.y && q.z == worldRotation.z && q.w == worldRotation.w
                && offset.x == worldOffset.x && offset.y == worldOffset.y)
            {
                return;
            }
            worldSource = pointsValue;
            worldPosition = p;
            worldRotation = q;
            worldOffset = offset;
            var points = new Vector2[pointsValue.Length];
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < points.Length; i++)
            {
                var w = (Vector2)(p + q * (Vector3)(pointsValue[i] + offset));
                points[i] = w;
                min = new Vector2(Math.Min(min.x, w.x), Math.Min(min.y, w.y));
                max = new Vector2(Math.Max(max.x, w.x), Math.Max(max.y, w.y));
            }
            WorldPoints = points;
            Min = points.Length > 0 ? min : (Vector2)p;
            Max = points.Length > 0 ? max : (Vector2)p;
        }
    }
}
