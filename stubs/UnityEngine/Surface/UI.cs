// Stands in for UnityEngine.UI: Graphic, MaskableGraphic, Image, RawImage, Text, Selectable, Button, Toggle,
// ToggleGroup, Slider and the layout groups. Headless: nothing is drawn; controls hold their values, and a click,
// a toggle or a slider change raises its UnityEvent as in Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] protected Color m_Color = Color.white;
		[SerializeField] protected Material m_Material;

		public virtual Color color
		{
			get => m_Color;
			set => m_Color = value;
		}

		public virtual Material material
		{
			get => m_Material;
			set => m_Material = value;
		}

		public virtual Texture mainTexture => null;
		public bool raycastTarget { get; set; } = true;

		/// <summary>The graphic's RectTransform (a plain Transform is replaced by one, as Unity's RequireComponent does).</summary>
		public RectTransform rectTransform
		{
			get
			{
				RectTransform rt = transform as RectTransform;
				if (rt == null && gameObject != null) rt = gameObject.AddComponent<RectTransform>();
				return rt;
			}
		}

		public Canvas canvas => GetComponentInParent<Canvas>();

		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetNativeSize() { }

		/// <summary>No fade runs headless: the alpha is set at once.</summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			// Unity's CrossFadeAlpha fades the CanvasRenderer's alpha and leaves color as it is;
			// this stub writes the alpha into color, so a later read of color shows it.
			Color c = color;
			c.a = alpha;
			color = c;
		}

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			// Likewise written into color at once, where Unity tweens the CanvasRenderer's colour
			// over the duration.
			color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a);
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;

		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public Sprite overrideSprite { get; set; }
		public Type type { get; set; } = Type.Simple;
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public bool fillClockwise { get; set; } = true;
		public int fillOrigin { get; set; }
		public bool preserveAspect { get; set; }
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

		public override Texture mainTexture
		{
			get
			{
				Sprite s = overrideSprite != null ? overrideSprite : m_Sprite;
				return s != null ? s.texture : null;
			}
		}

		public override void SetNativeSize()
		{
			Sprite s = overrideSprite != null ? overrideSprite : m_Sprite;
			if (s != null) rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;

		public Texture texture { get => m_Texture; set => m_Texture = value; }
		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public override Texture mainTexture => m_Texture;
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = string.Empty;

		public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
		public int fontSize { get; set; } = 14;
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;

		public Graphic targetGraphic;

		public bool interactable { get => m_Interactable; set => m_Interactable = value; }

		/// <summary>Interactable, and no CanvasGroup above it forbids interaction.</summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled)
				{
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) break;
				}
			}
			return true;
		}

		public virtual void Select()
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>A tap: raises onClick when the button is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// No pointer button check: Unity's Button reacts only to the left button, while here
			// any click raises onClick.
			if (!IsActive() || !IsInteractable()) return;
			onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;

		public Graphic graphic;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public ToggleGroup group
		{
			get => m_Group;
			set
			{
				if (m_Group != null) m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null)
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn) m_Group.NotifyToggleOn(this);
				}
			}
		}

		public bool isOn
		{
			get => m_IsOn;
			set => Set(value, true);
		}

		public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

		void Set(bool value, bool notify)
		{
			if (m_IsOn == value) return;
			if (!value && m_Group != null && !m_Group.allowSwitchOff && m_Group.IsOnlyOn(this)) return;
			m_IsOn = value;
			if (m_IsOn && m_Group != null) m_Group.NotifyToggleOn(this, notify);
			if (notify) onValueChanged.Invoke(m_IsOn);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// As with Button, any pointer button flips the toggle here; Unity accepts only the
			// left one.
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		readonly List<Toggle> _toggles = new List<Toggle>();

		public bool allowSwitchOff { get; set; }

		internal void RegisterToggle(Toggle toggle) { if (!_toggles.Contains(toggle)) _toggles.Add(toggle); }
		internal void UnregisterToggle(Toggle toggle) { _toggles.Remove(toggle); }

		internal bool IsOnlyOn(Toggle toggle)
		{
			foreach (Toggle t in _toggles) if (t != toggle && t.isOn) return false;
			return true;
		}

		public void NotifyToggleOn(Toggle toggle) { NotifyToggleOn(toggle, true); }

		public void NotifyToggleOn(Toggle toggle, bool sendCallback)
		{
			foreach (Toggle t in _toggles.ToArray())
			{
				if (t == toggle) continue;
				if (sendCallback) t.isOn = false;
				else t.SetIsOnWithoutNotify(false);
			}
		}

		public bool AnyTogglesOn()
		{
			foreach (Toggle t in _toggles) if (t.isOn) return true;
			return false;
		}

		public void SetAllTogglesOff()
		{
			bool old = allowSwitchOff;
			allowSwitchOff = true;
			foreach (Toggle t in _toggles.ToArray()) t.isOn = false;
			allowSwitchOff = old;
		}
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] protected float m_Value;

		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, false); } }
		public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, false); } }
		public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value, false); } }

		/// <summary>Clamped to [minValue, maxValue] (rounded when wholeNumbers); a change raises onValueChanged.</summary>
		public virtual float value
		{
			get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value;
			set => Set(value, true);
		}

		public float normalizedValue
		{
			get => Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value);
			set => this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value);
		}

		public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

		protected virtual void Set(float input, bool sendCallback)
		{
			float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			if (sendCallback) onValueChanged.Invoke(v);
		}
	}

	/// <summary>Layout groups hold their settings; no layout pass runs headless.</summary>
	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
		public TextAnchor childAlignment { get; set; } = TextAnchor.UpperLeft;
		public virtual void SetLayoutHorizontal() { }
		public virtual void SetLayoutVertical() { }
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
		public bool childControlWidth { get; set; } = true;
		public bool childControlHeight { get; set; } = true;
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
		MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
		LowerLeft = 6, LowerCenter = 7, LowerRight = 8,
	}

	[Serializable]
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal => left + right;
		public int vertical => top + bottom;
	}
}
