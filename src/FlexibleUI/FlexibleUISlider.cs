/*
 * Skins a slider from serialized references: the background image reuses the panel sprite with the
 * slider background colour, and the fill takes the slider sprite and colour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FlexibleUI{
    public class FlexibleUISlider : FlexibleUIBase{
        [SerializeField]
        private Image sliderBackground;
        [SerializeField]
        private Image sliderFill;
        [SerializeField]
        private Slider slider;
        protected override void OnSkinUI(){
            if (skinData != null) {
                sliderBackground.sprite = skinData.panelSprite;
                sliderBackground.type = Image.Type.Sliced;
                sliderBackground.color = skinData.sliderBackground;
                sliderFill.sprite = skinData.sliderSprite;
                sliderFill.type = Image.Type.Sliced;
                sliderFill.color = skinData.sliderColor;
                if (slider != null) {
                    // Starts from the slider's current block and replaces only the normal,
                    // highlighted and selected colours, so pressed, disabled, fade duration and
                    // colour multiplier keep their existing values.
                    ColorBlock colorBlock = slider.colors;
                    colorBlock.normalColor = skinData.sliderHandleColorBlock.normalColor;
                    colorBlock.highlightedColor = skinData.sliderHandleColorBlock.highlightedColor;
                    colorBlock.selectedColor = skinData.sliderHandleColorBlock.selectedColor;
                    slider.colors = colorBlock;
                }
            }
        }

    }
}
