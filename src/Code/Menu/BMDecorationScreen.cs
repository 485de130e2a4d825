/*
 * Drives the decoration upgrade screen: it shows interior progress as a fill bar, selects the
 * first item, and shows a tutorial panel on the first visit. A static instance lets other code
 * call UpdateProgress. That call recomputes interior progress, adds achievement values and
 * animates the bar toward the new value frame by frame. Leaving by back or play saves the career
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GalleNo.FoodTruck;

namespace GalleNo.FoodTruck {
    public class BMDecorationScreen : UIScreen {

        public static bool activeButtonSound;

        static BMDecorationScreen instance = null;

        public Image decorationUpgradeProgress;
        public DecorationItem firstItem;
        public GameObject tutorialInfo;

        float tutorialInfoTime;
        float currentDecorationUpgrade;

        void Awake() {
            instance = this;
            if (!IsLoaded(BMScenesList.MenuBar)) {
                LoadSceneAdditive(BMScenesList.MenuBar);
            }

            tutorialInfo.SetActive(false);
        }

        public void Start() {
            BMUserCareer.UpdateInteriorUpgrade();
            currentDecorationUpgrade = BMUserCareer.GetInteriorProgress();
            decorationUpgradeProgress.fillAmount = currentDecorationUpgrade;
            activeButtonSound = false;
            if (firstItem != null) {
                firstItem.GetToggle().isOn = true;
            }

            // The PlayerPrefs flag is set as soon as the panel is shown, so the panel appears only
            // on the first visit to this screen.
            bool show = (PlayerPrefs.GetInt("DecorationUpgradesTutorial", 0) == 0) ? true : false;
            tutorialInfo.SetActive(show);
            if (show) {
                PlayerPrefs.SetInt("DecorationUpgradesTutorial", 1);
                tutorialInfoTime = Time.realtimeSinceStartup;
            }

            onEnable();
        }

        public override void onEnable() {
            base.onEnable();
            // parentScreen is captured only once, from whichever screen was current before this
            // one takes over currentScreen.
            if (parentScreen == null) {
                parentScreen = UIScreen.currentScreen;
            }

            UIScreen.currentScreen = this;

            BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
            BMMenuBar.SetDelegateFunction(onBack);
        }

        IEnumerator FillProgress() {
            BMUserCareer.UpdateInteriorUpgrade();
            float target = BMUserCareer.GetInteriorProgress();

            // Values are added on every call, not once: Achi_8 whenever interior progress is
            // nonzero, and Achi_12 when it reaches 1. A missing achievement is skipped through the
            // null-conditional.
            if (target != 0f) {
                Achievements.GetAchievement(AchievementType.Achi_8)?.AddValue(1);
            }

            if (target >= 1f) {
                Achievements.GetAchievement(AchievementType.Achi_12)?.AddValue(1);
            }

            WaitForEndOfFrame w = new WaitForEndOfFrame();
            while (true) {
                // The loop ends only when Lerp returns exactly target. Until then the bar is
                // redrawn once per frame.
                currentDecorationUpgrade = QuamelixUtility.Lerp(currentDecorationUpgrade, target, Time.deltaTime * 0.2f);
                decorationUpgradeProgress.fillAmount = currentDecorationUpgrade;
                if (currentDecorationUpgrade == target) {
                    break;
                }
                yield return w;
            }
        }

        public void onBack() {
            BMUserCareer.Save();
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
                // Taps within two seconds of the panel appearing are ignored. realtimeSinceStartup
                // is unaffected by Time.timeScale.
                return;
            }

            tutorialInfo.SetActive(false);
        }
    }
}
