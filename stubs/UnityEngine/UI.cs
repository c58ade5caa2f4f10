// Stands in for UnityEngine.UI (uGUI) and UnityEngine.Events: controls hold their values and fire UnityEvents as Unity does.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase {}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { calls.Add(call); }

		public void Invoke() {
			foreach (UnityAction call in calls.ToArray()) call();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { calls.Add(call); }

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{

		public Color color { get; set; } = Color.white;
	}

	public abstract class MaskableGraphic : Graphic {}

	public class Text : MaskableGraphic
	{
		string textValue = string.Empty;

		public string text {
			get { return textValue; }
			set { textValue = value ?? string.Empty; }
		}
	}

	public class Image : MaskableGraphic {}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public struct ColorBlock
	{
		public Color normalColor { get; set; }

		public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white }; } }
	}

	public class Selectable : UIBehaviour
	{

		/// <summary>
		/// Only stored and read by nothing here, while Unity ignores clicks and input on a control
		/// that is not interactable.
		/// </summary>
		public bool interactable { get; set; } = true;

		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

		public Image image { get; set; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent {}


		/// <summary>
		/// Fires only when code calls Invoke, while Unity fires it when the button is clicked.
		/// </summary>
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> {}

		bool isOnValue;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn {
			get { return isOnValue; }
			set {
				if (isOnValue == value) return;
				isOnValue = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> {}

		float minValueValue;
		float maxValueValue = 1f;
		bool wholeNumbersValue;
		float valueValue;

		public SliderEvent onValueChanged { get; } = new SliderEvent();

		public float minValue {
			get { return minValueValue; }
			set { minValueValue = value; Set(valueValue); }
		}

		public float maxValue {
			get { return maxValueValue; }
			set { maxValueValue = value; Set(valueValue); }
		}

		public bool wholeNumbers {
			get { return wholeNumbersValue; }
			set { wholeNumbersValue = value; Set(valueValue); }
		}

		public float value {
			get { return wholeNumbersValue ? Mathf.Round(valueValue) : valueValue; }
			set { Set(value); }
		}

		void Set(float input) {
			float v = Mathf.Clamp(input, minValueValue, maxValueValue);
			if (wholeNumbersValue) v = Mathf.Round(v);
			if (valueValue == v) return;
			valueValue = v;
			onValueChanged.Invoke(v);
		}
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> {}
		public class SubmitEvent : UnityEvent<string> {}

		string textValue = string.Empty;

		public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();

		public SubmitEvent onEndEdit { get; } = new SubmitEvent();

		public string text {
			get { return textValue; }
			set {
				value = value ?? string.Empty;
				if (textValue == value) return;
				textValue = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Dropdown : Selectable
	{
		public class DropdownEvent : UnityEvent<int> {}

		public class OptionData
		{
			/// <summary>
			/// The text is dropped, so an option keeps no label, while Unity keeps it in the
			/// option's text.
			/// </summary>
			public OptionData(string text) {}
		}

		int valueValue;

		public List<OptionData> options { get; } = new List<OptionData>();

		public DropdownEvent onValueChanged { get; } = new DropdownEvent();

		/// <summary>As in Unity: an unchanged value, or no options at all, does nothing.</summary>
		public int value {
			get { return valueValue; }
			set {
				if (value == valueValue || options.Count == 0) return;
				valueValue = Mathf.Clamp(value, 0, options.Count - 1);
				onValueChanged.Invoke(valueValue);
			}
		}
	}
}
