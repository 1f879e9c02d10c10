using UnityEngine;
using UnityEngine.EventSystems;

namespace ElmeTra
{
    /// <summary>
    /// Keeps keyboard focus alive. Clicking empty space clears the EventSystem selection, and this
    /// restores the last selected object so arrow-key navigation and speech keep working.
    /// </summary>
    public class PreventDeselectionGroup : MonoBehaviour
    {
        #region Private Variables

        private EventSystem eventSystem;

        private GameObject currentSelectedGameObject;

        #endregion
        
        /// <summary>
        /// Start is called before the first frame update.
        /// </summary>
        void Start()
        {
            eventSystem = EventSystem.current;
        }

        /// <summary>
        /// Update is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        void Update()
        {
            if (eventSystem.currentSelectedGameObject != null && eventSystem.currentSelectedGameObject != currentSelectedGameObject)
            {
                currentSelectedGameObject = eventSystem.currentSelectedGameObject;
            }

            // Restored on the frame after the clear. If the remembered object has been destroyed,
            // Unity's null check treats it as null and nothing is restored.
            if (currentSelectedGameObject != null && eventSystem.currentSelectedGameObject == null)
            {
                eventSystem.SetSelectedGameObject(currentSelectedGameObject);
            }
        }
    }
}
