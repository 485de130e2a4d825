/*
 * Fills with dough through circular mixing, then accepts dragged containers whose food matches
 * requiredDishes, using up each one and stepping the corndog sprite. size counts the items placed
 * and is capped by the sprite array length. Mixing works only while size is 0, and dragging from
 * it works only while size is above 0.
 */
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck {
	public class CornCake : Creator {
		public BMFoodContainer requiredDishes;
		public SpriteRenderer corndogRenderer;
		public Sprite[] conrdogSprite;
		protected float amount;
		protected int size;
		protected UnityEvent onPutEvent = new UnityEvent();
		public int maxAmount = 10;

		public override void Awake() {
			base.Awake();
			amount = maxAmount = Mathf.Max(maxAmount, 1);
			size = 0;
			UpdateRenderer();
		}

		public override void OnPut(TimeManagers.EventSystem eventSystem) {
			// Needs at least one unit of dough and room for another sprite step.
			if(amount < 1f || size >= conrdogSprite.Length) {
				return;
			}
			TimeManagers.Container container = eventSystem.gameObject.GetComponent<TimeManagers.Container>();
			if(container != null && container.foodContainer != null) {
				if(!requiredDishes.CompareIngredients(container.foodContainer, true)) {
					return;
				}
				container.OnUse();
				size ++;
				SoundsManager.PlaySound(SoundsName.roll_got_wet);
				UpdateRenderer();
				onPutEvent.Invoke();
			}
		}

		public override void OnUse() {
			base.OnUse();
			size = Mathf.Max(size - 1, 0);
			UpdateRenderer();
		}

		public override void OnDrag() {
			if(BMGameplayManager.pause || size <= 0) {
				return;
			}
			base.OnDrag();
		}

		public override void OnEnter() {
			TimeManagers.EventSystem eventSystem = TimeManagers.EventSystem.GetDragEventSystem();
			if(BMGameplayManager.pause || eventSystem == null || eventSystem == this) {
				return;
			}
			// Highlights only when a drop would pass the same checks OnPut makes.
			if(amount < 1f || size >= conrdogSprite.Length) {
				return;
			}
			TimeManagers.Container container = eventSystem.gameObject.GetComponent<TimeManagers.Container>();
			if(container == null || container.foodContainer == null) {
				return;
			}
			if(!requiredDishes.CompareIngredients(container.foodContainer, true)) {
				return;
			}
			SetHighlight(true);
		}

		public override void OnExit() {
			SetHighlight(false);
		}

		public override void OnMix(float value) {
			if(size > 0) {
				return;
			}
			// Adds the mix angle change times 0.2 times deltaTime: a 90 degree turn in a 0.02 s
			// frame adds 0.36.
			amount += Mathf.Abs(value) * 0.2f * Time.deltaTime;
			amount = Mathf.Clamp(amount, 0f, maxAmount);
			UpdateRenderer();
		}

		protected virtual void UpdateRenderer() {
			// Size n shows sprite n-1, and size 0 shows none.
			corndogRenderer.sprite = size > 0 ? conrdogSprite[size - 1] : null;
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
