// Stand-in for the engine's UI package (UnityEngine.UI): selectables with colours and arrow-key
// navigation, buttons, images, sliders and scrollbars. Nothing is drawn.
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, selectedColor;

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f),
            selectedColor = new Color(0.96f, 0.96f, 0.96f)
        };
    }

    public struct Navigation
    {
        public enum Mode { None, Horizontal, Vertical, Automatic, Explicit }

        public Mode mode;
        public Selectable selectOnUp, selectOnDown;
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced }

        public Sprite sprite;
        public Type type;
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { ColorTint, SpriteSwap }

        public Transition transition = Transition.ColorTint;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
        public Graphic targetGraphic;

        protected virtual void Awake() { }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (navigation.mode != Navigation.Mode.None) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }

        public Selectable FindSelectableOnUp() => Find(navigation.selectOnUp, 1f);
        public Selectable FindSelectableOnDown() => Find(navigation.selectOnDown, -1f);

        // Explicit follows the wiring; Vertical and Automatic take the nearest active selectable that
        // way, scored by how far it lies in that direction over its squared distance.
        private Selectable Find(Selectable wired, float direction)
        {
            if (navigation.mode == Navigation.Mode.Explicit) return wired;
            if (navigation.mode != Navigation.Mode.Vertical && navigation.mode != Navigation.Mode.Automatic) return null;
            var here = (System.Numerics.Vector3)transform.position;
            return Engine.Live<Selectable>()
                .Where(s => s != this && s.enabled && s.navigation.mode != Navigation.Mode.None)
                .Select(s => (s, offset: (System.Numerics.Vector3)s.transform.position - here))
                .Where(c => c.offset.Y * direction > 0)
                .OrderByDescending(c => c.offset.Y * direction / c.offset.LengthSquared())
                .Select(c => c.s).FirstOrDefault();
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// onClick fires on every call here; Unity's Button first checks that it is active and
        /// interactable and that the left button was used.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1f;
        public bool wholeNumbers;
        private float current;

        public float value
        {
            get => current;
            set
            {
                float next = Mathf.Clamp(wholeNumbers ? System.MathF.Round(value) : value, minValue, maxValue);
                if (next == current) return;
                current = next;
                onValueChanged.Invoke(next);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// A plain field here; Unity's Scrollbar.value clamps to the range 0 to 1 and raises
        /// onValueChanged, for which this class has no event.
        /// </summary>
        public float value;
    }
}
