/*
 * Holds at most one food container and gives subclasses a shared way to merge its ingredients with
 * another container's, enlarge itself or its food while highlighted, and signal use through an
 * event. Awake must run before SetHighlight, since it records the resting scale that highlighting
 * returns to.
 */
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
		/// <summary>
		/// Shared by every container and refilled by each PrepareTempIngredients call, so its
		/// contents hold only until the next call from any container.
		/// </summary>
		protected static List<BMIngredient> tempIngredients = new List<BMIngredient>(10);
		public float scale = 1f;

		public override void Awake() {
			base.Awake();
			defaultScale = transform.localScale;
		}

		public virtual void OnUse() {
			onUseEvent.Invoke();
		}

		protected virtual void PrepareTempIngredients(BMFoodContainer foodContainer) {
			tempIngredients.Clear();
			if(this.foodContainer != null) {
				foreach(BMIngredient ing in this.foodContainer.GetIngredients()) {
					tempIngredients.Add(ing);
				}
			}
			if(foodContainer != null) {
				foreach(BMIngredient ing in foodContainer.GetIngredients()) {
					tempIngredients.Add(ing);
				}
			}
		}

		protected virtual void SetHighlight(bool active) {
			float highlightScale = active ? 1.1f : 1f;
			if(foodContainer != null) {
				// With scale 1, a food scale of 0.8 and highlight on, the food becomes 0.88 on
				// every axis.
				foodContainer.transform.localScale = Vector3.one * this.scale * foodContainer.GetScale() * highlightScale;
				if(flip) {
					foodContainer.transform.localScale = Vector3.Scale(foodContainer.transform.localScale, new Vector3(-1f, 1f, 1f));
				}
				transform.localScale = defaultScale;
			}
			else {
				transform.localScale = defaultScale * highlightScale;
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
