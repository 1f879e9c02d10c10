/*
 * Colours a TextMeshPro label like a selectable control. Each frame, Update uses the highlighted
 * colour while the pointer is inside, but only when highlighting is enabled. Otherwise it uses the
 * selected colour while this object is the EventSystem's selection, and the normal colour in every
 * other case. Pressing on the label selects it, and pressing or selecting moves an optional
 * scrollbar to scrollbarValue.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace FlexibleUI
{
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class FlexibleUIText : FlexibleUIBase, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		[SerializeField]
		private ColorBlock colorBlock = ColorBlock.defaultColorBlock;

		public bool enableTextHighlight;

		public Scrollbar scrollbar;

		public float scrollbarValue;

		private TextMeshProUGUI textMeshPro;

		private EventSystem eventSystem;

		//the cursor can be used to deselect the text but it will be outside of the bounds of rect transform so it is necessary to rely on something else to determine if the cursor is inside the text
		private bool isInside;

		public override void Awake()
		{
			textMeshPro = GetComponent<TextMeshProUGUI>();
			// This is read once. If no EventSystem exists yet, Update never shows the selected
			// colour.
			eventSystem = EventSystem.current;
			base.Awake();
		}

		public void OnDisable()
		{
			// The flag is cleared here so the highlight does not stick if the object is disabled
			// while the pointer is over it.
			isInside = false;
		}

		protected override void OnSkinUI()
		{
			if (textMeshPro != null && skinData != null)
			{
				colorBlock = skinData.textColorBlock;
				textMeshPro.color = colorBlock.normalColor;
			}
		}
		
		public void OnPointerDown(PointerEventData eventData)
		{
			// Making this the selected object lets Update show the selected colour and raises
			// OnSelect on this component.
			eventSystem.SetSelectedGameObject(gameObject);
			if (scrollbar != null)
			{
				scrollbar.value = scrollbarValue;
			}
		}

		public void OnSelect(BaseEventData eventData)
		{
			if (scrollbar != null)
			{
				scrollbar.value = scrollbarValue;
			}
		}

		public void OnDeselect(BaseEventData eventData)
		{
			if (textMeshPro != null)
			{
				// The normal colour is restored at once; Update keeps it there from the next frame
				// on.
				textMeshPro.color = colorBlock.normalColor;
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			if (enableTextHighlight)
			{
				isInside = true;
			}
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			// The flag is cleared even when highlighting is off, so it can never stay set.
			isInside = false;
		}

		private void Update()
		{
			if (textMeshPro == null)
			{
				return;
			}
			// Hovering beats selection, so a selected label under the pointer shows the
			// highlighted colour.
			if (isInside)
			{
				textMeshPro.color = colorBlock.highlightedColor;
				return;
			}
			if (eventSystem != null && eventSystem.currentSelectedGameObject == gameObject)
			{
				textMeshPro.color = colorBlock.selectedColor;
				return;
			}
			textMeshPro.color = colorBlock.normalColor;
		}
	}
}
