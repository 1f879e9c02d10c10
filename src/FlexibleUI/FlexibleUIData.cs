/*
 * Asset holding one theme: the sprites, flat colours and colour blocks that the FlexibleUI
 * components and Theme read when they skin themselves.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FlexibleUI{

    [CreateAssetMenu(menuName = "Flexible UI Data")]
    public class FlexibleUIData : ScriptableObject{
            [Header("Panel Settings")]
            public Sprite panelSprite;
            /// <summary>
            /// Menu paints the camera with it, and Theme does when its backgroundColor flag is set.
            /// </summary>
            public Color backgroundColor = new Color(0f,0f,0f,1f);
            /// <summary>
            /// Default is a translucent blue with alpha 100/255, about 0.39, and FlexibleUIPanel
            /// applies it as its Image colour.
            /// </summary>
            public Color panelColor = new Color(90f/255f, 160f/255f, 197f/255f,100f/255f);
            [Header("Button Settings")]
            public Sprite buttonSprite;
            [Header("Text Settings")]
            public ColorBlock textColorBlock = ColorBlock.defaultColorBlock;
    
            [Header("HyperLink Settings")]
            public ColorBlock hyperLinkColorBlock = ColorBlock.defaultColorBlock;

            /// <summary>
            /// FlexibleUIButton hands this block whole to the Button's colors, while
            /// buttonTextColorBlock tints only its label.
            /// </summary>
            public ColorBlock buttonColorBlock = ColorBlock.defaultColorBlock;
            [Header("Button Text")]
            public ColorBlock buttonTextColorBlock = ColorBlock.defaultColorBlock;
            [Header("Slider Settings")]
            public Sprite sliderSprite;
            public Color sliderBackground = new Color(90f/255f, 160f/255f, 197f/255f, 100f/255f);
            public Color sliderColor = new Color(50f/255f, 86f/255f, 109f/255f, 100f/255f);
            /// <summary>
            /// FlexibleUISlider copies just the normal, highlighted and selected colours from this
            /// block.
            /// </summary>
            public ColorBlock sliderHandleColorBlock = ColorBlock.defaultColorBlock;
            [Header("GameObject Settings")]
            public ColorBlock gameObjectColorBlock = ColorBlock.defaultColorBlock;


    }
}
