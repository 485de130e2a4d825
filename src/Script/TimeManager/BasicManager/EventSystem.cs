/*
 * Turns raw mouse and touch callbacks into gesture hooks that subclasses override: click, double
 * click, hold, move, wipe, swipe, mix and drop. Each instance joins a shared static list on Awake,
 * and static fields track the object being dragged and the object under it, so releasing a drag
 * can call OnPut on the target. Drag and release do nothing unless OnMouseDown set isClicked
 * first. An inactive instance skips its hooks but still keeps its drag and timing bookkeeping.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace GalleNo.TimeManagers {
	public abstract class EventSystem : InputSystem {
		public const int HOLD_LAYER = 500;	//holding layer
		public const float MOVE_SPEED = 30f;
		private const float DOUBLE_CLICK_DELAY = 0.8f;
		private const float SWIPE_DELAY = 0.8f;

		/// <summary>
		/// Holds every instance that has run Awake; EventAssistant, SetActiveAll and SetPauseAll
		/// read it.
		/// </summary>
		private static List<EventSystem> eventsList = new List<EventSystem>();
		private static Camera mainCamera;
		private static EventSystem dragEventSystem;
		/// <summary>
		/// Holds the object the current drag is over. OnMouseEnter sets it, and it stays set for
		/// two seconds after exit.
		/// </summary>
		private static EventSystem belowEventSystem;
		private UnityEvent onClickEvent = new UnityEvent();
		private Collider2D coll2D;
		private bool active = true;
		private float clickTime;
		private float holdTime;
		private Vector3 wipePoint;
		private Vector3 mixPoint;
		private float mixAngle;
		private static Vector3 touchPosition;
		private bool isClicked;
		/// <summary>
		/// Only stored here; EventAssistant skips paused instances when it picks a target.
		/// </summary>
		protected bool pause;

		public virtual void Awake() {
			eventsList.Add(this);
			coll2D = gameObject.GetComponent<Collider2D>();
		}

		public sealed override void OnMouseDown() {
			isClicked = true;
			float time = Time.realtimeSinceStartup;
			holdTime = time;
			if(active) {
				OnClick();
				onClickEvent.Invoke();
			}
			// A second press within 0.8 s counts as a double click. Resetting clickTime to 0 stops
			// a third quick press from counting again.
			if(time < clickTime + DOUBLE_CLICK_DELAY) {
				if(active) {
					OnDoubleClick();
				}
				clickTime = 0f;
			}
			else {
				clickTime = time;
			}
			if(active) {
				OnDrag();
			}
			dragEventSystem = this;
			mixPoint = wipePoint = GetTouch();
			// A negative angle marks that no mix angle has been measured yet for this drag.
			mixAngle = -1f;
		}

		public sealed override void OnMouseDrag() {
			if(!isClicked) {
				return;
			}
			if(active) {
				OnHold(Time.realtimeSinceStartup - holdTime);
			}
			Vector3 currentTouch = GetTouch();
			Vector3 worldPos = GetCamera().ScreenToWorldPoint(currentTouch);
			worldPos.z = 0f;
			if(active) {
				OnMove(worldPos);
			}

			//distance from point to point
			Vector3 wipe = currentTouch - wipePoint;
			wipe.z = 0f;
			if(active) {
				// The per-frame movement in screen pixels is divided by dpi, so the wipe is in
				// inches.
				OnWipe(wipe / GetDpi());
			}
			wipePoint = currentTouch;

			// mixPoint trails the touch and stays within half an inch on each axis. With dpi 100,
			// a touch at x 80 pulls a mixPoint at x 0 to x 30.
			float dpi = GetDpi() * 0.5f;
			if(Mathf.Abs(mixPoint.x - currentTouch.x) > dpi) {
				mixPoint.x = currentTouch.x + (currentTouch.x > mixPoint.x ? -dpi : dpi);
			}
			if(Mathf.Abs(mixPoint.y - currentTouch.y) > dpi) {
				mixPoint.y = currentTouch.y + (currentTouch.y > mixPoint.y ? -dpi : dpi);
			}
			mixPoint.z = currentTouch.z;
			float angle = ToAngle(currentTouch - mixPoint);
			// On the first drag frame both angles are equal, so the change is 0.
			if(mixAngle < 0f) {
				mixAngle = angle;
			}
			if(active) {
				OnMix(AngleDistance(mixAngle, angle));
			}
			mixAngle = angle;
		}

		public sealed override void OnMouseEnter() {
			if(belowEventSystem != null) {
				belowEventSystem.CancelInvoke("RemoveBelowEventSystem");
				belowEventSystem = null;
			}
			if(dragEventSystem != null) {
				belowEventSystem = this;
			}
			if(active) {
				OnEnter();
			}
		}

		public sealed override void OnMouseExit() {
			if(active) {
				OnExit();
			}
			if(belowEventSystem != null && belowEventSystem == this) {
				// Clearing is delayed, so a release up to two seconds after leaving still puts
				// onto this object. The next OnMouseEnter cancels the pending clear.
				Invoke("RemoveBelowEventSystem", 2f);
			}
		}

		private void RemoveBelowEventSystem() {
			if(belowEventSystem != null && belowEventSystem == this) {
				belowEventSystem = null;
			}
		}

		public sealed override void OnMouseOver() {
			if(active) {
				OnOver();
			}
		}

		public sealed override void OnMouseUp() {
			if(!isClicked) {
				return;
			}
			// Only a release within 0.8 s of the press counts as a swipe. Its direction runs from
			// the object's screen position to the touch, in inches.
			if(Time.realtimeSinceStartup < holdTime + SWIPE_DELAY) {
				Vector3 direction = GetTouch() - GetCamera().WorldToScreenPoint(transform.position);
				direction.z = 0f;
				if(active) {
					OnSwipe(direction / GetDpi());
				}
			}
			if(dragEventSystem == this) {
				// OnPut on the target runs before this object's own OnDrop.
				if(belowEventSystem != null && belowEventSystem.active) {
					belowEventSystem.OnPut(this);
				}
				dragEventSystem = null;
			}
			if(active) {
				OnDrop();
			}
			holdTime = 0f;
			isClicked = false;
		}

		public static void Init() {
			eventsList.Clear();
		}

		public static void SetActiveAll(bool active) {
			foreach(EventSystem evnt in eventsList) {
				evnt.SetActive(active);
			}
		}

		public static void SetPauseAll(bool pause) {
			foreach(EventSystem evnt in eventsList) {
				evnt.SetPause(pause);
			}
		}

		public static List<EventSystem> GetEventsList() {
			return eventsList;
		}

		public static EventSystem GetDragEventSystem() {
			return dragEventSystem;
		}

		private static Vector3 GetTouch() {
			return Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
		}

		public static Vector3 GetTouchPosition() {
			touchPosition = GetCamera().ScreenToWorldPoint(GetTouch());
			touchPosition.z = 0f;
			return touchPosition;
		}

		private float ToAngle(Vector3 direction) {
			float result = Vector3.Angle(Vector3.right, direction);
			// Vector3.Angle gives 0 to 180, so directions below the x axis are mirrored: (0,-1)
			// gives 90 and becomes 270.
			return direction.y >= 0f ? result : 360f - result;
		}

		private float AngleDistance(float a, float b) {
			float result = a - b;
			// Wraps the difference into -180..180: a 350 and b 10 gives 340, which is returned as
			// -20.
			return result >= 0f ? result > 180f ? result - 360f : result : result < -180f ? result + 360f : result;
		}

		private float GetDpi() {
			// Screen.dpi is 0 when unknown, so 100 is used instead.
			return Screen.dpi <= 0f ? 100f : Screen.dpi;
		}

		public static Camera GetCamera() {
			return mainCamera != null ? mainCamera : Camera.main;
		}

		public static void SetCamera(Camera camera) {
			mainCamera = camera;
		}

		public void StopEventSystem() {
			if(dragEventSystem == this) {
				dragEventSystem = null;
				belowEventSystem = null;
			}
			isClicked = false;
		}

		public static void ClearEventSystem() {
			if(dragEventSystem != null) {
				// This is cleared before the forced release, so that release calls OnPut on
				// nothing.
				belowEventSystem = null;
				dragEventSystem.OnMouseUp();
				dragEventSystem = null;
			}
		}

		public void SetActive(bool active) {
			this.active = active;
		}

		public void SetPause(bool pause) {
			this.pause = pause;
		}

		public bool IsActive() {
			return active;
		}

		public bool IsPaused() {
			return pause;
		}

		public Collider2D GetCollider2D() {
			return coll2D;
		}

		public virtual void RemoveAllListeners() {
			onClickEvent.RemoveAllListeners();
		}

		public UnityEvent GetOnClickEvent() {
			return onClickEvent;
		}

		public virtual void OnEnter() {}
		public virtual void OnExit() {}
		public virtual void OnOver() {}
		public virtual void OnClick() {}
		public virtual void OnDoubleClick() {}
		public virtual void OnDrag() {}
		public virtual void OnDrop() {}
		public virtual void OnPut(EventSystem eventSystem) {}
		public virtual void OnHold(float holdTime) {}
		public virtual void OnMove(Vector3 worldPosition) {}
		public virtual void OnSwipe(Vector3 direction) {}
		public virtual void OnWipe(Vector3 direction) {}
		public virtual void OnMix(float value) {}
	}
}
