/*
 * A draggable plate that merges its dish with another container's dish. While something is dragged
 * over it, OnEnter highlights the plate only if the menu card recognizes the combined ingredients.
 * On drop, OnPut asks the menu card to build that dish, replaces the plate's food with it and
 * empties the other container through OnUse. Pausing during a hold stops the drag and returns the
 * dish.
 */
using UnityEngine;
using UnityEngine.Events;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck {
	public class BasicPlate : MovableContainer {
		protected UnityEvent onPutEvent = new UnityEvent();

		public override void Awake() {
			base.Awake();
			ownerPosition = transform.position;
		}

		public override void OnPut(EventSystem eventSystem) {
			Container container = eventSystem.gameObject.GetComponent<Container>();
			// The other container is emptied only when a dish was actually created, and the
			// highlight is cleared either way.
			if(container != null && container.foodContainer != null && CombineDishes(container.foodContainer)) {
				onPutEvent.Invoke();
				container.OnUse();
			}
			SetHighlight(false);
		}

		public override void OnDrag() {
			if(foodContainer != null) {
				foodContainer.SetSortingLayer(HOLD_LAYER);
			}
		}

		public override void OnHold(float holdTime) {
			if(BMGameplayManager.pause) {
				StopEventSystem();
				ResetDishPosition();
				return;
			}
			if(foodContainer != null) {
				foodContainer.transform.position = GetTouchPosition();
			}
		}

		public override void OnUse() {
			base.OnUse();
			if(foodContainer != null) {
				Destroy(foodContainer.gameObject);
				foodContainer = null;
			}
		}

		public override void OnEnter() {
			EventSystem eventSystem = EventSystem.GetDragEventSystem();
			// Ignores hovering by the plate itself and any hover while no drag is active.
			if(BMGameplayManager.pause || eventSystem == null || eventSystem == this) {
				return;
			}
			Container container = eventSystem.gameObject.GetComponent<Container>();
			if(container == null || container.foodContainer == null) {
				return;
			}
			PrepareTempIngredients(container.foodContainer);
			if(BMMenuCard.GetInstance().FindDish(BMFoodContainer.GetTempContainer(tempIngredients))) {
				SetHighlight(true);
			}
		}

		public override void OnExit() {
			SetHighlight(false);
		}

		public override void Update() {
			if(BMGameplayManager.pause) {
				return;
			}
			base.Update();
		}

		protected virtual bool CombineDishes(BMFoodContainer foodContainer) {
			if(foodContainer == null) {
				return false;
			}
			PrepareTempIngredients(foodContainer);
			// The combination uses the shared buffer: this plate's ingredients first, then the
			// other container's.
			return CreateDish(BMFoodContainer.GetTempContainer(tempIngredients));
		}

		protected bool CreateDish(BMFoodContainer foodContainer) {
			if(foodContainer == null) {
				return false;
			}
			GameObject dish = BMMenuCard.GetInstance().CreateDish(foodContainer);
			if(dish != null) {
				// The old dish is destroyed only after a new one exists, so a rejected combination
				// keeps it.
				if(this.foodContainer != null) {
					Destroy(this.foodContainer.gameObject);
				}
				this.foodContainer = dish.GetComponent<BMFoodContainer>();
				ResetDishPosition();
				return true;
			}
			return false;
		}

		public UnityEvent GetOnPutEvent() {
			return onPutEvent;
		}

		public override void RemoveAllListeners() {
			base.RemoveAllListeners();
			onPutEvent.RemoveAllListeners();
		}
	}
}
