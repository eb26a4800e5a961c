// Stands in for UnityEngine.EventSystems: UIBehaviour, EventSystem, the event data types, RaycastResult and the
// pointer/drag handler interfaces. Headless: UI has no layout, so the pointer hovers a UI object only where a host names
// it for a frame (EventSystem.UnderPointer); RaycastAll finds that one or nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
		public bool IsDestroyed() => this == null;
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();
		static EventSystem s_Current;

		/// <summary>The most recently enabled event system (or the one set).</summary>
		public static EventSystem current
		{
			get
			{
				if (s_Current == null)
				{
					s_Systems.RemoveAll(s => s == null);
					s_Current = s_Systems.Count > 0 ? s_Systems[s_Systems.Count - 1] : null;
				}
				return s_Current;
			}
			set => s_Current = value;
		}

		public GameObject currentSelectedGameObject { get; private set; }
		public GameObject firstSelectedGameObject { get; set; }
		public bool sendNavigationEvents { get; set; } = true;
		public int pixelDragThreshold { get; set; } = 10;
		/// <summary>
		/// Always false; Unity gives true while SetSelectedGameObject is running.
		/// </summary>
		public bool alreadySelecting => false;

		protected virtual void OnEnable()
		{
			s_Systems.Remove(this);
			s_Systems.Add(this);
			s_Current = this;
		}

		protected virtual void OnDisable()
		{
			s_Systems.Remove(this);
			if (s_Current == this) s_Current = null;
		}

		/// <summary>
		/// Only stores the object; Unity also sends deselect and select events to the old and new
		/// objects.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { currentSelectedGameObject = selected; }

		/// <summary>Set by a host around the frames of a press: the UI object under the finger (null: none).</summary>
		public static GameObject UnderPointer;

		/// <summary>The UI object a host names under the pointer, where it is active; otherwise none.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			if (UnderPointer != null && UnderPointer.activeInHierarchy)
				raycastResults.Add(new RaycastResult { gameObject = UnderPointer, screenPosition = eventData.position });
		}

		public bool IsPointerOverGameObject() => UnderPointer != null && UnderPointer.activeInHierarchy;
		/// <summary>
		/// pointerId is ignored; Unity checks only the pointer with that id.
		/// </summary>
		public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();
	}

	public abstract class AbstractEventData
	{
		protected bool m_Used;
		public virtual bool used => m_Used;
		public virtual void Use() { m_Used = true; }
		public virtual void Reset() { m_Used = false; }
	}

	public class BaseEventData : AbstractEventData
	{
		readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }

		public GameObject selectedObject
		{
			get => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
			set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public int pointerId { get; set; } = -1;
		public int clickCount { get; set; }
		public float clickTime { get; set; }
		public bool dragging { get; set; }
		public bool eligibleForClick { get; set; }
		public InputButton button { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		/// <summary>
		/// module is a Camera in this stub; in Unity it is a BaseRaycaster, and these properties
		/// give that raycaster's eventCamera.
		/// </summary>
		public Camera enterEventCamera => pointerCurrentRaycast.module;
		public Camera pressEventCamera => pointerPressRaycast.module;
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
		public Camera module { get; set; }
		public float distance;
		public int index;
		public int depth;
		public int sortingLayer;
		public int sortingOrder;
		public Vector3 worldPosition;
		public Vector3 worldNormal;
		public Vector2 screenPosition;
		public bool isValid => gameObject != null;
		public void Clear() { this = default; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
