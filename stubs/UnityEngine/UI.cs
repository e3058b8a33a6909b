// Stand-in for Unity: uGUI components — they hold what is set on them (colour, sprite, fill, text, layout sizes); Button and Toggle call their listeners. Nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;

		public virtual Material material { get; set; }

		public RectTransform rectTransform => transform as RectTransform;

		/// <summary>Fills the mesh the element is drawn with; nothing is drawn here, so it is never asked for.</summary>
		protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
	}

	public abstract class MaskableGraphic : Graphic { }

	/// <summary>The vertices of a UI mesh; none are kept, since nothing is drawn.</summary>
	public class VertexHelper : IDisposable
	{
		public void Clear() { }

		public void Dispose() { }
	}

	public class Image : MaskableGraphic
	{
		float _fillAmount = 1f;

		public Sprite sprite { get; set; }

		/// <summary>Kept between 0 and 1.</summary>
		public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }

		/// <summary>Sizes the element to its sprite's pixel size.</summary>
		public void SetNativeSize()
		{
			if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = string.Empty;
	}

	public struct ColorBlock
	{
		public Color normalColor { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white };

		/// <summary>The Image on the same object.</summary>
		public Image image => GetComponent<Image>();
	}

	/// <summary>Calls onClick's listeners when clicked while active and interactable.</summary>
	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable) onClick.Invoke();
		}
	}

	/// <summary>Changing isOn calls onValueChanged's listeners with the new value.</summary>
	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool _isOn;

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn == value) return;
				_isOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class LayoutElement : UIBehaviour
	{
		public float minHeight { get; } = -1f;
		public float preferredHeight { get; set; } = -1f;
	}

	public abstract class LayoutGroup : UIBehaviour { }

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; }
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	/// <summary>Holds the scroll position, (0, 0) to (1, 1).</summary>
	public class ScrollRect : UIBehaviour
	{
		public Vector2 normalizedPosition { get; set; }
	}

	public class CanvasScaler : UIBehaviour { }

	public class GraphicRaycaster : BaseRaycaster { }

	public class RectMask2D : UIBehaviour { }

	public class Shadow : UIBehaviour { }

	public class Outline : Shadow { }
}
