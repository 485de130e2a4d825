/*
 * Keeps one decoration upgrade item expanded in a scroll list. Active collapses all items and
 * restores their sibling order, then moves the chosen item to the end and expands it, hiding any
 * equipment selection. Another screen can call the static ActiveItem before this scroll starts,
 * and the next Update then expands that item and scrolls to it once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {
    public class BMDecorationScroll : MonoBehaviour {

        public GameObject infoBG_food;
        public GameObject infoBG_decoration;

        public static int startActiveItem = 0;
        public static bool startActive = false;

        public ScrollRect scrollRect;
        public BMUpgradeItem[] items;

        int currentItem;
        public Scrollbar scrollBar;
        public BMEquipmentScroll equipmentScroll;

        void Start() {
            if (startActiveItem < 0 || startActiveItem >= items.Length) {
                startActiveItem = 0;
            }
            Active(startActiveItem);

            UpdatePanel();
        }

        void Update() {
            if (startActive) {
                items[startActiveItem].SetActive(true);
                scrollBar.value = (items.Length - startActiveItem - 1.0f) / (items.Length + 3.0f);

                UnselectEquipment();

                RectTransform rect = scrollRect.gameObject.GetComponent<RectTransform>();
                // If inactiveSize were 100, with 10 items, startActiveItem 2 and a 300-high
                // viewport: contentSize = 1000 - 300 = 700, scrollPosition = 1 - 100*5/700 ≈ 0.29,
                // and scrollBar.value = 7/13 ≈ 0.54. A negative position is clamped to 0.
                float contentSize = items.Length * BMUpgradeItem.inactiveSize - rect.rect.height;

                float scrollPosition = 1.0f - (BMUpgradeItem.inactiveSize * (startActiveItem + 3.0f)) / contentSize;
                scrollPosition = scrollPosition < 0 ? 0 : scrollPosition;

                scrollRect.verticalNormalizedPosition = scrollPosition;

                // Both statics are cleared so the jump happens only once and later loads start at
                // item 0.
                startActiveItem = 0;
                startActive = false;
            }
        }

        void UnselectEquipment() {
            infoBG_food.SetActive(false);
            infoBG_decoration.SetActive(true);
            foreach (BMEquipmentItem item in equipmentScroll.items) {
                item.SetActive(false);
            }
        }

        void UpdatePanel() {
        }

        public void Active(int itemID) {
            UnselectEquipment();

            // The open sound plays only when the selection changes. currentItem starts at 0, so
            // activating item 0 in Start is silent.
            if (currentItem != itemID) {
                SoundsManager.PlaySound(SoundsName.screen_open);
            }

            currentItem = itemID;

            Reset();
            items[itemID].gameObject.transform.SetSiblingIndex(items.Length);
            items[itemID].SetActive(true);

            UpdatePanel();
        }

        void Reset() {
            for (int i = 0; i < items.Length; ++i) {
                items[i].gameObject.transform.SetSiblingIndex(i);
                items[i].SetActive(false);
            }
        }

        public int GetCurrentItem() {
            return currentItem;
        }

        public static void ActiveItem(int id) {
            startActiveItem = id;
            startActive = true;
        }
    }
}
