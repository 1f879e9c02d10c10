using UnityEngine;

namespace ElmeTra
{
    /// <summary>
    /// Holds the mode chosen on the mode screen. GameManager sets it there and Menu reads it in the
    /// scene that GameManager loads, so it keeps itself across scene loads.
    /// </summary>
    public class AppSettings : MonoBehaviour
    {
        public enum AppMode { Standalone, AR, Accessibility }

        public AppMode appMode;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
