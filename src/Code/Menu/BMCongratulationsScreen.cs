/*
 * Fills the end-of-game summary once, in Start: translated headings, total stars earned against
 * the maximum, and interior and kitchen upgrade progress shown as fill bars with whole-number
 * percentages. MainMenu stops the music, plays a menu sound and loads the main menu scene
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck {
    public class BMCongratulationsScreen : UIScreen {
        public Text title;
        public Text text1;
        public Text text2;
        public Text stars;
        public Text shop1;
        public Text shop2;
        public Image kitchenUpgradeProgress;
        public Image interiorUpgradeProgress;

        public void Start() {
            SoundsManager.PlaySound(SoundsName.screen_open);

            currentScreen = this;

            title.text = BMLanguagePack.GetTranslatedString("TID_CONGRATULATIONS");
            text1.text = BMLanguagePack.GetTranslatedString("TID_FINISH_GAME");
            text2.text = BMLanguagePack.GetTranslatedString("TID_MORE_INFO");

            //Calc stars
            int levelCounter = BMUserCareer.levelInfo.Length;
            int userStars = 0;
            // Each level is worth three stars, so 20 levels with 45 stars earned shows "45/60".
            int maxStars = levelCounter * 3;
            for (int i = 0; i < levelCounter; i++) {
                userStars += BMUserCareer.levelInfo[i].userStars;
            }
            stars.text = "" + userStars + "/" + maxStars;

            //Upgrade shop
            BMUserCareer.UpdateInteriorUpgrade();
            // The Update call just before recomputes the value read here. The cast truncates, so
            // 0.999 shows 99% rather than 100%.
            float interiorProg = BMUserCareer.GetInteriorProgress();
            interiorUpgradeProgress.fillAmount = interiorProg;
            shop2.text = "" + (int)(interiorProg * 100) + "%";

            //Upgrade kitchen
            BMUserCareer.UpdateEquipmentUpgrade();
            // Kitchen progress follows the same update-then-read order and feeds shop1 and the
            // kitchen bar, while interior progress feeds shop2.
            float equipProg = BMUserCareer.GetEquipmentProgress();
            kitchenUpgradeProgress.fillAmount = equipProg;
            shop1.text = "" + (int)(equipProg * 100) + "%";
        }

        public void MainMenu() {
            SoundsManager.StopMusic();
            SoundsManager.PlaySound(SoundsName.menu1);
            SceneManager.LoadScene(BMScenesList.MainMenu);
        }

        public void onBack() {
        }
    }
}
