/*
 * Makes a TextMeshPro-labelled button speak its label through RTVoice when it is reached by Up or
 * Down arrow navigation, and raises onKeyPress when Return or Enter is pressed while it is
 * selected. OnSelect and SpeakText only set isInside. Update then counts time, and once Delay has
 * passed and no uid is held, it silences other speech and speaks the label. Deselecting clears
 * isInside, which resets the timer, but does not stop speech already started.
 */
using Crosstales;
using Crosstales.RTVoice.Util;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace ElmeTra
{
    public class SpeakUIButton : Crosstales.RTVoice.UI.SpeakUIBase, ISelectHandler, IDeselectHandler
    {
        #region Variables

        public bool clearTags = true;
        public string keyName = "return";
        public string altKeyName = "[enter]";
        private TMPro.TMP_Text textComponent;

        public UnityEvent onKeyPress;
        #endregion

        #region Public methods

        public void OnSelect(BaseEventData eventData)
        {
            // Speech starts on selection only while an arrow key is held, so a mouse click or a
            // selection made from code stays silent.
            bool keyUp = Input.GetKey(KeyCode.UpArrow);
            bool keyDown = Input.GetKey(KeyCode.DownArrow);

            if (!keyUp && !keyDown)
            {
                return;
            }

            SpeakText();
        }

        public void OnDeselect(BaseEventData eventData)
        {
            isInside = false;
        }

        public void OnGUI()
        {
            // Event.KeyboardEvent builds an event from a key name, so either configured key
            // matches, and the action fires only when this button is the EventSystem's current
            // selection.
            if (Event.current.Equals(Event.KeyboardEvent(keyName)) || Event.current.Equals(Event.KeyboardEvent(altKeyName)))
            {
                var sel = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                if (gameObject == sel)
                {
                    onKeyPress.Invoke();
                }
            }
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

        public void Awake()
        {
            textComponent = GetComponentInChildren<TMPro.TMP_Text>();
        }


        #endregion

        #region Private methods

        private void Update()
        {
            if (isInside)
            {
                elapsedTime += Time.deltaTime;

                if (elapsedTime > Delay && uid == null && (!SpeakOnlyOnce || !spoken))
                {
                    Crosstales.RTVoice.Speaker.Instance.Silence();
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
