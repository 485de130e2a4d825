/*
 * Renders one kitchen equipment entry: a translated name, a level badge and an icon chosen from
 * sprite arrays by the equipment's current level, and a marker when its id is in the new-unlock
 * list. SetActive toggles the selection arrow and shadows, switches between the active and
 * inactive heights and scales the icon to match. Awake records the icons' original sizes before
 * any resizing, since every later size is computed from them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {
    public class BMEquipmentItem : MonoBehaviour {

        public const float activeSize = 115f;
        public const float inactiveSize = 110f;

        public int equipmentParamID;
        public int informationType;

        public Text name;
        public Image activeArrow;
        public Image activeShadow;
        public Image rightShadow;

        public Image upgradeLevel;
        public Sprite[] upgradeLevelSprite;
        public Sprite[] upgradeIcon;

        public RectTransform icon;
        public RectTransform iconBG;

        public GameObject newEquipment;

        RectTransform rect;
        Vector2 iconDefaultSize;
        Vector2 iconBGDefaultSize;

        float height = 0;

        void Awake() {
            activeArrow.enabled = false;
            activeShadow.enabled = false;
            rightShadow.enabled = true;

            rect = gameObject.GetComponent<RectTransform>();

            iconDefaultSize = new Vector2(icon.sizeDelta.x, icon.sizeDelta.y);
            iconBGDefaultSize = new Vector2(iconBG.sizeDelta.x, iconBG.sizeDelta.y);

            SetHeight(inactiveSize);
        }

        void Start() {
            UpdateIcon();

            name.text = BMLanguagePack.GetTranslatedString(BMEquipmentParam.name[equipmentParamID]);
        }

        void Update() {
        }

        public void SetActive(bool active) {
            activeArrow.enabled = active;
            activeShadow.enabled = active;
            rightShadow.enabled = !active;

            SetHeight(active ? activeSize : inactiveSize);
        }

        void SetIconSize(float scale) {
            float scaleUp = 1.1f;
            // Sizes are always computed from the recorded defaults, so repeated calls don't
            // compound. Inactive gives 1.0 * 1.1 = 1.1 times the default size, and active gives
            // 1.1 * 1.1 = 1.21 times.
            icon.sizeDelta = iconDefaultSize * scale * scaleUp;
            iconBG.sizeDelta = iconBGDefaultSize * scale * scaleUp;
        }

        void UpdateIcon() {
            if (equipmentParamID >= 0 && equipmentParamID < BMUserCareer.equipment.Length) {
                //Update icon
                int currLevel = BMUserCareer.equipment[equipmentParamID].GetCurrentLevel();
                // A negative level hides the badge and shows upgradeIcon[0]. The id range check
                // skips the icon update for an out-of-range equipmentParamID, but the new marker
                // below is still updated.
                if (currLevel >= 0) {
                    upgradeLevel.gameObject.SetActive(true);
                    if ((currLevel < upgradeLevelSprite.Length) && (upgradeLevel != null)) {
                        upgradeLevel.sprite = upgradeLevelSprite[currLevel];
                    }

                    // The icon uses index level + 1, so level 2 shows upgradeIcon[3]. Level 0
                    // keeps whatever sprite the icon already has.
                    if (currLevel > 0 && (currLevel + 1) < upgradeIcon.Length) {
                        icon.gameObject.GetComponent<Image>().sprite = upgradeIcon[currLevel + 1];
                    }
                }
                else {
                    upgradeLevel.gameObject.SetActive(false);
                    icon.gameObject.GetComponent<Image>().sprite = upgradeIcon[0];
                }
            }

            //Update new            
            int size = BMUserCareer.newUnlockList.Count;
            newEquipment.SetActive(false);
            for (int i = 0; i < size; i++) {
                if (equipmentParamID == BMUserCareer.newUnlockList[i]) {
                    newEquipment.SetActive(true);
                    break;
                }
            }
        }

        public void UpdateItem() {
            UpdateIcon();
        }

        void SetHeight(float height) {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);

            // Any height other than inactiveSize counts as active for icon scaling.
            if (height == inactiveSize) {
                SetIconSize(1.0f);
            }
            else {
                SetIconSize(1.1f);
            }

            this.height = height;
        }

        public BMEquipmentParam GetEquipmentParam() {
            return BMUserCareer.equipment[equipmentParamID];
        }

        public int GetUpgradeSize() {
            return upgradeLevelSprite.Length;
        }

        public Sprite GetUpgradeIcon() {
            // The index is level + 2, stepped back once if it runs past the end. Level 1 gives 3;
            // with four icons, level 2 would give 4 and drop back to 3.
            int iconIndex = BMUserCareer.equipment[equipmentParamID].GetCurrentLevel() + 1;
            iconIndex++;
            if (iconIndex >= upgradeIcon.Length) {
                iconIndex--;
            }
            return upgradeIcon[iconIndex];
        }

        public float GetHeight() {
            return height;
        }

        public void SetPosition(float pos) {
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, pos);
        }
    }
}
