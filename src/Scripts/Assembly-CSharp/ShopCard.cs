using UnityEngine;

namespace GalleNo.FoodTruck {
    // The card that shows the shop item selected in a shop list.
    public abstract class ShopCard : MonoBehaviour {
        [HideInInspector]
        public ShopScrollItem item;

        public abstract void Reset();
    }
}
