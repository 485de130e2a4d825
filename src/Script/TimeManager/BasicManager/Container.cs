using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using GalleNo.FoodTruck;

namespace GalleNo.TimeManagers {
	public abstract class Container : EventSystem {
		private UnityEvent onUseEvent = new UnityEvent();
		public BMFoodContainer foodContainer { get; protected set; }
		public string containerName;
		public int layer;
		public bool flip;
		protected Vector3 defaultScale;
		protected static List<BMIngredient> tempIngredietns = new List<BMIngredient>(10);
		public float scale = 1f;

		public override void Awake() {
			base.Awake();
			defaultScale = transform.localScale;
		}

		public virtual void OnUse() {
			onUseEvent.Invoke();
		}

		protected virtual void PrepareTempIngredients(BMFoodContainer foodContainer) {
			tempIngredietns.Clear();
			if(this.foodContainer != null) {
				foreach(BMIngredient ing in this.foodContainer.GetIngredients()) {
					tempIngredietns.Add(ing);
				}
			}
			if(foodContainer != null) {
				foreach(BMIngredient ing in foodContainer.GetIngredients()) {
					tempIngredietns.Add(ing);
				}
			}
		}

		protected virtual void SetHighlight(bool active) {
			float scale = active ? 1.1f : 1f;
			if(foodContainer != null) {
				foodContainer.transform.localScale = Vector3.one * this.scale * foodContainer.GetScale() * scale;
				if(flip) {
					foodContainer.transform.localScale = Vector3.Scale(foodContainer.transform.localScale, new Vector3(-1f, 1f, 1f));
				}
				transform.localScale = defaultScale;
			}
			else {
				transform.localScale = defaultScale * scale;
			}
		}

		public UnityEvent GetOnUseEvent() {
			return onUseEvent;
		}

		public override void RemoveAllListeners() {
			base.RemoveAllListeners();
			onUseEvent.RemoveAllListeners();
		}
	}
}
