using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {
    // An item of a shop list: its toggle selects it (one at a time among its siblings)
    // and shows it on the shop card, if it has one.
    public class ShopScrollItem : MonoBehaviour {
        public Toggle toggle;
        public ShopCard card;

        public virtual void Awake() {
            GetToggle().onValueChanged.AddListener(OnToggle);
        }

        public Toggle GetToggle() {
            if (toggle == null) {
                toggle = GetComponent<Toggle>();
            }
            return toggle;
        }

        void OnToggle(bool isOn) {
            if (!isOn) {
                return;
            }

            if (transform.parent != null) {
                foreach (Transform sibling in transform.parent) {
                    ShopScrollItem item = sibling.GetComponent<ShopScrollItem>();
                    if (item != null && item != this && item.GetToggle().isOn) {
                        item.GetToggle().isOn = false;
                    }
                }
            }

            Select();
        }

        protected virtual void Select() {
            if (card != null) {
                card.Reset();
                card.item = this;
            }
        }
    }
}
