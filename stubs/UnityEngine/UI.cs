// Stand-in for the Unity engine (not available here): the UI elements, UnityEvent and the pointer events.
// Nothing is drawn; the elements hold what the scripts set, and the Host reads and clicks them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Read and written straight through localPosition, as this stub has no anchors. In Unity
		/// the anchored position is measured from the anchor reference point, so it matches
		/// localPosition only when that point is the parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T>(T arg);
	/// <summary>Listeners set in the scene (persistent: a target and a method name) and listeners added by code.</summary>
	[Serializable]
	public class UnityEvent
	{
		[Serializable] public class Call { public Object target; public string method; public object argument; }
		public List<Call> persistent = new List<Call>();
		[NonSerialized] List<UnityAction> mListeners = new List<UnityAction>();
		public void AddListener(UnityAction a) { (mListeners ??= new List<UnityAction>()).Add(a); }
		public void RemoveListener(UnityAction a) { mListeners?.Remove(a); }
		public void RemoveAllListeners() { mListeners?.Clear(); }
		public void AddPersistent(Object target, string method, object argument = null) { persistent.Add(new Call { target = target, method = method, argument = argument }); }
		public void Invoke()
		{
			foreach (Call c in persistent.ToList())
				if (c.target is MonoBehaviour mb && mb) Engine.Call(mb, c.method, c.argument);
				else if (c.target is GameObject go && go) go.SendMessage(c.method, c.argument);
			foreach (UnityAction a in (mListeners ?? new List<UnityAction>()).ToList()) a();
		}
	}
	[Serializable]
	public class UnityEvent<T>
	{
		[NonSerialized] List<UnityAction<T>> mListeners = new List<UnityAction<T>>();
		public List<UnityEvent.Call> persistent = new List<UnityEvent.Call>();
		public void AddListener(UnityAction<T> a) { (mListeners ??= new List<UnityAction<T>>()).Add(a); }
		public void RemoveListener(UnityAction<T> a) { mListeners?.Remove(a); }
		public void RemoveAllListeners() { mListeners?.Clear(); }
		public void AddPersistent(Object target, string method) { persistent.Add(new UnityEvent.Call { target = target, method = method }); }
		public void Invoke(T v)
		{
			foreach (UnityEvent.Call c in persistent.ToList()) if (c.target is MonoBehaviour mb && mb) Engine.Call(mb, c.method, v);
			foreach (UnityAction<T> a in (mListeners ?? new List<UnityAction<T>>()).ToList()) a(v);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public Material material;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
	public class Selectable : Behaviour { public bool interactable = true; }
	public class Text : Graphic
	{
		public string text = "";
	}
	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public Type type;
		public float fillAmount = 1f;
		public void SetNativeSize() { if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size; }
	}
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>A click as the event system delivers it.</summary>
		public void Press() { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}
	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool mIsOn;
		public bool isOn { get { return mIsOn; } set { if (mIsOn == value) return; mIsOn = value; onValueChanged.Invoke(value); } }
		public void Press() { if (isActiveAndEnabled && interactable) isOn = !isOn; }
	}
	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f, maxValue = 1f;
		float mValue;
		public float value { get { return mValue; } set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == mValue) return; mValue = v; onValueChanged.Invoke(v); } }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public int pointerId;
		public Vector2 position, delta, pressPosition;
		public bool dragging;
	}
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }
	public class EventTrigger : MonoBehaviour
	{
		public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }
		[Serializable] public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData> { }
		[Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
		public List<Entry> triggers = new List<Entry>();
		/// <summary>Fires the entries of one kind, as the event system does.</summary>
		public void Fire(EventTriggerType type, BaseEventData data) { foreach (Entry e in triggers.Where(t => t.eventID == type).ToList()) e.callback.Invoke(data); }
	}
}
