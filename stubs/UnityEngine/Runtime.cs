// Stand-in for the Unity engine's player loop: the object registry, lifecycle messages, coroutines, Instantiate and the teardown of a reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static readonly object NoArgument = new object();
        private static readonly object Skip = new object();
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), (MethodInfo, Type)?> messages = new Dictionary<(Type, string), (MethodInfo, Type)?>();
        private static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
        private static readonly string[] LoopMessages = { "FixedUpdate", "Update", "LateUpdate" };
        private const int FixedUpdateLoop = 0;
        private const int UpdateLoop = 1;
        private const int LateUpdateLoop = 2;
        private static int frame;

        #region Frame loop

        internal static void Frame(float deltaTime)
        {
            frame++;
            Time.realtimeValue += deltaTime;
            // Time advances by the full scaled delta in this stub. Unity clamps each frame's delta
            // to Time.maximumDeltaTime, which also bounds how many fixed steps the loop below can
            // run after a long frame.
            Time.timeValue += deltaTime * Time.timeScale;
            Input.BeginFrame();
            while (Time.fixedDeltaTime > 0f && Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue + 1e-9)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                RunStarts();
                SendToActive(FixedUpdateLoop);
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = deltaTime * Time.timeScale;
            RunStarts();
            SendToActive(UpdateLoop);
            RunCoroutines();
            SendToActive(LateUpdateLoop);
            Compact();
        }

        private static void RunStarts()
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && behaviour.awoken && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start", NoArgument);
                }
            }
        }

        private static void SendToActive(int loop)
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.loopCalls ??= BindLoopCalls(behaviour);
                    behaviour.loopCalls[loop]?.Invoke();
                }
            }
        }

        /// <summary>Binds the behaviour's FixedUpdate, Update and LateUpdate (null where it has none) once.</summary>
        private static Action[] BindLoopCalls(MonoBehaviour behaviour)
        {
            var calls = new Action[LoopMessages.Length];
            for (var i = 0; i < calls.Length; i++)
            {
                var method = FindMessage(behaviour.GetType(), LoopMessages[i]);
                if (method != null && method.GetParameters().Length == 0 && method.ReturnType == typeof(void))
                {
                    calls[i] = (Action)method.CreateDelegate(typeof(Action), behaviour);
                }
            }
            return calls;
        }

        /// <summary>Sends a message to every active MonoBehaviour, disabled ones included (focus, quit).</summary>
        internal static void Broadcast(string message, object argument)
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviour.destroyed && behaviour.owner.activeInHierarchy)
                {
                    Send(behaviour, message, argument);
                }
            }
        }

        private static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            assets.RemoveAll(a => a.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        #endregion

        #region Messages

        /// <summary>
        /// Calls the named method (any visibility, base classes included) with the argument, or without
        /// one when the method takes none.
        /// </summary>
        internal static void Send(object target, string name, object argument)
        {
            var type = target.GetType();
            if (!messages.TryGetValue((type, name), out var message))
            {
                var method = FindMessage(type, name);
                var parameters = method?.GetParameters();
                message = method == null ? null : (method, parameters.Length == 0 ? null : parameters[0].ParameterType);
                messages[(type, name)] = message;
            }
            if (message == null)
            {
                return;
            }
            var (info, parameterType) = message.Value;
            // An exception thrown by the message rises out of Send and ends the whole frame here.
            // Unity logs it and goes on calling the other scripts.
            if (parameterType == null)
            {
                info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            else if (argument != NoArgument && (argument == null || parameterType.IsInstanceOfType(argument)))
            {
                info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, new[] { argument }, null);
            }
        }

        private static MethodInfo FindMessage(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var method in t.GetMethods(Declared))
                {
                    if (method.Name == name && !method.IsGenericMethod && method.GetParameters().Length <= 1)
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Registry and lifecycle

        internal static void Register(GameObject gameObject) => objects.Add(gameObject);

        internal static IEnumerable<T> ActiveComponents<T>()
        {
            for (var i = 0; i < components.Count; i++)
            {
                var component = components[i];
                if (component is T found && !component.destroyed && component.owner.activeInHierarchy)
                {
                    yield return found;
                }
            }
        }

        internal static T CreateAsset<T>() where T : ScriptableObject
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            assets.Add(asset);
            return asset;
        }

        private static void Attach(GameObject gameObject, Component component)
        {
            component.owner = gameObject;
            gameObject.components.Add(component);
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviours.Add(behaviour);
            }
        }

        internal static Component AddComponent(GameObject gameObject, Type type)
        {
            if (gameObject.destroyed)
            {
                throw new InvalidOperationException("AddComponent on a destroyed object: " + gameObject.name);
            }
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                var requiredType = required.m_Type0;
                if (!requiredType.IsAbstract && !gameObject.components.Exists(c => !c.destroyed && requiredType.IsInstanceOfType(c)))
                {
                    AddComponent(gameObject, requiredType);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(gameObject, component);
            if (gameObject.activeInHierarchy)
            {
                Activate(component, gameObject);
            }
            return component;
        }

        private static void Activate(Component component, GameObject gameObject)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                if (component is MonoBehaviour)
                {
                    Send(component, "Awake", NoArgument);
                }
            }
            if (component is MonoBehaviour behaviour && behaviour.enabled && !behaviour.destroyed && gameObject.activeInHierarchy)
            {
                Send(behaviour, "OnEnable", NoArgument);
            }
        }

        /// <summary>
        /// Recomputes activeInHierarchy below the object and sends Awake/OnEnable or OnDisable (stopping
        /// coroutines) to the objects whose state changed.
        /// </summary>
        internal static void UpdateActivation(GameObject gameObject)
        {
            var changed = new List<GameObject>();
            Recompute(gameObject, changed);
            foreach (var item in changed)
            {
                foreach (var component in item.components.ToArray())
                {
                    if (component.destroyed || item.destroyed)
                    {
                        continue;
                    }
                    if (item.activeInHierarchy)
                    {
                        Activate(component, item);
                    }
                    else if (component is MonoBehaviour behaviour)
                    {
                        StopCoroutines(behaviour);
                        if (behaviour.awoken && behaviour.enabled)
                        {
                            Send(behaviour, "OnDisable", NoArgument);
                        }
                    }
                }
            }
        }

        private static void Recompute(GameObject gameObject, List<GameObject> changed)
        {
            var parent = gameObject.transform.parent;
            var active = gameObject.activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
            if (active == gameObject.activeInHierarchyState)
            {
                return;
            }
            gameObject.activeInHierarchyState = active;
            changed.Add(gameObject);
            foreach (var child in gameObject.transform.children.ToArray())
            {
                Recompute(child.gameObject, changed);
            }
        }

        private static void DestroyAsset(Object asset)
        {
            asset.destroyed = true;
            Send(asset, "OnDisable", NoArgument);
            Send(asset, "OnDestroy", NoArgument);
        }

        private static void DestroyHierarchy(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root, all);
            foreach (var gameObject in all)
            {
                gameObject.destroyed = true;
            }
            foreach (var gameObject in all)
            {
                foreach (var component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                    {
                        StopCoroutines(behaviour);
                        if (behaviour.awoken && behaviour.enabled && gameObject.activeInHierarchy)
                        {
                            Send(behaviour, "OnDisable", NoArgument);
                        }
                    }
                }
            }
            foreach (var gameObject in all)
            {
                foreach (var component in gameObject.components.ToArray())
                {
                    if (component.awoken && component is MonoBehaviour && !component.destroyed)
                    {
                        Send(component, "OnDestroy", NoArgument);
                    }
                    component.destroyed = true;
                }
                gameObject.activeInHierarchyState = false;
            }
            root.transform.DetachQuietly();
        }

        private static void Collect(GameObject gameObject, List<GameObject> all)
        {
            all.Add(gameObject);
            foreach (var child in gameObject.transform.children)
            {
                Collect(child.gameObject, all);
            }
        }

        /// <summary>Destroys every object and asset (OnDisable, OnDestroy) and empties the registry.</summary>
        internal static void Clear()
        {
            foreach (var gameObject in objects.ToArray())
            {
                if (!gameObject.destroyed && gameObject.transform.parent == null)
                {
                    Quietly(() => DestroyHierarchy(gameObject));
                }
            }
            foreach (var asset in assets.ToArray())
            {
                Quietly(() => DestroyAsset(asset));
            }
            objects.Clear();
            components.Clear();
            behaviours.Clear();
            assets.Clear();
            coroutines.Clear();
            frame = 0;
        }

        private static void Quietly(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Debug.LogWarning("Exception while clearing the scene: " + exception.Message);
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            if (owner.destroyed || !owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in coroutines)
            {
                if (coroutine.owner == (object)owner)
                {
                    coroutine.done = true;
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.done || coroutine.steppedFrame == frame)
                {
                    continue;
                }
                var ready = coroutine.waitingOn != null ? coroutine.waitingOn.done : Time.timeValue >= coroutine.resumeAt - 1e-9;
                if (ready)
                {
                    Step(coroutine);
                }
            }
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        private static void Step(Coroutine coroutine)
        {
            while (true)
            {
                coroutine.steppedFrame = frame;
                coroutine.waitingOn = null;
                coroutine.resumeAt = 0d;
                var more = coroutine.routine.MoveNext();
                if (coroutine.done)
                {
                    return;
                }
                if (!more)
                {
                    coroutine.done = true;
                    foreach (var waiting in coroutines.ToArray())
                    {
                        if (waiting.waitingOn == coroutine && !waiting.done)
                        {
                            Step(waiting);
                        }
                    }
                    return;
                }
                switch (coroutine.routine.Current)
                {
                    case WaitForSeconds wait:
                        coroutine.resumeAt = Time.timeValue + wait.seconds;
                        return;
                    case IEnumerator nested:
                        coroutine.waitingOn = StartCoroutine(coroutine.owner, nested);
                        break;
                    case Coroutine other:
                        coroutine.waitingOn = other;
                        break;
                    // Any other yielded value, null included, resumes after the next frame's
                    // Update in this stub. In Unity a WaitForFixedUpdate resumes after the physics
                    // step, and a WaitForEndOfFrame resumes at the end of the frame.
                    default:
                        return;
                }
                if (coroutine.waitingOn != null && !coroutine.waitingOn.done)
                {
                    return;
                }
            }
        }

        #endregion

        #region Instantiate

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            // Only a GameObject or a Component can be cloned in this stub. Unity's Instantiate
            // also copies other objects, such as ScriptableObject assets.
            if (source == null)
            {
                throw new ArgumentException("Instantiate takes a GameObject or a Component.", nameof(original));
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CloneObject(source, map, pairs);
            foreach (var (from, to) in pairs)
            {
                CopyFields(from, to, map);
            }
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                root.transform.AttachQuietly(parent);
            }
            else
            {
                root.transform.localPosition = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }
            UpdateActivation(root);
            return (T)map[original];
        }

        private static GameObject CloneObject(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var clone = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            clone.activeInHierarchyState = false;
            clone.SetActiveQuietly(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            pairs.Add((source.transform, clone.transform));
            foreach (var component in source.components)
            {
                if (component is Transform || component.destroyed)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                Attach(clone, copy);
                map[component] = copy;
                pairs.Add((component, copy));
            }
            foreach (var child in source.transform.children)
            {
                CloneObject(child.gameObject, map, pairs).transform.AttachQuietly(clone.transform);
            }
            return clone;
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            if (serializedFields.TryGetValue(type, out var fields))
            {
                return fields;
            }
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var builtIn = t.Assembly == typeof(Object).Assembly;
                foreach (var field in t.GetFields(Declared))
                {
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly && (builtIn || field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        list.Add(field);
                    }
                }
            }
            return serializedFields[type] = list.ToArray();
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var field in SerializedFields(source.GetType()))
            {
                var value = CopyValue(field.GetValue(source), map);
                if (value != Skip)
                {
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>
        /// Copies a serialized value: engine objects inside the cloned hierarchy become their clones,
        /// arrays, lists and [Serializable] classes are copied deeply, other references are left out.
        /// </summary>
        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null field of a [Serializable] class type stays null in the copy here. Unity's
            // serializer, without SerializeReference, gives such a field a new instance.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            // A [Serializable] object reached twice maps to a single copy here. Unity's
            // serializer, without SerializeReference, writes each reference separately, so the
            // clone gets two distinct objects.
            if (map.TryGetValue(value, out var mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (var i = 0; i < array.Length; i++)
                {
                    var item = CopyValue(array.GetValue(i), map);
                    copy.SetValue(item == Skip ? null : item, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (var element in (IList)value)
                {
                    var item = CopyValue(element, map);
                    copy.Add(item == Skip ? null : item);
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && type.Assembly != typeof(object).Assembly)
            {
                var copy = type.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return Skip;
        }

        #endregion
    }
}
