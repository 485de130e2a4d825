/*
 * CreatorLimited whose stock mirrors the career candy count.
 */
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck {
	public class Candies : CreatorLimited {
		public override void Awake() {
			base.Awake();
            amount = BMUserCareer.candyCurrNum;
            UpdateFillAmount();
        }

		public override void OnUse() {
			// Spending also lowers the career count, never below zero.
			BMUserCareer.candyCurrNum = Mathf.Max(BMUserCareer.candyCurrNum - 1, 0);
			base.OnUse();
		}
	}
}
