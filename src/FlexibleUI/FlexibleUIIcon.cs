/*
 * Tints an Image by hover and selection state, using the text colour block from skinData. A
 * pointer press makes this object the EventSystem's selection so that the selected tint can show.
 * Update recomputes the colour every frame, and hover takes precedence over selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace FlexibleUI{
    [RequireComponent(typeof(Image))]
    [RequireComponent(typeof(Button))]
    public class FlexibleUIIcon : FlexibleUIBase, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler{
        private Image image;
        private EventSystem eventSystem;
        private bool isInside;

        [SerializeField]
        private ColorBlock colorBlock = ColorBlock.defaultColorBlock;
        
        public override void Awake() {
            // OnSkinUI runs here before image is fetched, which works because it only copies
            // colours into colorBlock.
            base.Awake();
            image = GetComponent<Image>();
            eventSystem = EventSystem.current;
        }
        public void OnDisable() {
            isInside = false;
        }
        protected override void OnSkinUI() {
            if (skinData != null) {
               colorBlock = skinData.textColorBlock;
            }
        }
        /// <summary>
        /// Selecting on press lets Update's selected branch match once the pointer leaves.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData) {
            eventSystem.SetSelectedGameObject(gameObject);
        }
        public void OnSelect(BaseEventData eventData) {
            
        }
        /// <summary>
        /// Resets to the normal tint at once when selection is lost.
        /// </summary>
        public void OnDeselect(BaseEventData eventData) {
            if (image != null) {
                image.color = colorBlock.normalColor;
            }
        }
        public void OnPointerEnter(PointerEventData eventData) {
            isInside = true;
        }
        public void OnPointerExit(PointerEventData eventData) {
            isInside = false;
        }
        private void Update() {
            if (image == null) {
                return;
            }
            if (isInside) {
                image.color = colorBlock.highlightedColor;
            } else if ((eventSystem != null) && (eventSystem.currentSelectedGameObject == gameObject)) {
                image.color = colorBlock.selectedColor;
            } else {
                image.color = colorBlock.normalColor;
            }
        }

    }
}
