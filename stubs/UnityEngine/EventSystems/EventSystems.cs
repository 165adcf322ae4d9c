// Stand-in for UnityEngine.EventSystems: EventSystem.current, pointer/drag handler interfaces, event data, EventTrigger. There is no raycaster: whoever drives the scene sets pointerOverGameObject and calls the handlers.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		// Whether the pointer is over a UI object (set by whoever drives the input).
		public bool pointerOverGameObject;
		public GameObject currentSelectedGameObject;
		public bool alreadySelecting { get; private set; }
		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) current = null; }
		public bool IsPointerOverGameObject() { return pointerOverGameObject; }
		public bool IsPointerOverGameObject(int pointerId) { return pointerOverGameObject; }
		/// <summary>
		/// This stub only stores the new selection, unlike Unity, which also sends OnDeselect to
		/// the previously selected object and OnSelect to the new one.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected)
		{
			if (alreadySelecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
			alreadySelecting = true;
			currentSelectedGameObject = selected;
			alreadySelecting = false;
		}
	}

	public class BaseEventData
	{
		EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public GameObject selectedObject { get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; } }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position;
		public bool dragging;
		public Camera pressEventCamera;
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, BeginDrag, EndDrag }

	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IEndDragHandler
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();
		void Execute(EventTriggerType id, BaseEventData data) { foreach (Entry e in triggers.ToArray()) if (e.eventID == id && e.callback != null) e.callback.Invoke(data); }
		public void OnPointerEnter(PointerEventData d) { Execute(EventTriggerType.PointerEnter, d); }
		public void OnPointerExit(PointerEventData d) { Execute(EventTriggerType.PointerExit, d); }
		public void OnPointerDown(PointerEventData d) { Execute(EventTriggerType.PointerDown, d); }
		public void OnPointerUp(PointerEventData d) { Execute(EventTriggerType.PointerUp, d); }
		public void OnPointerClick(PointerEventData d) { Execute(EventTriggerType.PointerClick, d); }
		public void OnBeginDrag(PointerEventData d) { Execute(EventTriggerType.BeginDrag, d); }
		public void OnEndDrag(PointerEventData d) { Execute(EventTriggerType.EndDrag, d); }
	}
}
