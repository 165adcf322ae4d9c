// Stand-in for UnityEngine.UI (uGUI): widgets keep their state and fire their events as Unity's do; nothing is drawn. A click arrives as IPointerClickHandler.OnPointerClick.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class RawImage : MaskableGraphic { }

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public bool IsInteractable() { return interactable && isActiveAndEnabled; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>
		/// The event data is ignored, so a click with any pointer button fires onClick; Unity's
		/// Button reacts only to the left button.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) onClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool m_IsOn;
		ToggleGroup m_Group;
		public ToggleGroup group
		{
			get { return m_Group; }
			set { if (m_Group != null) m_Group.toggles.Remove(this); m_Group = value; if (value != null) { value.toggles.Add(this); if (m_IsOn) value.NotifyToggleOn(this); } }
		}
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this)) return;
				m_IsOn = value;
				if (value && m_Group != null) m_Group.NotifyToggleOn(this);
				onValueChanged.Invoke(value);
			}
		}
		internal void SwitchOff() { if (!m_IsOn) return; m_IsOn = false; onValueChanged.Invoke(false); }
		/// <summary>
		/// As with Button, the pressed button is not checked here, whereas Unity's Toggle only
		/// switches on a left click.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) isOn = !isOn; }
	}

	public class ToggleGroup : MonoBehaviour
	{
		public bool allowSwitchOff;
		internal List<Toggle> toggles = new List<Toggle>();
		internal bool AnyOtherOn(Toggle t) { return toggles.Exists(o => o != t && o.isOn); }
		// Turns the other toggles of the group off when one goes on.
		public void NotifyToggleOn(Toggle t) { foreach (Toggle o in toggles.ToArray()) if (o != t) o.SwitchOff(); }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue;
		public float maxValue = 1f;
		float m_Value;
		public float value
		{
			get { return m_Value; }
			set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
		}
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();
		public bool isFocused;
		string m_Text = "";
		public string text
		{
			get { return m_Text; }
			set { string v = value ?? ""; if (v == m_Text) return; m_Text = v; onValueChanged.Invoke(v); }
		}
		public void ActivateInputField()
		{
			if (!IsInteractable()) return;
			// Focus is set at once in this stub, whereas Unity's InputField only becomes focused
			// on its next update.
			isFocused = true;
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}
		// Ending the edit reports the text through onEndEdit.
		public void DeactivateInputField()
		{
			if (!isFocused) return;
			isFocused = false;
			onEndEdit.Invoke(m_Text);
		}
	}
}
