/*
 * Creator whose grab sound hook plays the bread grab sound.
 */
using UnityEngine;

namespace GalleNo.FoodTruck {
	public class Bread : Creator {
		public override void OnGrabSound() {
			SoundsManager.PlaySound(SoundsName.grab_bread);
		}
	}
}
