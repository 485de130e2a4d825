/*
 * Runs the kitchen equipment upgrade screen. Start refreshes equipment unlocks and progress, then
 * shows a first-visit tutorial panel that preselects the tutorial item, or otherwise selects the
 * first item. If another screen set showEquipmentItem, it scrolls to that entry at the end of the
 * frame. A static instance lets UpdateProgress animate the progress bar and add to Achi_11 at full
 * progress. Back clears the tutorial purchase flags and returns to the main menu, while play saves
 * and opens level select.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace GalleNo.FoodTruck {
    public class BMEquipmentScreen : UIScreen {

        static BMEquipmentScreen instance;
        public static bool activeButtonSound;
        /// <summary>
        /// -1 means no item is requested. Any id of zero or more is used once by ShowEquipment and
        /// then reset.
        /// </summary>
        public static int showEquipmentItem = -1;

        public Image equipmentUpgradeProgress;
        public Text foodUpgradesText;
        public ShopScrollItem firstItem;
        public ShopScrollItem tutorialItem;
        public GameObject tutorialInfo;

        public VerticalLayout verticalLayout;

        float tutorialInfoTime;
        float currentEquipmentUpgrade;

        void Awake() {
            instance = this;
            if (!IsLoaded(BMScenesList.MenuBar)) {
                LoadSceneAdditive(BMScenesList.MenuBar);
            }

            tutorialInfo.SetActive(false);
        }

        public void Start() {
            BMUserCareer.CheckUnlockEquipment();

            BMUserCareer.UpdateEquipmentUpgrade();
            currentEquipmentUpgrade = BMUserCareer.GetEquipmentProgress();
            equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;

            foodUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_FOOD_UPGRADES");

            activeButtonSound = false;

            bool show = (PlayerPrefs.GetInt("FoodUpgradesTutorial", 0) == 0) ? true : false;
            tutorialInfo.SetActive(show);
            if (show) {
                PlayerPrefs.SetInt("FoodUpgradesTutorial", 1);
                // While the tutorial is shown, the tutorial item is selected instead of firstItem.
                // The flag is saved at once, so later visits skip the tutorial panel.
                tutorialInfoTime = Time.realtimeSinceStartup;

                tutorialItem.GetToggle().isOn = true;
            }
            else if (firstItem != null) {
                firstItem.GetToggle().isOn = true;
            }

            onEnable();

            if (showEquipmentItem >= 0) {
                StartCoroutine(ShowEquipment());
            }
        }

        public override void onEnable() {
            base.onEnable();
            if (parentScreen == null) {
                parentScreen = UIScreen.currentScreen;
            }

            UIScreen.currentScreen = this;

            BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
            BMMenuBar.SetDelegateFunction(onBack);
        }

        public IEnumerator ShowEquipment() {
            // The wait puts off the lookup until the end of the current frame, after Start has
            // returned.
            yield return new WaitForEndOfFrame();
            ShowItem(showEquipmentItem);
            showEquipmentItem = -1;
        }

        public void ShowItem(int equipmentId) {
            if (verticalLayout == null) {
                return;
            }

            // Children are scanned in order, and the first KitchenItem whose equipmentId matches
            // is scrolled to by index and toggled on. With no match or no layout, nothing changes.
            for (int i = 0; i < verticalLayout.transform.childCount; i++) {
                Transform ch = verticalLayout.transform.GetChild(i);
                KitchenItem ki = ch.GetComponent<KitchenItem>();
                if (ki != null) {
                    if (ki.equipmentId == equipmentId) {
                        verticalLayout.ShowItem(i);
                        ki.GetToggle().isOn = true;
                        return;
                    }
                }
            }
        }

        IEnumerator FillProgress() {
            BMUserCareer.UpdateEquipmentUpgrade();
            float target = BMUserCareer.GetEquipmentProgress();

            if (target >= 1f) {
                // A value is added to Achi_11 on every call made at full progress, not just the
                // first.
                Achievements.GetAchievement(AchievementType.Achi_11)?.AddValue(1);
            }

            WaitForEndOfFrame w = new WaitForEndOfFrame();
            while (true) {
                currentEquipmentUpgrade = QuamelixUtility.Lerp(currentEquipmentUpgrade, target, Time.deltaTime * 0.2f);
                equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;
                // The loop ends only on an exact match with target, redrawing the bar once per
                // frame until then.
                if (currentEquipmentUpgrade == target) {
                    break;
                }
                yield return w;
            }
        }

        public void onBack() {
            // Leaving by back resets every tutorial purchase flag but, unlike PlayButton, does not
            // save the career.
            BMTutorialEquipment.tutorialEquipment_FryingPanBuy = false;
            BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy = false;
            BMTutorialEquipment.tutorialEquipment_BeefBuy = false;
            BMTutorialEquipment.tutorialEquipment_CheeseBuy = false;
            BMTutorialEquipment.tutorialEquipment_RollBuy = false;

            LoadScene(BMScenesList.MainMenu);
        }

        public void PlayButton() {
            BMUserCareer.Save();
            LoadScene(BMScenesList.LevelSelect);
        }

        public static void UpdateProgress() {
            if (instance != null) {
                instance.StartCoroutine(instance.FillProgress());
            }
        }

        public void CloseTutorialInfo() {
            // Added delay
            if (tutorialInfoTime + 2 > Time.realtimeSinceStartup) {
                // Taps within two seconds of the panel appearing are ignored.
                return;
            }

            tutorialInfo.SetActive(false);
        }
    }
}
