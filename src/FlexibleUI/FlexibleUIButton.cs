/*
 * Skins a Button, its Image and a child TextMeshPro label from skinData, then tints the label each
 * frame from a private colour block. OnSkinUI sets the button's own tint colours and copies the
 * data's button-text block into colorBlock, which Update reads. Hovering gives the highlighted
 * colour, being the EventSystem's selected object gives the selected colour, and anything else
 * gives the normal colour.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace FlexibleUI{
    [RequireComponent(typeof(Image))]
    [RequireComponent(typeof(Button))]
    public class FlexibleUIButton : FlexibleUIBase, IPointerEnterHandler, IPointerExitHandler{
        private Button button;
        private Image image;
        private TextMeshProUGUI textMeshPro;
        private EventSystem eventSystem;
        /// <summary>
        /// Set by the pointer enter and exit handlers, and cleared on disable so a button hidden
        /// under the pointer does not come back highlighted.
        /// </summary>
        private bool isInside;

        /// <summary>
        /// Serialized so it can be set in the Inspector, but OnSkinUI overwrites it whenever
        /// skinData is assigned.
        /// </summary>
        [SerializeField]
        private ColorBlock colorBlock = ColorBlock.defaultColorBlock;

        public override void Awake() {
            button = GetComponent<Button>();
            image = GetComponent<Image>();
            textMeshPro = GetComponentInChildren<TextMeshProUGUI>();
            eventSystem = EventSystem.current;
            // base.Awake runs OnSkinUI, so it comes after the components it skins are fetched.
            base.Awake();
        }        

        public void OnDisable() {
            isInside = false;
        }
        protected override void OnSkinUI() {
            if ((button != null) && (skinData != null)) {
                button.transition = Selectable.Transition.ColorTint;
                button.colors = skinData.buttonColorBlock;
                if (image != null) {
                    button.targetGraphic = image;
                    image.sprite = skinData.buttonSprite;
                    image.type = Image.Type.Sliced;
                }
                colorBlock = skinData.buttonTextColorBlock;
                if (textMeshPro != null) {
                    textMeshPro.color = colorBlock.normalColor;
                }
            }
        }
        public void OnPointerEnter(PointerEventData eventData) {
            isInside = true;
        }
        public void OnPointerExit(PointerEventData eventData) {
            isInside = false;
        }
        private void Update() {
            if (textMeshPro == null) {
                return;
            }
            // Hover is checked before selection, so a selected button under the pointer shows the
            // highlighted colour.
            if (isInside) {
                textMeshPro.color = colorBlock.highlightedColor;
            } else if ((eventSystem!=null) && (eventSystem.currentSelectedGameObject == gameObject)) {
                textMeshPro.color = colorBlock.selectedColor;
            } else {
                textMeshPro.color = colorBlock.normalColor;
            }
        }
    }
}
