// Stand-in for the Unity engine's Physics2D, Collision2D and RaycastHit2D: a plain step for bodies on edge chains, with triggers and rays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// What a collision message tells its receiver: the other side of the contact.
    /// </summary>
    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
        }

        /// <summary>
        /// Only the other collider is carried here; Unity's Collision2D also reports contact
        /// points, relative velocity and the rigidbodies involved.
        /// </summary>
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    /// <summary>
    /// The result of a ray; true only when something was hit.
    /// </summary>
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 normal)
        {
            this.collider = collider;
            this.normal = normal;
        }

        /// <summary>
        /// A hit records only the collider and its normal; Unity's RaycastHit2D also gives the hit
        /// point, the distance and the fraction along the ray.
        /// </summary>
        public Collider2D collider { get; }
        public Vector2 normal { get; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    /// <summary>
    /// Each fixed step moves the dynamic bodies, keeps them on the side of the edges they came from,
    /// and reports contacts and triggers that start and end.
    /// </summary>
    public static class Physics2D
    {
        private const int Iterations = 3;
        private const float MinRadius = 0.001f;
        private static readonly Vector2 DefaultGravity = new Vector2(0f, -9.81f);
        private static readonly int[] ignoredLayers = new int[32];
        private static List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();
        private static List<(Collider2D, Collider2D)> triggers = new List<(Collider2D, Collider2D)>();

        public static Vector2 gravity { get; set; } = DefaultGravity;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                ignoredLayers[layer1] |= 1 << layer2;
                ignoredLayers[layer2] |= 1 << layer1;
            }
            else
            {
                ignoredLayers[layer1] &= ~(1 << layer2);
                ignoredLayers[layer2] &= ~(1 << layer1);
            }
        }

        /// <summary>
        /// The nearest edge segment along the ray within distance, on a layer of the mask.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = default(RaycastHit2D);
            var dir = direction.normalized;
            if (dir == Vector2.zero)
            {
                return hit;
            }
            var end = origin + dir * distance;
            float best = distance;
            // Only edge colliders can be hit in this stub; Unity's Raycast tests colliders of
            // every shape.
            foreach (var edge in Runtime.ActiveComponents<EdgeCollider2D>())
            {
                if (!edge.enabled || (layerMask & (1 << edge.gameObject.layer)) == 0)
                {
                    continue;
                }
                edge.Refresh();
                Vector2 min = edge.Min, max = edge.Max;
                if (min.x > Math.Max(origin.x, end.x) || max.x < Math.Min(origin.x, end.x) || min.y > Math.Max(origin.y, end.y) || max.y < Math.Min(origin.y, end.y))
                {
                    continue;
                }
                var points = edge.WorldPoints;
                for (int i = 0; i + 1 < points.Length; i++)
                {
                    Vector2 a = points[i], ab = points[i + 1] - a, ao = a - origin;
                    var denominator = Cross(dir, ab);
                    if (Math.Abs(denominator) < 1e-9f)
                    {
                        continue;
                    }
                    var along = Cross(ao, ab) / denominator;
                    var on = Cross(ao, dir) / denominator;
                    if (along >= 0f && along <= best && on >= 0f && on <= 1f)
                    {
                        var normal = new Vector2(-ab.y, ab.x).normalized;
                        hit = new RaycastHit2D(edge, Vector2.Dot(normal, dir) > 0f ? -normal : normal);
                        best = along;
                    }
                }
            }
            return hit;
        }

        /// <summary>
        /// Gravity and the ignored layer pairs back to their defaults; contacts and triggers forgotten.
        /// </summary>
        internal static void ResetSettings()
        {
            gravity = DefaultGravity;
            Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            contacts.Clear();
            triggers.Clear();
        }

        /// <summary>
        /// One fixed step: bodies move and meet the edges, then contact and trigger messages go out.
        /// </summary>
        internal static void Simulate(float deltaTime)
        {
            var colliders = new List<Collider2D>();
            var bodies = new List<Rigidbody2D>();
            var edges = new List<EdgeCollider2D>();
            foreach (var collider in Runtime.ActiveComponents<Collider2D>())
            {
                if (collider.enabled)
                {
                    colliders.Add(collider);
                    bodies.Add(collider.Body);
                    if (collider is EdgeCollider2D edge)
                    {
                        edge.Refresh();
                        if (!edge.isTrigger)
                        {
                            edges.Add(edge);
                        }
                    }
                }
            }

            // A dynamic body is blocked only by solid edge colliders here; in Unity, solid
            // colliders of any shape collide with one another.
            var edgeBodies = edges.ConvertAll(edge => edge.Body);
            var touched = new List<(Collider2D, Collider2D)>();
            foreach (var body in Runtime.ActiveComponents<Rigidbody2D>())
            {
                // Kinematic bodies are not moved at all here, even with a velocity set; Unity
                // still moves a 2D kinematic body by its velocity, without gravity or forces.
                if (!body.isKinematic)
                {
                    var shape = default(Collider2D);
                    for (int i = 0; i < colliders.Count && shape == null; i++)
                    {
                        shape = !colliders[i].isTrigger && ReferenceEquals(bodies[i], body) ? colliders[i] : null;
                    }
                    Step(body, shape, edges, edgeBodies, deltaTime, touched);
                }
                body.force = Vector2.zero;
            }
            // Only enter and exit messages go out; Unity also sends OnCollisionStay2D and
            // OnTriggerStay2D while a pair stays in contact.
            contacts = Dispatch(contacts, touched, "OnCollisionEnter2D", "OnCollisionExit2D", true);

            var overlapping = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                if (bodies[i] is null)
                {
                    continue;
                }
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Overlaps compares axis-aligned boxes, so a circle counts as its bounding
                    // square; Unity tests the actual shapes.
                    if (i != j && (bodies[j] is null || j > i) && !ReferenceEquals(bodies[j], bodies[i]) && (a.isTrigger || b.isTrigger)
                        && a.isActiveAndEnabled && b.isActiveAndEnabled && !Ignored(a.gameObject.layer, b.gameObject.layer) && a.Overlaps(b))
                    {
                        overlapping.Add((a, b));
                    }
                }
            }
            triggers = Dispatch(triggers, overlapping, "OnTriggerEnter2D", "OnTriggerExit2D", false);
        }

        private static bool Ignored(int a, int b) => (ignoredLayers[a] & (1 << b)) != 0;

        private static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        /// <summary>
        /// Moves one body by its velocity and puts its shape back on the side of each edge it came
        /// from; a body that was already touching keeps its speed round gentle bends, otherwise it
        /// loses the velocity into the edge. A touching body turns to stand on the edge.
        /// </summary>
        private static void Step(Rigidbody2D body, Collider2D shape, List<EdgeCollider2D> edges, List<Rigidbody2D> edgeBodies, float dt, List<(Collider2D, Collider2D)> touched)
        {
            var u = body.velocity;
            var gained = (gravity * body.gravityScale + body.force / body.mass) * dt;
            var v = u + gained;
            var start = body.transform.position;
            if (shape == null)
            {
                body.velocity = v;
                body.transform.position = start + (Vector3)(v * dt);
                body.touching = false;
                return;
            }

            Vector2 c0 = shape.Center, c = c0 + v * dt, normals = Vector2.zero;
            var r = Math.Max(shape.Radius, MinRadius);
            var layer = body.gameObject.layer;
            var ongoing = body.touching;
            var touching = false;
            for (int iteration = 0; iteration < Iterations; iteration++)
            {
                var pushed = false;
                Vector2 lo = new Vector2(Math.Min(c0.x, c.x) - r, Math.Min(c0.y, c.y) - r);
                Vector2 hi = new Vector2(Math.Max(c0.x, c.x) + r, Math.Max(c0.y, c.y) + r);
                for (int e = 0; e < edges.Count; e++)
                {
                    var edge = edges[e];
                    Vector2 min = edge.Min, max = edge.Max;
                    if (min.x > hi.x || max.x < lo.x || min.y > hi.y || max.y < lo.y || Ignored(layer, edge.gameObject.layer) || ReferenceEquals(edgeBodies[e], body))
                    {
                        continue;
                    }
                    var points = edge.WorldPoints;
                    for (int i = 0; i + 1 < points.Length; i++)
                    {
                        Vector2 a = points[i], b = points[i + 1];
                        if (Math.Min(a.x, b.x) > hi.x || Math.Max(a.x, b.x) < lo.x || Math.Min(a.y, b.y) > hi.y || Math.Max(a.y, b.y) < lo.y
                            || !Push(a, b, c0, ref c, r, out var n))
                        {
                            continue;
                        }
                        pushed = true;
                        touching = true;
                        normals += n;
                        if (!touched.Contains((shape, edge)))
                        {
                            touched.Add((shape, edge));
                        }
                        var into = Vector2.Dot(v, n);
                        if (into < 0f)
                        {
                            var tangent = new Vector2(-n.y, n.x);
                            if (ongoing && Math.Abs(Vector2.Dot(u, n)) <= u.magnitude * 0.5f)
                            {
                                tangent = Vector2.Dot(u, tangent) < 0f ? -tangent : tangent;
                                v = tangent * (u.magnitude + Vector2.Dot(gained, tangent));
                            }
                            else
                            {
                                v -= n * into;
                            }
                            u = v;
                            gained = Vector2.zero;
                            ongoing = true;
                        }
                    }
                }
                if (!pushed)
                {
                    break;
                }
            }

            body.velocity = v;
            body.transform.position = new Vector3(start.x + c.x - c0.x, start.y + c.y - c0.y, start.z);
            body.touching = touching;
            if (normals != Vector2.zero)
            {
                // The rotation snaps so that the body's up follows the summed contact normals. For
                // example, a normal of (0, 1) gives 90 degrees, less 90, which is upright. Unity
                // turns a body only through simulated torque and constraints.
                body.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(normals.y, normals.x) * Mathf.Rad2Deg - 90f);
            }
        }

        /// <summary>
        /// Puts the centre c back on the side of segment ab it came from (c0), at distance r, when it
        /// crossed the segment or came nearer than r; an end point pushes it out radially.
        /// </summary>
        private static bool Push(Vector2 a, Vector2 b, Vector2 c0, ref Vector2 c, float r, out Vector2 normal)
        {
            normal = Vector2.zero;
            var ab = b - a;
            var length2 = ab.sqrMagnitude;
            if (length2 < 1e-12f)
            {
                return false;
            }
            var n = new Vector2(-ab.y, ab.x) / (float)Math.Sqrt(length2);
            float s0 = Vector2.Dot(c0 - a, n), s1 = Vector2.Dot(c - a, n);
            float side = s1 >= 0f ? 1f : -1f;
            var crossed = false;
            if ((s0 > 0f && s1 < 0f) || (s0 < 0f && s1 > 0f) || (s0 == 0f && s1 != 0f))
            {
                var crossing = c0 + (c - c0) * (s0 / (s0 - s1));
                var along = Vector2.Dot(crossing - a, ab) / length2;
                if (along >= -1e-3f && along <= 1.001f)
                {
                    crossed = true;
                    side = s0 != 0f ? Math.Sign(s0) : -Math.Sign(s1);
                }
            }
            n *= side;
            var distance = s1 * side;
            var t = Vector2.Dot(c - a, ab) / length2;
            if (crossed || (t >= 0f && t <= 1f))
            {
                if (distance >= r)
                {
                    return false;
                }
                c += n * (r - distance);
                normal = n;
                return true;
            }
            var end = t < 0f ? a : b;
            var away = c - end;
            var gap = away.magnitude;
            if (gap >= r)
            {
                return false;
            }
            normal = gap > 1e-6f ? away / gap : n;
            c = end + normal * r;
            return true;
        }

        /// <summary>
        /// Sends the exit message for pairs that ended and the enter message for pairs that began, to
        /// both sides, disabled scripts included; returns the pairs now current.
        /// </summary>
        private static List<(Collider2D, Collider2D)> Dispatch(List<(Collider2D, Collider2D)> before, List<(Collider2D, Collider2D)> now, string enter, string exit, bool collision)
        {
            foreach (var pair in before)
            {
                if (!Holds(now, pair))
                {
                    Send(pair.Item1, pair.Item2, exit, collision);
                }
            }
            foreach (var pair in now)
            {
                if (!Holds(before, pair))
                {
                    Send(pair.Item1, pair.Item2, enter, collision);
                }
            }
            return now;
        }

        private static bool Holds(List<(Collider2D, Collider2D)> pairs, (Collider2D, Collider2D) pair)
        {
            return pairs.Exists(p => ReferenceEquals(p.Item1, pair.Item1) && ReferenceEquals(p.Item2, pair.Item2));
        }

        private static void Send(Collider2D a, Collider2D b, string message, bool collision)
        {
            if (a != null && a.gameObject != null)
            {
                a.gameObject.SendMessageInternal(message, collision ? new Collision2D(b) : (object)b, true);
            }
            if (b != null && b.gameObject != null)
            {
                b.gameObject.SendMessageInternal(message, collision ? new Collision2D(a) : (object)a, true);
            }
        }
    }
}
