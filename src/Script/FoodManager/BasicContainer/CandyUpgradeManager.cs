/*
 * Shows only as many child objects, in order, as the current candy count.
 */
using UnityEngine;

namespace GalleNo.FoodTruck {
	public class CandyUpgradeManager : MonoBehaviour {
		private void Awake()
		{
			for (var i = 0; i < transform.childCount; i++) {
				var child = transform.GetChild (i);
				child.gameObject.SetActive(i < BMUserCareer.candyCurrNum);
			}
		}
	}
}
