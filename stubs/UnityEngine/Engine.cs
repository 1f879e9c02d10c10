// Stand-in for the engine's player loop and scene loading: it builds a scene through the host's
// builder, wakes it once all its objects exist, sends Start, Update and OnGUI, runs coroutines and
// makes prefab copies. Not an engine API: the example host drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool loading;
        internal static string pendingScene;

        /// <summary>Registers the code that builds a scene, for SceneManager.LoadScene.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>The scene's top objects, kept ones included, in the order they were made.</summary>
        public static IEnumerable<GameObject> roots => objects.Where(o => o.transform.parent is null).ToArray();

        /// <summary>Ends every object, kept ones included, before a new run.</summary>
        public static void Reset()
        {
            foreach (var go in roots) Destroy(go);
            coroutines.Clear();
            pendingScene = null;
            Input.SetKeys();
            Time.frameCount = 0;
        }

        /// <summary>Takes a hierarchy out of the scene, as a prefab asset that Instantiate copies.</summary>
        public static void Prefab(GameObject root)
        {
            foreach (var t in root.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.inScene = false;
                objects.Remove(t.gameObject);
                components.RemoveAll(c => ReferenceEquals(c.gameObject, t.gameObject));
            }
        }

        /// <summary>One frame: a pending scene load, Start, Update, coroutines, then OnGUI for each key pressed.</summary>
        public static void Frame()
        {
            if (pendingScene != null) Load();
            Time.frameCount++;
            foreach (var c in Running())
            {
                if (!c.started)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            foreach (var c in Running()) Send(c, "Update");
            foreach (var co in coroutines.ToArray())
            {
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy || !co.routine.MoveNext()) coroutines.Remove(co);
            }
            foreach (var key in Input.down.ToArray())
            {
                // OnGUI runs once per pressed key, with that key as the current event. Unity also
                // calls OnGUI for layout and repaint events, and several times per frame.
                Event.current = new Event { keyCode = key };
                foreach (var c in Running()) Send(c, "OnGUI");
            }
            Event.current = null;
            Input.down.Clear();
        }

        private static IEnumerable<Component> Running() =>
            components.ToArray().Where(c => !c.destroyed && c.awake && c.isOn && c.gameObject.activeInHierarchy);

        private static void Load()
        {
            var build = scenes[pendingScene];
            pendingScene = null;
            foreach (var go in objects.ToArray())
            {
                if (go.transform.parent is null && !go.keep && !go.destroyed) Destroy(go);
            }
            loading = true;
            build();
            loading = false;
            foreach (var c in components.ToArray())
            {
                if (!c.awake && !c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        internal static void Add(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        internal static IEnumerable<T> Live<T>() where T : Component =>
            components.OfType<T>().Where(c => c.gameObject.activeInHierarchy);

        internal static void ActiveChanged(Component c, bool wasActive)
        {
            bool now = c.gameObject.activeInHierarchy;
            if (loading || !c.gameObject.inScene || now == wasActive) return;
            if (now) Wake(c);
            else if (c.awake && c.isOn) Send(c, "OnDisable");
        }

        private static void Wake(Component c)
        {
            if (!c.awake)
            {
                c.awake = true;
                Send(c, "Awake");
            }
            if (c.isOn) Send(c, "OnEnable");
        }

        internal static void Destroy(GameObject go)
        {
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
                foreach (var c in t.gameObject.components)
                {
                    c.destroyed = true;
                    components.Remove(c);
                }
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        /// <summary>An active copy of the whole hierarchy; references inside it point at the copy.</summary>
        internal static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject CopyTree(GameObject source, Transform parent)
            {
                var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { active = source.active };
                go.transform.SetParent(parent);
                go.transform.localPosition = source.transform.localPosition;
                go.transform.localRotation = source.transform.localRotation;
                go.transform.localScale = source.transform.localScale;
                map[source] = go;
                map[source.transform] = go.transform;
                foreach (var c in source.components.Skip(1)) map[c] = go.Attach(c.Copy());
                foreach (var child in source.transform.children) CopyTree(child.gameObject, go.transform);
                return go;
            }
            var copy = CopyTree(original, null);
            copy.name = original.name + "(Clone)";
            copy.active = true;
            foreach (var c in map.Values.OfType<Component>())
            {
                for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(c);
                        // Event fields in the copy become new empty events, so the copy loses
                        // every listener. Unity's Instantiate keeps serialized persistent
                        // listeners.
                        if (value is Object o && map.TryGetValue(o, out var mapped)) field.SetValue(c, mapped);
                        else if (value is UnityEventBase) field.SetValue(c, Activator.CreateInstance(value.GetType()));
                    }
                }
            }
            foreach (var c in copy.GetComponentsInChildren<Component>(true)) ActiveChanged(c, false);
            return copy;
        }

        /// <summary>Calls the message method that the component's class declares, public or not.</summary>
        internal static void Send(Component c, string message)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = c.GetType(); method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            try
            {
                // An exception from a message method is rethrown to the caller and ends the rest
                // of this frame. Unity logs such an exception and goes on with the other scripts.
                method?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
