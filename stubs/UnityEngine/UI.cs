// The engine stand-in's part for the UI: UnityEngine.UI widgets, UnityEngine.Events and UnityEngine.EventSystems (nothing is drawn).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		/// <summary>
		/// Not clamped here; Unity's Image clamps fillAmount to 0..1.
		/// </summary>
		public float fillAmount { get; set; } = 1;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	/// <summary>The host (or a test) clicks it with onClick.Invoke().</summary>
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Scrollbar : Selectable
	{
		public float value { get; set; }
	}

	public class ScrollRect : MonoBehaviour
	{
		public Scrollbar verticalScrollbar { get; set; }
		/// <summary>
		/// Does nothing here; Unity's StopMovement zeroes the scroll velocity.
		/// </summary>
		public void StopMovement() { }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void RemoveListener(UnityAction call) { _listeners.Remove(call); }
		public void RemoveAllListeners() { _listeners.Clear(); }

		public void Invoke()
		{
			foreach (UnityAction listener in _listeners.ToArray())
				listener();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IEventSystemHandler { }

	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}
