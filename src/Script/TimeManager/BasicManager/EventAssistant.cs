/*
 * Forwards a mouse press to the nearest usable EventSystem around the touch point, then sends the
 * following drag and release to that same object until release clears it; hover messages are
 * ignored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.TimeManagers {
	public class EventAssistant : InputSystem {
		private const float SEARCH_DISTANCE = 5f;
		private EventSystem eventSystem;

		public sealed override void OnMouseDown() {
			eventSystem = null;
			List<EventSystem> list = EventSystem.GetEventsList();
			Vector3 touch = EventSystem.GetTouchPosition();
			float distance = 0f;
			foreach(EventSystem evnt in list) {
				// Skips objects that are missing, hidden, inactive, paused or without a 2D
				// collider.
				if(evnt == null || !evnt.gameObject.activeInHierarchy || !evnt.gameObject.activeSelf ||
					!evnt.IsActive() || evnt.IsPaused() || evnt.GetCollider2D() == null) {
					continue;
				}
				float dist = (evnt.transform.position - touch).sqrMagnitude;
				// This compares squared distance, so 5 means a radius of about 2.24 world units.
				if(dist > SEARCH_DISTANCE) {
					continue;
				}
				if(distance <= 0f || distance > dist) {
					distance = dist;
					eventSystem = evnt;
				}
			}
			if(eventSystem != null) {
				eventSystem.OnMouseDown();
			}
		}

		public sealed override void OnMouseDrag() {
			if(eventSystem != null) {
				eventSystem.OnMouseDrag();
			}
		}

		public sealed override void OnMouseUp() {
			if(eventSystem != null) {
				eventSystem.OnMouseUp();
				eventSystem = null;
			}
		}

		public sealed override void OnMouseEnter() {}
		public sealed override void OnMouseExit() {}
		public sealed override void OnMouseOver() {}
	}
}
