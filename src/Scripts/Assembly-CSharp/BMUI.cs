/*
 * A shop button that buys one candy per click. It charges the candy cost and counts the purchase
 * in shared static career state, then disables itself once the count reaches the maximum or the
 * player can no longer afford another. A fill bar shows one active child per candy owned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GalleNo.FoodTruck {
    [RequireComponent(typeof(Button))]
    public class BuyCandyBtn : MonoBehaviour {
        public Transform fillBar;
        public Text priceText;

        public void Awake() {
            priceText.text = BMUserCareer.candyCost.ToString();
            CheckIfMaximum();
            UpdateBar();
        }

        public void BuyCandy() {
            SoundsManager.PlaySound(SoundsName.menu1);
            BMUserCareer.candyCurrNum++;
            UserCareer.Instance.TakeMoney(BMUserCareer.candyCost);
            CheckIfMaximum();
            UpdateBar();
        }

        /// <summary>
        /// Returns true when it has just made the button non-interactable; nothing in this file
        /// sets it back to interactable.
        /// </summary>
        private bool CheckIfMaximum() {
            if (BMUserCareer.candyCurrNum >= BMUserCareer.candyMaxNum || BMUserCareer.candyCost > UserCareer.Instance.Money) {
                GetComponent<Button>().interactable = false;
            } else {
                return false;
            }
            return true;
        }

        private void UpdateBar() {
            for (int i = 0; i < fillBar.childCount; i++) {
                // Child i is shown when more than i candies are owned; with 2 candies, children 0
                // and 1 are active and the rest are hidden.
                bool newState = BMUserCareer.candyCurrNum > i;
                fillBar.GetChild(i).gameObject.SetActive(newState);
            }
        }
    }
}
