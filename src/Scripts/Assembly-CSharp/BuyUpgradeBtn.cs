using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {
    // The kitchen's upgrade button (BMTutorialEquipment.upgradeButton): buys the next upgrade of the
    // equipment selected in the scroll, the way DecorationItem.Upgrade buys a decoration.
    [RequireComponent(typeof(Button))]
    public class BuyUpgradeBtn : MonoBehaviour {
        public BMEquipmentScroll scroll;
        public Text priceText;
        public BuyCandyBtn candyButton;

        BMEquipmentItem Item() {
            return scroll.items[scroll.GetCurrentItem()];
        }

        // Price of the next upgrade; the tutorial drives the button itself, else only what the wallet covers can be tapped.
        void Update() {
            BMEquipmentParam param = Item().GetEquipmentParam();
            int next = param.GetCurrentLevel() + 1;
            bool buyable = next > 0 && next < param.Count();
            priceText.text = buyable ? param.GetUpgradePrice(next).ToCoins() : BMLanguagePack.GetTranslatedString(next > 0 ? "TID_MAX" : "TID_LOCKED");
            if (!BMTutorialEquipment.isTutorial) {
                GetComponent<Button>().interactable = buyable && param.GetUpgradePrice(next) <= UserCareer.Instance.Money;
            }
        }

        public void BuyUpgrade() {
            BMEquipmentParam param = Item().GetEquipmentParam();
            int next = param.GetCurrentLevel() + 1;
            if (next < 1 || next >= param.Count() || !UserCareer.Instance.TakeMoney(param.GetUpgradePrice(next))) return;

            param.Unlock(next);
            BMUserCareer.Save();
            Item().UpdateItem();
            BMEquipmentScreen.UpdateProgress();
            BMTutorialEquipment.UpgradeButton();
            candyButton.Awake(); // the candy button checks the wallet again, as after its own purchase
        }
    }
}
