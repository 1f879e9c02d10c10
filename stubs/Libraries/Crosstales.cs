// Stand-in for RT-Voice and its common library (Crosstales, Crosstales.Common.Util,
// Crosstales.RTVoice, .UI, .Util). The Speaker stands in for a speech device: it prints what it would
// say, and each utterance ends on a later frame or when it is silenced.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Crosstales.Common.Util;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Crosstales
{
    public static class ExtensionMethods
    {
        /// <summary>The text without its markup tags, such as &lt;b&gt;.</summary>
        public static string CTClearTags(this string text) => Regex.Replace(text, "<.*?>", string.Empty);
    }
}

namespace Crosstales.Common.Util
{
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;

        public static T Instance => instance == null ? instance = FindObjectOfType<T>() : instance;
    }

    public static class BaseHelper
    {
        /// <summary>The stand-in always runs as a player, never in the editor.</summary>
        public static bool isEditorMode => false;
    }
}

namespace Crosstales.RTVoice
{
    public class Speaker : Singleton<Speaker>
    {
        private readonly Dictionary<string, int> speaking = new Dictionary<string, int>();
        private int count;

        /// <summary>Raised with the uid of an utterance that has ended or was silenced.</summary>
        internal event Action<string> OnSpeakComplete;

        /// <summary>Speaks the text and returns its uid; a disabled speaker says nothing and returns null.</summary>
        public string Speak(string text)
        {
            if (!enabled) return null;
            string uid = (++count).ToString();
            speaking[uid] = Time.frameCount;
            Console.WriteLine("speaks: " + text);
            return uid;
        }

        /// <summary>Stops the utterance with this uid, or all of them.</summary>
        public void Silence(string uid = null)
        {
            foreach (var id in speaking.Keys.Where(id => uid == null || id == uid).ToArray()) End(id);
        }

        private void Update()
        {
            foreach (var id in speaking.Where(s => s.Value < Time.frameCount).Select(s => s.Key).ToArray()) End(id);
        }

        private void End(string uid)
        {
            speaking.Remove(uid);
            OnSpeakComplete?.Invoke(uid);
        }
    }
}

namespace Crosstales.RTVoice.Util
{
    // Named only in a using.
    internal static class Namespace { }
}

namespace Crosstales.RTVoice.UI
{
    /// <summary>Base of the components that speak a UI text after a delay.</summary>
    public abstract class SpeakUIBase : MonoBehaviour
    {
        /// <summary>Seconds in focus before the text is spoken.</summary>
        public float Delay = 0.5f;
        /// <summary>Speak once each time the text is asked for, not again while it stays in focus.</summary>
        public bool SpeakOnlyOnce = true;

        /// <summary>The uid of the utterance this component started, until it ends.</summary>
        protected string uid;
        protected bool spoken;
        protected float elapsedTime;
        private bool inside;

        /// <summary>True while the text is asked for; each new request may be spoken again.</summary>
        protected bool isInside
        {
            get => inside;
            set
            {
                inside = value;
                if (value) spoken = false;
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }

        protected string speak(string text)
        {
            spoken = true;
            var speaker = Singleton<Speaker>.Instance;
            speaker.OnSpeakComplete -= Completed;
            speaker.OnSpeakComplete += Completed;
            return speaker.Speak(text);
        }

        private void Completed(string id)
        {
            if (id == uid) uid = null;
        }
    }

    /// <summary>A SpeakUIBase that also takes pointer presses and selection.</summary>
    public abstract class SpeakUIBaseCustom : SpeakUIBase, IPointerDownHandler, ISelectHandler, IDeselectHandler
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }
}
