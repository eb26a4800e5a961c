// Stand-in for TextMesh Pro (TMPro): TMP_Text, TextMeshProUGUI, TextMeshPro and TMP_InputField,
// holding their values (text, colour, font size, material) and raising the input field's events.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] protected string m_text = string.Empty;
		[SerializeField] protected float m_fontSize = 36f;
		protected Material m_fontMaterial;

		public virtual string text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		public void SetText(string sourceText) { text = sourceText; }

		public float fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}

		public virtual Material fontMaterial
		{
			get { return m_fontMaterial; }
			set { m_fontMaterial = value; }
		}

		public float alpha
		{
			get { return color.a; }
			set
			{
				var c = color;
				c.a = value;
				color = c;
			}
		}
	}

	/// <summary>Text in a UI canvas.</summary>
	public class TextMeshProUGUI : TMP_Text
	{
	}

	/// <summary>Text in the 3D world.</summary>
	public class TextMeshPro : TMP_Text
	{
	}

	public class TMP_InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class SelectionEvent : UnityEvent<string> { }

		[SerializeField] protected string m_Text = string.Empty;
		public TMP_Text textComponent;
		public Graphic placeholder;
		public int characterLimit;

		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();
		public SubmitEvent onSubmit = new SubmitEvent();
		public SelectionEvent onSelect = new SelectionEvent();
		public SelectionEvent onDeselect = new SelectionEvent();

		public bool isFocused { get; private set; }

		/// <summary>Setting a different text updates the text component and raises onValueChanged.</summary>
		public string text
		{
			get { return m_Text ?? string.Empty; }
			set
			{
				var v = value ?? string.Empty;
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (v == m_Text) return;
				m_Text = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}

		public void ActivateInputField()
		{
			if (isFocused) return;
			isFocused = true;
			onSelect.Invoke(text);
		}

		/// <summary>Ends editing: raises onEndEdit, then onDeselect.</summary>
		public void DeactivateInputField()
		{
			if (!isFocused) return;
			isFocused = false;
			onEndEdit.Invoke(text);
			onDeselect.Invoke(text);
		}

		/// <summary>The player pressed Submit: raises onSubmit and ends editing.</summary>
		public void Submit()
		{
			onSubmit.Invoke(text);
			isFocused = true;
			DeactivateInputField();
		}
	}
}
