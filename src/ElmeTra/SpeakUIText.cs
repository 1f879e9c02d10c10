/*
 * Speaks the TextMeshPro text on its own GameObject through RTVoice when it is clicked, reached by
 * Up or Down arrow navigation, or enabled with autoPlay set. Each trigger only sets isInside
 * through SpeakText. Update counts time, and once Delay has passed with no uid held, it silences
 * all speech and speaks the text. Deselecting clears isInside and stops this component's
 * utterance, while disabling only clears isInside.
 */
using Crosstales;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ElmeTra
{
    /// <summary>Standard component to speak texts via a UI Text.</summary>
    public class SpeakUIText : Crosstales.RTVoice.UI.SpeakUIBaseCustom
    {
        #region Variables

        public bool clearTags = true;
        private TMPro.TMP_Text textComponent;
        public bool autoPlay = false;

        #endregion

        #region MonoBehaviour methods

        protected override void Awake()
        {
            base.Awake();
            textComponent = GetComponent<TMPro.TMP_Text>();
        }

        protected override void OnEnable()
        {
            // autoPlay arms speech each time the object is enabled, not only the first time.
            if(autoPlay)
            {
                SpeakText();
            }
        }

        protected override void OnDisable()
        {
            // Clearing isInside drops a pending delayed start, but speech that is already running
            // keeps playing.
            isInside = false;
        }
        #endregion

        #region Public methods

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            // A click speaks whether or not an arrow key is held, unlike OnSelect.
            SpeakText();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            bool keyUp = Input.GetKey(KeyCode.UpArrow);
            bool keyDown = Input.GetKey(KeyCode.DownArrow);

            if (!keyUp && !keyDown)
            {
                return;
            }

            SpeakText();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            isInside = false;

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
            if (textComponent == null)
                return;

            isInside = true;
        }

        #endregion

        #region Private methods

        private void Update()
        {
            // Nothing is counted or spoken while BaseHelper.isEditorMode is true.
            if (isInside && !Crosstales.Common.Util.BaseHelper.isEditorMode)
            {
                this.elapsedTime += Time.deltaTime;

                if (this.elapsedTime > this.Delay && this.uid == null && (!this.SpeakOnlyOnce || !this.spoken))
                {
                    // Silence() with no argument stops all current speech, so this text interrupts
                    // whatever else is being spoken.
                    Crosstales.RTVoice.Speaker.Instance.Silence();
                    this.uid = this.speak(this.clearTags ? this.textComponent.text.CTClearTags() : this.textComponent.text);
                    this.elapsedTime = 0f;
                }
            }
            else
            {
                this.elapsedTime = 0f;
            }
        }
        #endregion
    }
}
