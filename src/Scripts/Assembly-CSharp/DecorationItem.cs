using UnityEngine;

namespace GalleNo.FoodTruck {
    // An item of the decoration shop list: one decoration (BMDecorationParam id) with its levels.
    public class DecorationItem : ShopScrollItem {
        public int decorationId;

        public BMDecorationParam GetParam() {
            return BMUserCareer.decorationUpgrade[this.decorationId];
        }

        protected override void Select() {
            if (BMDecorationScreen.activeButtonSound) {
                SoundsManager.PlaySound(SoundsName.screen_open);
            }
            BMDecorationScreen.activeButtonSound = true;

            this.Show();
        }

        // The card shows one icon a level and the level in use (or the first one, with its price).
        private void Show() {
            base.Select();
            DecorationCard decorationCard = this.card as DecorationCard;
            if (decorationCard == null) return;

            BMDecorationParam param = this.GetParam();
            for (int i = 0; i < param.Count(); i++) {
                decorationCard.AddUpgrade();
            }
            decorationCard.SelectUpgrade(Mathf.Max(param.GetCurrentLevel(), 0));
        }

        // Buys that level of the decoration, if the money is enough, and puts it in use.
        public void Upgrade(int level) {
            BMDecorationParam param = this.GetParam();
            float price = param.GetUpgradePrice(level);
            if (param.IsAvailable(level) || level < 0 || level >= param.Count() || !UserCareer.Instance.TakeMoney(price)) return;

            param.Unlock(level);
            param.SetCurrentLevel(level);
            BMUserCareer.UpdateInteriorUpgrade();
            BMUserCareer.Save();

            this.Show();
        }
    }
}
