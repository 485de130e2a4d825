using UnityEngine;

namespace GalleNo.FoodTruck {
    // One level of a decoration on the decoration card; the mark shows the level in use.
    public class DecorationUpgradeIcon : MonoBehaviour {
        public GameObject activeMark;

        public void SetActive(bool active) {
            if (activeMark != null) {
                activeMark.SetActive(active);
            }
        }

        public void Reset() {
            SetActive(false);
        }
    }
}
