// Stand-in for the Unity engine: UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.UI,
// with what the scripts call. Clicks and drags reach these parts through the handler interfaces,
// as the engine's event system delivers them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	/// <summary>Listeners are called in the order added; one whose object is destroyed is skipped.</summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		List<Delegate> calls = new List<Delegate>();
		protected void Add(Delegate call) { calls.Add(call); }
		protected void Remove(Delegate call) { calls.Remove(call); }
		protected IEnumerable<T> Calls<T>() where T : Delegate
		{
			foreach (T call in calls.ToArray())
				if (!(call.Target is Object o) || o) yield return call;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (UnityAction call in Calls<UnityAction>()) call(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in Calls<UnityAction<T0>>()) call(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> call in Calls<UnityAction<T0, T1>>()) call(arg0, arg1); }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 delta;
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		/// <summary>
		/// This is a plain field, unlike Unity's fillAmount property, which clamps the value to
		/// 0..1.
		/// </summary>
		public float fillAmount = 1;
	}

	public class Text : Graphic { public string text = ""; }
	public class Outline : MonoBehaviour { }

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		protected bool Clickable { get { return isActiveAndEnabled && interactable; } }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public void OnPointerClick(PointerEventData eventData) { if (Clickable) onClick.Invoke(); }
	}

	/// <summary>Raises onValueChanged when isOn changes; in a group one toggle stays on.</summary>
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		ToggleGroup toggleGroup;

		public ToggleGroup group
		{
			get { return toggleGroup; }
			set
			{
				if (toggleGroup != null) toggleGroup.toggles.Remove(this);
				toggleGroup = value;
				if (value == null) return;
				value.toggles.Add(this);
				if (on && isActiveAndEnabled) value.NotifyToggleOn(this);
			}
		}

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (toggleGroup != null && toggleGroup.isActiveAndEnabled && isActiveAndEnabled
					&& (on || !toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff))
				{
					on = true;
					toggleGroup.NotifyToggleOn(this);
				}
				if (on == value) onValueChanged.Invoke(on);
			}
		}

		public void OnPointerClick(PointerEventData eventData) { if (Clickable) isOn = !isOn; }
	}

	public class ToggleGroup : MonoBehaviour
	{
		public bool allowSwitchOff;
		internal List<Toggle> toggles = new List<Toggle>();
		internal bool AnyTogglesOn() { return toggles.Exists(t => t.isOn); }
		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in toggles.ToArray())
				if (t != toggle) t.isOn = false;
		}
	}

	/// <summary>
	/// This is a plain field. Unity's Slider.value is clamped to minValue..maxValue and raises
	/// onValueChanged when it changes, and neither happens here.
	/// </summary>
	public class Slider : Selectable { public float value; }

	/// <summary>A horizontal scroll: a drag moves the content; after release it glides and slows.</summary>
	public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public Vector2 velocity;
		public float decelerationRate = 0.135f;
		bool dragging;
		float lastX;

		public void StopMovement() { velocity = Vector2.zero; }
		public void OnBeginDrag(PointerEventData eventData) { dragging = true; }
		public void OnEndDrag(PointerEventData eventData) { dragging = false; }
		public void OnDrag(PointerEventData eventData)
		{
			// The raw pointer delta moves the content one for one and only along x. Unity's
			// ScrollRect also keeps the content within its bounds, by default with an elastic
			// pull-back, and this stub does not.
			content.localPosition += new Vector3(eventData.delta.x, 0, 0);
		}

		void LateUpdate()
		{
			float dt = Time.deltaTime;
			if (dt <= 0) return;
			if (dragging)
				velocity.x = Mathf.Lerp(velocity.x, (content.localPosition.x - lastX) / dt, dt * 10);
			else if (velocity.x != 0)
			{
				velocity.x *= Mathf.Pow(decelerationRate, dt);
				if (Mathf.Abs(velocity.x) < 1) velocity.x = 0;
				content.localPosition += new Vector3(velocity.x * dt, 0, 0);
			}
			lastX = content.localPosition.x;
		}
	}
}
