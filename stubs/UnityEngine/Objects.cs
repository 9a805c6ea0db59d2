// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The base of every engine object; a destroyed object compares equal to null, as in the engine.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objectName = string.Empty;

        public virtual string name { get => objectName; set => objectName = value; }

        public static T Instantiate<T>(T original) where T : Object => Runtime.Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Runtime.Instantiate(original, parent);

        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(Runtime.ActiveComponents<T>()).ToArray();

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var found in Runtime.ActiveComponents<T>())
            {
                return found;
            }
            return null;
        }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeInHierarchyState;
        private bool activeSelfState = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { owner = this };
            components.Add(transform);
            activeInHierarchyState = true;
            Runtime.Register(this);
        }

        public Transform transform { get; }
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws when the tag being set is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeSelfState;
        public bool activeInHierarchy => activeInHierarchyState;

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (activeSelfState == value || destroyed)
            {
                return;
            }
            activeSelfState = value;
            Runtime.UpdateActivation(this);
        }

        internal void SetActiveQuietly(bool value) => activeSelfState = value;

        public T AddComponent<T>() where T : Component => (T)Runtime.AddComponent(this, typeof(T));

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T found && !component.destroyed)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// Calls the named message on each MonoBehaviour of an object active in the hierarchy: one taking
        /// the argument, or none; disabled ones too when asked.
        /// </summary>
        internal void SendMessageInternal(string methodName, object argument, bool includeDisabled)
        {
            if (!activeInHierarchyState || destroyed)
            {
                return;
            }
            foreach (var component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed && (includeDisabled || behaviour.enabled))
                {
                    Runtime.Send(behaviour, methodName, argument);
                }
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public bool CompareTag(string tag) => owner.CompareTag(tag);
    }

    /// <summary>
    /// Position and rotation of an object; a child keeps its local values and moves with its parent.
    /// </summary>
    public class Transform : Component
    {
        private Vector3 localPositionValue;
        private Quaternion localRotationValue = Quaternion.identity;
        [NonSerialized] private Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }

        public Vector3 position
        {
            get => parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue);
            set => localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue;
            set => localRotationValue = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        /// <summary>
        /// This stub has no scale, so a point is only rotated and then offset by the position;
        /// Unity's TransformPoint also applies the object's scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            Runtime.UpdateActivation(owner);
        }

        internal void AttachQuietly(Transform parent)
        {
            parentTransform = parent;
            parent.children.Add(this);
        }

        internal void DetachQuietly()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
        }
    }

    /// <summary>
    /// A component that can be switched on and off; a MonoBehaviour gets OnEnable/OnDisable for it.
    /// </summary>
    public class Behaviour : Component
    {
        private bool enabledState = true;

        public bool enabled
        {
            get => enabledState;
            set
            {
                if (enabledState == value)
                {
                    return;
                }
                enabledState = value;
                if (awoken && !destroyed && owner.activeInHierarchy && this is MonoBehaviour)
                {
                    Runtime.Send(this, value ? "OnEnable" : "OnDisable", Runtime.NoArgument);
                }
            }
        }

        public bool isActiveAndEnabled => enabledState && !destroyed && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal Action[] loopCalls;

        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Runtime.StopCoroutines(this);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = Runtime.CreateAsset<T>();
            Runtime.Send(instance, "Awake", Runtime.NoArgument);
            Runtime.Send(instance, "OnEnable", Runtime.NoArgument);
            return instance;
        }
    }

    /// <summary>
    /// A running coroutine; another coroutine that yields it waits until it is done.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal double resumeAt;
        internal int steppedFrame;
        internal Coroutine waitingOn;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
