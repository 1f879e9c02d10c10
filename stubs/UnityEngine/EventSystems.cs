// Stand-in for the engine's event system (UnityEngine.EventSystems): the current selection with its
// select and deselect messages, up/down arrow navigation, and the pointer handler interfaces.
using System;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject firstSelectedGameObject;
        public GameObject currentSelectedGameObject { get; private set; }

        private void OnEnable() => current = this;

        private void Start()
        {
            if (firstSelectedGameObject != null) SetSelectedGameObject(firstSelectedGameObject);
        }

        private void Update()
        {
            var selectable = currentSelectedGameObject?.GetComponent<Selectable>();
            if (selectable == null) return;
            // Only Up and Down presses move the selection here, once per press; Unity's input
            // module also navigates left and right and repeats while a key is held.
            var next = Input.GetKeyDown(KeyCode.UpArrow) ? selectable.FindSelectableOnUp()
                : Input.GetKeyDown(KeyCode.DownArrow) ? selectable.FindSelectableOnDown() : null;
            if (next != null && next.isActiveAndEnabled) SetSelectedGameObject(next.gameObject);
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            var eventData = new BaseEventData();
            Execute<IDeselectHandler>(currentSelectedGameObject, h => h.OnDeselect(eventData));
            currentSelectedGameObject = selected;
            Execute<ISelectHandler>(selected, h => h.OnSelect(eventData));
        }

        /// <summary>Sends an event to each active and enabled handler on the object.</summary>
        public static void Execute<T>(GameObject target, Action<T> handle)
        {
            if (target == null) return;
            foreach (var component in target.components.ToArray())
            {
                if (component is T handler && component.isOn && target.activeInHierarchy) handle(handler);
            }
        }
    }
}
