// Stand-in for the Unity engine's rendering, animator and audio components and assets; they only hold their values, nothing is drawn, animated or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class TrailRenderer : Component
    {
        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Color endColor { get; set; } = new Color(1f, 1f, 1f, 1f);

        /// <summary>Removes the trail's points; the stand-in traces none, so there is nothing left to remove.</summary>
        public void Clear()
        {
        }
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[0];

        public float startWidth { get; set; } = 1f;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, Math.Max(0, value));
        }

        /// <summary>Sets the first positionCount points (as many as the array holds).</summary>
        public void SetPositions(Vector3[] points) => Array.Copy(points, positions, Math.Min(points.Length, positions.Length));
    }

    public class Mesh : Object
    {
        private Vector3[] verticesValue = new Vector3[0];
        private Vector3[] normalsValue = new Vector3[0];
        private int[] trianglesValue = new int[0];
        private Vector2[] uvValue = new Vector2[0];

        public Vector3[] vertices { get => (Vector3[])verticesValue.Clone(); set => verticesValue = (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])normalsValue.Clone(); set => normalsValue = (Vector3[])value.Clone(); }
        public int[] triangles { get => (int[])trianglesValue.Clone(); set => trianglesValue = (int[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])uvValue.Clone(); set => uvValue = (Vector2[])value.Clone(); }
        /// <summary>
        /// Bounds change only when RecalculateBounds is called in this stub. Unity also
        /// recalculates them whenever triangles are assigned.
        /// </summary>
        public Bounds bounds { get; private set; }

        public void Clear()
        {
            verticesValue = new Vector3[0];
            normalsValue = new Vector3[0];
            trianglesValue = new int[0];
            uvValue = new Vector2[0];
        }

        public void RecalculateBounds()
        {
            if (verticesValue.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = verticesValue[0], max = verticesValue[0];
            foreach (var v in verticesValue)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class MeshFilter : Component
    {
        private Mesh meshValue;

        /// <summary>The filter's own mesh, made on first use.</summary>
        public Mesh mesh { get => meshValue ??= new Mesh(); set => meshValue = value; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors.TryGetValue(name, out var value) ? value : default;
    }

    public class ParticleSystem : Component
    {
        private Color startColorValue = new Color(1f, 1f, 1f, 1f);
        private bool emissionEnabled = true;
        private float rateOverTimeValue = 10f;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        /// <summary>A view of the system's main settings; writes go to the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxGradient startColor
            {
                get => new MinMaxGradient(system.startColorValue);
                set => system.startColorValue = value.color;
            }
        }

        /// <summary>A view of the system's emission settings; writes go to the system.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }

            public MinMaxCurve rateOverTime
            {
                get => new MinMaxCurve(system.rateOverTimeValue);
                set => system.rateOverTimeValue = value.constant;
            }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }

            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }

    /// <summary>Holds its parameters; a trigger stays set, as no state machine consumes it.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;

        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop in this stub, since no clip time passes. In Unity it
        /// turns false once a non-looping clip has played to its end.
        /// </summary>
        public void Play() => isPlaying = clip != null;

        public void Stop() => isPlaying = false;
    }
}
