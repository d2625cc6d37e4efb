// Stand-in for the game engine's UI (not the engine itself): buttons, texts, images, fields, sliders,
// toggles and the event system. Nothing is drawn; the host clicks and types.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		private GameObject selected;
		public static EventSystem current
		{
			get { return Engine.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EventSystem>()).FirstOrDefault(e => e && e.enabled); }
		}
		public GameObject currentSelectedGameObject { get { return selected ? selected : null; } }
		public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
		public float fillAmount = 1f;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		/// <summary>
		/// Unity's Selectable also returns false when a parent CanvasGroup blocks interaction; this
		/// stub checks only the interactable field.
		/// </summary>
		public bool IsInteractable() { return interactable; }
		public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		internal override Component CloneFor(GameObject owner)
		{
			Button copy = (Button)base.CloneFor(owner);
			copy.onClick = new ButtonClickedEvent();
			return copy;
		}
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public string text = string.Empty;
		public SubmitEvent onEndEdit = new SubmitEvent();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		private float current;
		public SliderEvent onValueChanged = new SliderEvent();
		public float value
		{
			get { return current; }
			// Unity's Slider clamps a new value to its minimum and maximum, 0 to 1 by default;
			// this stub stores any float and notifies on every change.
			set { if (current != value) { current = value; onValueChanged.Invoke(value); } }
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		private bool on;
		public ToggleEvent onValueChanged = new ToggleEvent();
		public bool isOn
		{
			get { return on; }
			set { if (on != value) { on = value; onValueChanged.Invoke(value); } }
		}
	}

	public class Scrollbar : Selectable
	{
		public float value;
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
	}
}
