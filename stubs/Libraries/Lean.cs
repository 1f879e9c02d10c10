// Stand-in for Lean Touch (Lean.Touch, Lean.Common): a finger tap on the object selects it and
// raises OnSelected. The stand-in host delivers a tap as a pointer press.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Lean.Common
{
    // Named only in a using.
    internal static class Namespace { }
}

namespace Lean.Touch
{
    public class LeanSelectableByFinger : MonoBehaviour, IPointerDownHandler
    {
        public UnityEvent OnSelected = new UnityEvent();

        public void OnPointerDown(PointerEventData eventData) => OnSelected.Invoke();
    }
}
