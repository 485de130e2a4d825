/*
 * A list row for one decoration upgrade track, found by indexing the career's decorationUpgrade
 * array with decorationParamID. When active, the row grows from 110 to 115 units tall, shows an
 * arrow and shadow, and scales its icons by 1.1; the icon at selectIcon gets an extra 1.1 factor.
 * Awake captures the first icon's default sizes before any resizing. Start then fills the level
 * sprite, the main icon and the per-level check or lock markers from the track's current level.
 * UpdateItem refreshes those visuals after the level changes, and the parent places rows through
 * SetPosition and GetHeight.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {
    public class BMUpgradeItem : MonoBehaviour {
        public int decorationParamID;
        public int informationType = 0;

        /// <summary>
        /// Row heights. SetHeight compares against inactiveSize to choose the icon scale, so any
        /// other height counts as active.
        /// </summary>
        public const float activeSize = 115;
        public const float inactiveSize = 110;

        public Text name;
        public Image activeArrow;
        public Image activeShadow;
        public Image rightShadow;
        public Image upgradeLevel;
        public Sprite[] upgradeLevelSprite;
        public Sprite[] upgradeIcon;
        public RectTransform[] icon;
        public RectTransform[] iconBG;

        public Sprite availableCheck;
        public Sprite availableLock;
        public Image[] availableIcon;

        private RectTransform rect;
        private float height;
        /// <summary>
        /// Index into icon of the highlighted icon, which SetIconSize enlarges by an extra tenth.
        /// </summary>
        private int selectIcon = 0;
        /// <summary>
        /// Captured from the first icon only and applied to every icon, so all icons are sized from
        /// one shared base size.
        /// </summary>
        private Vector2 iconDefaultSize;
        private Vector2 iconBGDefaultSize;

        private void Awake() {
            this.activeArrow.enabled = false;
            this.activeShadow.enabled = false;
            this.rightShadow.enabled = true;
            this.rect = this.gameObject.GetComponent<RectTransform>();
            // Copied before SetHeight runs below, so the baseline is the unscaled size rather than
            // an already scaled one.
            this.iconDefaultSize = new Vector2(this.icon[0].sizeDelta.x, this.icon[0].sizeDelta.y);
            this.iconBGDefaultSize = new Vector2(this.iconBG[0].sizeDelta.x, this.iconBG[0].sizeDelta.y);
            this.SetHeight(inactiveSize);
        }

        private void Start() {
            this.UpdateIcon();
            if (this.name != null) {
                this.name.text = BMLanguagePack.GetTranslatedString(BMDecorationParam.name[this.decorationParamID]);
            }
        }

        private void Update() {

        }

        public void SetActive(bool active) {
            this.activeArrow.enabled = active;
            this.activeShadow.enabled = active;
            this.rightShadow.enabled = !active;
            this.SetHeight(active ? activeSize : inactiveSize);
        }

        private void SetIconSize(float scale) {
            for (int i = 0; i < this.icon.Length; i++) {
                // Example: on an active row with icon 1 selected, icon 1 gets 1.1 × 1.1 = 1.21 of
                // its base size and the other icons get 1.1.
                float coef = (this.selectIcon == i) ? 1.1f : 1.0f;
                this.icon[i].sizeDelta = this.iconDefaultSize * scale * coef;
                this.iconBG[i].sizeDelta = this.iconBGDefaultSize * scale * coef;
            }
        }

        private void UpdateIcon() {
            // An ID outside the career array leaves every visual as it was.
            if ((decorationParamID >= 0) && (decorationParamID < BMUserCareer.decorationUpgrade.Length)) {
                int level = BMUserCareer.decorationUpgrade[this.decorationParamID].GetCurrentLevel();
                if ((level < this.upgradeLevelSprite.Length) && (this.upgradeLevel != null)) {
                    this.upgradeLevel.sprite = this.upgradeLevelSprite[level];
                }

                if ((level >= 0) && (level < this.upgradeIcon.Length)) {
                    this.icon[0].gameObject.GetComponent<Image>().sprite = this.upgradeIcon[level];
                }

                // For each level of the track that has a marker slot: an unlocked level shows a
                // check if it is the current level and is hidden otherwise, and a locked level
                // shows a lock. Slots beyond the track's level count are not touched.
                if (this.availableIcon.Length > 0) {
                    int count = BMUserCareer.decorationUpgrade[this.decorationParamID].Count();
                    for (int i = 0; i < count; i++) {
                        if (i < this.availableIcon.Length) {
                            this.availableIcon[i].gameObject.SetActive(true);
                            if (BMUserCareer.decorationUpgrade[this.decorationParamID].IsAvailable(i)) {
                                if (i == level) {
                                    this.availableIcon[i].sprite = this.availableCheck;
                                } else {
                                    this.availableIcon[i].gameObject.SetActive(false);
                                }
                            } else {
                                this.availableIcon[i].sprite = this.availableLock;
                            }
                        }
                    }
                }
            }
        }

        public void UpdateItem() {
            this.UpdateIcon();
        }

        private void SetHeight(float height) {
            this.rect.sizeDelta = new Vector2(this.rect.sizeDelta.x, height);
            if (height == inactiveSize) {
                this.SetIconSize(1f);
            } else {
                this.SetIconSize(1.1f);
            }
            this.height = height;
        }

        public BMDecorationParam GetDecorationParam() {
            return BMUserCareer.decorationUpgrade[this.decorationParamID];
        }

        public Sprite GetUpgradeIcon() {
            // Gives the icon for the next level. At the last level it falls back to the current
            // one: with three icons and current level 2, index 3 becomes 2.
            int level = BMUserCareer.decorationUpgrade[this.decorationParamID].GetCurrentLevel() + 1;
            if (level >= this.upgradeIcon.Length) {
                level--;
            }
            return this.upgradeIcon[level];
        }

        public float GetHeight() {
            return this.height;
        }

        public int GetSelectedIcon() {
            return this.selectIcon;
        }

        public void SetPosition(float pos) {
            this.rect.anchoredPosition = new Vector2(this.rect.anchoredPosition.x, pos);
        }

        public void SelectIcon(int iconID) {
            if ((iconID >= 0) && (iconID < this.icon.Length)) {
                // The sound plays only when the selection changes. Icon sizes follow the new
                // selection on the next SetHeight, which runs through SetActive.
                if (this.selectIcon != iconID) {
                    SoundsManager.PlaySound(SoundsName.screen_open);
                }
                this.selectIcon = iconID;
            }
        }
    }
}
