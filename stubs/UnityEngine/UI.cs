// Stand-in for the Unity engine's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer
// handlers (UnityEngine.EventSystems): plain, nothing drawn. The host program taps buttons and
// toggles through their pointer-click handlers, as a touch would.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase Copy();
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> mListeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { mListeners.Add(call); }
		public void Invoke() { foreach (UnityAction a in mListeners.ToArray()) a(); }

		internal override UnityEventBase Copy()
		{
			var copy = (UnityEvent)MemberwiseClone();
			copy.mListeners = new List<UnityAction>(mListeners);
			return copy;
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> mListeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { mListeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in mListeners.ToArray()) a(arg0); }

		internal override UnityEventBase Copy()
		{
			var copy = (UnityEvent<T0>)MemberwiseClone();
			copy.mListeners = new List<UnityAction<T0>>(mListeners);
			return copy;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }

	public class PointerEventData : BaseEventData { }

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn = true;

		/// <summary>Setting a new value calls the listeners.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable) isOn = !isOn;
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();
		[SerializeField] float m_Value;

		/// <summary>Setting a new value calls the listeners.</summary>
		public float value
		{
			get { return m_Value; }
			set
			{
				// Unity's Slider clamps a new value to its minValue and maxValue (0 and 1 by
				// default) before comparing; this stub keeps any float as given.
				if (m_Value == value) return;
				m_Value = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
