/*
 * A shop card for a decoration item that lets the player pick among its upgrade levels. Picking a
 * level that is already available makes it current at once and hides the price. Picking a locked
 * level shows its price, with an upgrade button enabled only if the player can afford it;
 * UpgradeAction then buys the remembered selection. Either way, the preview shows the matching
 * scenery objects. Reset clears the item, icons and price and returns every preview to the saved
 * levels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GalleNo.FoodTruck {
    public class DecorationCard : ShopCard {
        public Button upgradeButton;
        public Text price;
        public Image coins;
        public List<DecorationUpgradeIcon> upgrades;

        private int selectId;
        /// <summary>
        /// Static, so every card shares it; Reset sets it back to false.
        /// </summary>
        public static bool activeButtonSound = false;

        // upgrades preview
        [Space(30)]
        [Header("Preview")]
        public GameObject[] environmentUpgrades;
        public GameObject[] chairsUpgrades;
        public GameObject[] umbrellasUpgrades;
        public GameObject[] fenceUpgrades;
        public GameObject[] plantsUpgrades;

        public DecorationUpgradeIcon AddUpgrade() {
            // Falls back to the last icon when every icon is already active, so that icon is
            // reused and shown again.
            DecorationUpgradeIcon icon = this.upgrades[this.upgrades.Count - 1];
            for (int i = 0; i < this.upgrades.Count; i++) {
                if (!this.upgrades[i].gameObject.activeSelf) {
                    icon = this.upgrades[i];
                    break;
                }
            }
            icon.gameObject.SetActive(true);
            return icon;
        }

        public void SetPrice(float price) {
            this.coins.enabled = true;
            this.price.enabled = true;
            this.price.text = "" + price.ToCoins();
            this.upgradeButton.gameObject.SetActive(true);
            // Example: a price of 200 with 150 coins leaves the button visible but not clickable.
            this.upgradeButton.interactable = (price <= UserCareer.Instance.Money);
        }

        public void HidePrice() {
            this.coins.enabled = false;
            this.price.enabled = false;
            this.upgradeButton.interactable = false;
            this.upgradeButton.gameObject.SetActive(false);
        }

        public void ResetUpgrades() {
            foreach (DecorationUpgradeIcon icon in this.upgrades) {
                icon.Reset();
                icon.gameObject.SetActive(false);
            }
        }

        public void SelectUpgrade(int id) {
            // Uses an exact type match, so an item of any type derived from DecorationItem is
            // ignored.
            if (this.item == null || this.item.GetType() != typeof(DecorationItem)) return;
            DecorationItem decorationItem = (DecorationItem)this.item;
            BMDecorationParam param = decorationItem.GetParam();

            // Stored for UpgradeAction, which buys this level if the player confirms.
            this.selectId = id;

            if (param.IsAvailable(id)) {
                // hide button price
                this.HidePrice();
                // turn on current upgrades
                for (int i = 0; i < this.upgrades.Count; i++) {
                    // Only icons already shown through AddUpgrade are toggled, so hidden slots
                    // stay hidden.
                    if (this.upgrades[i].gameObject.activeSelf) {
                        this.upgrades[i].SetActive(i == id);
                    }
                }
                param.SetCurrentLevel(id); // set current upgrade
                this.SetPreview(decorationItem.decorationId, id);
            } else {
                this.SetPrice(param.GetUpgradePrice(id)); // upgrade button to confirm upgrade
                this.SetPreview(decorationItem.decorationId, id);
            }
        }

        public virtual void UpgradeAction() {
            if (this.item != null && this.item.GetType() == typeof(DecorationItem))
                ((DecorationItem)this.item).Upgrade(selectId);
            BMDecorationScreen.UpdateProgress();
        }

        private void SetPreview(int type, int level) {
            if (type == BMDecorationParam.Wall) {
                // The wall preview ignores the chosen level and uses completed levels instead:
                // 0–14 gives 0, 15–29 gives 1, and 45 or more is capped at 3.
                SetPreviewUpgrade(this.environmentUpgrades, Mathf.Min(BMUserCareer.GetCompletedLevels() / 15, 3));
            } else if (type == BMDecorationParam.Chairs) {
                SetPreviewUpgrade(this.chairsUpgrades, level);
            } else if (type == BMDecorationParam.Umbrellas) {
                SetPreviewUpgrade(this.umbrellasUpgrades, level);
            } else if (type == BMDecorationParam.Fence) {
                SetPreviewUpgrade(this.fenceUpgrades, level);
            } else if (type == BMDecorationParam.Plants) {
                SetPreviewUpgrade(this.plantsUpgrades, level);
            }
        }

        private void SetPreviewUpgrade(GameObject[] upgrades, int level) {
            for (int i = 0; i < upgrades.Length; i++) {
                // At most one object is shown, and a level outside the array hides them all.
                upgrades[i].SetActive(i == level);
            }
        }
        public void ResetPreview() {
            // Passes each array index as the preview type, so type IDs are expected to match
            // positions in decorationUpgrade.
            for (int i = 0; i < BMUserCareer.decorationUpgrade.Length; i++) {
                this.SetPreview(i, BMUserCareer.decorationUpgrade[i].GetCurrentLevel());
            }
        }

        public override void Reset() {
            item = null;
            activeButtonSound = false;
            this.HidePrice();
            this.ResetUpgrades();
            this.ResetPreview();
        }
    }
}
