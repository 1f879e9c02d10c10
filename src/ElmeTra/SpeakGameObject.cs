/*
 * Reads a TextMeshPro text aloud through the RTVoice speaker when the object gains selection while
 * an up or down arrow key is held. Speech starts in Update after the base class's delay, and
 * deselecting silences it.
 */
using Crosstales;
using Crosstales.Common.Util;
using Crosstales.RTVoice;
using Crosstales.RTVoice.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;

namespace ElmeTra
{
    public class SpeakGameObject : SpeakUIBase, ISelectHandler, IDeselectHandler
    {
        public TMP_Text textComponent;
        public bool clearTags = true;

        public void OnSelect(BaseEventData eventData)
        {
            bool arrowUp = Input.GetKey(KeyCode.UpArrow);
            bool arrowDown = Input.GetKey(KeyCode.DownArrow);

            // Speech starts only when selection arrives while an up or down arrow key is held, not
            // on other selection changes.
            if (arrowUp || arrowDown)
            {
                SpeakText();
            }
        }

        /// <summary>
        /// Ending selection stops the delay timer, and any speech started with a stored uid is
        /// silenced.
        /// </summary>
        public void OnDeselect(BaseEventData eventData)
        {
            isInside = false;

            if (uid == null)
                return;

            Singleton<Speaker>.Instance.Silence(uid);
        }

        public void SpeakText()
        {
            if (textComponent == null)
            {
                return;
            }

            // Only arms the timer; Update performs the speech once the delay has passed.
            isInside = true;
        }
        void Update()
        {
            if (isInside)
            {
                elapsedTime += Time.deltaTime;

                // Speech starts only after Delay has elapsed with no uid stored, and only once
                // when SpeakOnlyOnce is set and the text has already been spoken.
                if (elapsedTime > Delay && uid == null && (!SpeakOnlyOnce || !spoken))
                {
                    Singleton<Speaker>.Instance.Silence(null);
                    
                    uid = speak(clearTags ? textComponent.text.CTClearTags() : textComponent.text);
                    elapsedTime = 0f;
                }
            }
            else
            {
                // Leaving selection resets the timer, so the full delay applies again on the next
                // selection.
                elapsedTime = 0f;
            }
        }
    }
}
