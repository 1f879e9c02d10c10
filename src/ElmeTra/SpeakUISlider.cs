/*
 * Speaks a slider's linked text through RTVoice whenever the slider is selected or its value
 * changes. Each of these events goes through SpeakText, which silences current speech, restarts
 * the timer and sets isInside. Update speaks once the timer passes Delay. Deselecting clears
 * isInside and stops only this component's own utterance by uid.
 */
using Crosstales;
using Crosstales.RTVoice.Util;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ElmeTra
{

    public class SpeakUISlider : Crosstales.RTVoice.UI.SpeakUIBase, ISelectHandler, IDeselectHandler
    {
        #region Variables

        public bool clearTags = true;
        public TMPro.TMP_Text textComponent;
        #endregion

        #region MonoBehaviour methods

        private void Awake()
        {
            // Each value change restarts the delay, so while the handle is dragged, speech waits
            // until the value has stayed unchanged for longer than Delay.
            GetComponent<UnityEngine.UI.Slider>().onValueChanged.AddListener((float v) => { ValueChanged(); });
        }
        #endregion

        #region Public methods
        public void ValueChanged()
        {
            this.SpeakText();
        }

        public void OnSelect(BaseEventData eventData)
        {
            this.SpeakText();
        }

        public void OnDeselect(BaseEventData eventData)
        {
            isInside = false;

            // Without a uid there is nothing to stop.
            if (uid == null)
                return;

            Crosstales.RTVoice.Speaker.Instance.Silence(uid);
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
        }

        public void SpeakText()
        {
            // textComponent is set in the inspector; if it is empty, selection and value changes
            // do nothing.
            if (textComponent == null)
                return;

            Crosstales.RTVoice.Speaker.Instance.Silence();
            elapsedTime = 0f;
            isInside = true;
        }
        #endregion

        #region Private methods

        private void Update()
        {
            if (isInside && textComponent != null)
            {
                elapsedTime += Time.deltaTime;

                if (elapsedTime > Delay && uid == null && (!SpeakOnlyOnce || !spoken))
                {
                    uid = speak(clearTags ? textComponent.text.CTClearTags() : textComponent.text);
                    elapsedTime = 0f;
                }
            }
            else
            {
                elapsedTime = 0f;
            }
        }
        #endregion
    }
}
