// Stand-in for the engine's runtime services and components that the scripts use: time, keyboard
// input, platform and quit, log, GUI key events, attributes, camera, canvas, renderer colours and the
// animator with its state behaviours. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The frame loop's fixed step, in seconds.</summary>
        public static float deltaTime => 0.1f;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { Return, KeypadEnter, UpArrow, DownArrow, LeftShift, W, A, S, D, Minus, Equals, KeypadMinus, KeypadPlus }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>Host side: the keys held from now on; one not held before counts as pressed on the next frame.</summary>
        public static void SetKeys(params KeyCode[] keys)
        {
            foreach (var key in keys)
            {
                if (!held.Contains(key)) down.Add(key);
            }
            held = new HashSet<KeyCode>(keys);
        }
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>Set by the host: a desktop player unless it says otherwise.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>A GUI event: the stand-in sends one to OnGUI for each key pressed.</summary>
    public class Event
    {
        public static Event current { get; internal set; }
        public KeyCode keyCode;

        public static Event KeyboardEvent(string key) =>
            new Event { keyCode = key == "[enter]" ? KeyCode.KeypadEnter : Enum.Parse<KeyCode>(key, true) };

        public override bool Equals(object other) => other is Event e && e.keyCode == keyCode;
        public override int GetHashCode() => (int)keyCode;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class Canvas : Behaviour { }
    public class CanvasGroup : Behaviour { }
    public class Sprite : Object { }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.colors = new Dictionary<string, Color>(colors);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => colors = new Dictionary<string, Color>(properties.colors);
        /// <summary>Host side: the colour the renderer now draws with.</summary>
        public Color GetColor(string name) => colors.TryGetValue(name, out var color) ? color : Color.white;
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();
        private Dictionary<string, StateMachineBehaviour[]> states = new Dictionary<string, StateMachineBehaviour[]>();

        /// <summary>Host side: the state the animator is in, and its parameters.</summary>
        public string state { get; private set; }
        public IReadOnlyDictionary<string, object> values => parameters;

        /// <summary>Host side: a state of the controller with the behaviours placed on it.</summary>
        public void AddState(string name, params StateMachineBehaviour[] behaviours) => states[name] = behaviours;

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            state = stateName;
            foreach (var behaviour in states.GetValueOrDefault(stateName, Array.Empty<StateMachineBehaviour>()))
            {
                behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
        }

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.parameters = new Dictionary<string, object>(parameters);
            return copy;
        }
    }
}
