/*
 * Applies the theme's panel sprite, sliced, and the panel colour to the attached Image; the Image
 * is fetched before base.Awake so the first skinning pass can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FlexibleUI{
    [RequireComponent(typeof(Image))]
    public class FlexibleUIPanel : FlexibleUIBase{

        private Image image;

        public override void Awake() {
            image = GetComponent<Image>();
            base.Awake();
        }
        protected override void OnSkinUI(){
            if ((image != null) && (skinData != null)) {
                image.sprite = skinData.panelSprite;
                image.type = Image.Type.Sliced;
                image.color = skinData.panelColor;
            }

        }

    }
}
