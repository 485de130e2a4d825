/*
 * Credits screen that shows the game title, the version and the translated credits text in a
 * scrolling view. When enabled, it takes the current screen as its parent if it has none and makes
 * itself current. Escape or BackAction hides it and brings back the settings screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {
    public class BMCreditsScreen : UIScreen {
        public UIScreen settingsScreen;
        public Text text;
        public ScrollText scrollText;

        public void Start() {
            onEnable();
        }

        public void Update() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                if (IsEnable()) {
                    BackAction();
                }
            }
        }

        public override void onEnable() {
            base.onEnable();
            if (parentScreen == null) {
                parentScreen = UIScreen.currentScreen;
            }

            UIScreen.currentScreen = this;

            SetText();
        }

        void SetText() {
            text.text = BMLanguagePack.GetTranslatedString("GAME_TITLE") + "\n\n" + BMLanguagePack.GetTranslatedString("GAME_VERSION") + "\n"
            + BMLanguagePack.GetTranslatedString("TID_CREDITS_TEXT");

            // Rebuild after the text is replaced so the scroll view fits the new content.
            scrollText.Rebuild();
        }

        public void BackAction() {
            SoundsManager.PlaySound(SoundsName.menu1);
            HideScreen();
            settingsScreen.ShowScreen();
            settingsScreen.EnableScreen();
        }
    }
}
