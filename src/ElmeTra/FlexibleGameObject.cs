/*
 * Makes a 3D object with a Renderer act as a selectable UI item. It takes its normal and selected
 * colours from skin data and tints its renderer through a property block. When selected, it tells
 * the canvas Menu its index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FlexibleUI;
using TMPro;

namespace ElmeTra
{
	public class FlexibleGameObject : Selectable {

		public FlexibleUIData skinData;
		public int index;

		private Color color;

		[System.NonSerialized]
		private Renderer cachedRenderer;

		[System.NonSerialized]
		private MaterialPropertyBlock properties;

		private Menu menu;

		protected override void Awake()
		{
			base.Awake();
			OnSkinUI();
			// colors has just been taken from skinData when one is set, so the starting tint is
			// the skin's normal colour.
			color = colors.normalColor;
			UpdateColor();

			// This uses the first Canvas found. If that canvas has no Menu, selecting only changes
			// the colour.
			menu = FindObjectOfType<Canvas>().GetComponent<Menu>();
		}

		private void OnSkinUI()
		{
			if (skinData != null)
			{
				colors = skinData.gameObjectColorBlock;
			}
		}

		public virtual void UpdateSkinUI()
		{
			OnSkinUI();
		}

		public void SetSelectedColor()
		{
			color = colors.selectedColor;
			UpdateColor();
		}

		public void ResetColor()
		{
			color = colors.normalColor;
			UpdateColor();
		}

		public override void OnSelect(BaseEventData eventData)
		{
			if (menu != null)
			{
				menu.SetInfo(index);	
			}
			color = colors.selectedColor;
			UpdateColor();
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			color = colors.normalColor;
			UpdateColor();
		}

		private void UpdateColor()
		{
			// These are fetched on first use, because Awake calls UpdateColor.
			if (cachedRenderer == null)
			{
				cachedRenderer = GetComponent<Renderer>();
			}
			if (properties == null)
			{
				properties = new MaterialPropertyBlock(); 
			}
			// The block is read back first so that other per-renderer values are kept and only
			// _Color changes. The shared material is not edited.
			cachedRenderer.GetPropertyBlock(properties);
			properties.SetColor("_Color", color);
			cachedRenderer.SetPropertyBlock(properties);
		}
	}
}
