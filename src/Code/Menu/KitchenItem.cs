using UnityEngine;

namespace GalleNo.FoodTruck {
    // An item of the food upgrades list: one piece of kitchen equipment (BMEquipmentParam id).
    public class KitchenItem : ShopScrollItem {
        public int equipmentId;

        protected override void Select() {
            if (BMEquipmentScreen.activeButtonSound) {
                SoundsManager.PlaySound(SoundsName.screen_open);
            }
            BMEquipmentScreen.activeButtonSound = true;

            base.Select();
        }
    }
}
