// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject and coroutines), written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static GameObject Instantiate(GameObject original) => Engine.Instantiate(original);
        /// <summary>
        /// Takes only a GameObject here, while Unity's Destroy accepts any Object, components
        /// included.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.Destroy(obj);
        public static T FindObjectOfType<T>() where T : Component => Engine.Live<T>().FirstOrDefault();

        public static void DontDestroyOnLoad(GameObject target) => target.keep = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, inScene;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Add(this);
            // Of the listed types only RectTransform is looked at, to choose the transform;
            // Unity's constructor adds every listed component.
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            var subtree = GetComponentsInChildren<Component>(true);
            var before = subtree.Select(c => c.gameObject.activeInHierarchy).ToArray();
            active = value;
            for (int i = 0; i < subtree.Length; i++) Engine.ActiveChanged(subtree[i], before[i]);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            Engine.ActiveChanged(component, false);
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (inScene) Engine.components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            void Walk(GameObject go)
            {
                if (!includeInactive && !go.activeInHierarchy) return;
                found.AddRange(go.components.OfType<T>());
                foreach (var child in go.transform.children) Walk(child.gameObject);
            }
            Walk(this);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal bool awake, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal virtual bool isOn => true;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        // A copy made by Instantiate; containers that must not be shared are copied by overrides.
        internal virtual Component Copy()
        {
            var copy = (Component)MemberwiseClone();
            copy.awake = copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        private bool on = true;

        internal override bool isOn => on;
        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;

        public bool enabled
        {
            get => on;
            set
            {
                if (value == on) return;
                on = value;
                if (awake && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, owner = this };
            // Starts even on an inactive GameObject; Unity refuses to start a coroutine there and
            // logs an error.
            if (routine.MoveNext()) Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
    }

    // Resumes on the next frame of the stand-in's loop.
    public sealed class WaitForEndOfFrame { }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Names the instance after its type; Unity gives a ScriptableObject made this way an empty
        /// name.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }
}
