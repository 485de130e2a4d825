/*
 * On drop, glides the food container back to ownerPosition frame by frame, then snaps it there and
 * restores its scale, flip and sorting layer.
 */
using UnityEngine;
using GalleNo.FoodTruck;

namespace GalleNo.TimeManagers {
	public class MovableContainer : Container {
		protected Vector3 ownerPosition;
		protected Vector3 moveDirection;
		protected bool moveActive;
		
		public override void OnDrop() {
			if(foodContainer != null) {
				moveDirection = ownerPosition - foodContainer.transform.position;
				if(moveDirection.x != 0f || moveDirection.y != 0f) {
					moveDirection.Normalize();
					// The absolute components act as per-axis speed weights: going from (3,4) back
					// to (0,0) gives 0.6 on x and 0.8 on y. A zero offset starts no move.
					moveDirection.x = Mathf.Abs(moveDirection.x);
					moveDirection.y = Mathf.Abs(moveDirection.y);
					moveActive = true;
				}
			}
		}

		public virtual void Update() {
			if(moveActive && foodContainer != null) {
				Vector3 pos = foodContainer.transform.position;
				pos.x = QuamelixUtility.Lerp(pos.x, ownerPosition.x, moveDirection.x * MOVE_SPEED * Time.deltaTime);
				pos.y = QuamelixUtility.Lerp(pos.y, ownerPosition.y, moveDirection.y * MOVE_SPEED * Time.deltaTime);
				pos.z = ownerPosition.z;
				foodContainer.transform.position = pos;
				// Unity's Vector3 equality is approximate, so the move ends once pos is within a
				// tiny distance, and ResetDishPosition then snaps it exactly.
				if(pos == ownerPosition) {
					moveActive = false;
					ResetDishPosition();
				}
			}
		}

		protected virtual void ResetDishPosition() {
			if(foodContainer == null)
				return;
			moveActive = false;
			foodContainer.transform.position = ownerPosition;
			foodContainer.transform.localScale = Vector3.one * scale * foodContainer.GetScale() * foodContainer.GetScaleInUse();
			if(flip) {
				foodContainer.transform.localScale = Vector3.Scale(foodContainer.transform.localScale, new Vector3(-1f, 1f, 1f));
			}
			foodContainer.SetSortingLayer(layer);
		}
	}
}
