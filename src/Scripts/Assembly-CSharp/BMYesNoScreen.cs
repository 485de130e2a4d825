/*
 * A modal yes/no dialog whose message and callbacks live in static fields, so a caller sets them
 * with SetText and SetDelegateFunction before the dialog scene loads. On start it shows the text
 * and the translated button labels, then takes over as the current screen while remembering the
 * previous one. The menu bar back button and Escape both take the No path. Either button runs its
 * callback if one is set, re-enables the parent screen, clears both callbacks and unloads the
 * dialog scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {
    public class BMYesNoScreen : UIScreen {
        public delegate void Function();

        public Text windowText;
        public Text yesText;
        public Text noText;

        /// <summary>
        /// These are static so that values set before the scene loads are still there when Start
        /// reads them. Reset does not clear text, so it carries over until SetText is called again.
        /// </summary>
        private static string text;
        private static Function functionYes;
        private static Function functionNo;

        public void Start() {
            SoundsManager.PlaySound(SoundsName.screen_open);
            this.windowText.text = text;
            this.yesText.text = BMLanguagePack.GetTranslatedString("TID_YES");
            this.noText.text = BMLanguagePack.GetTranslatedString("TID_NO");
            this.onEnable();
        }

        public override void onEnable() {
            base.onEnable();
            if (this.parentScreen == null) {
                this.parentScreen = UIScreen.currentScreen;
            }
            UIScreen.currentScreen = this;
            BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
            BMMenuBar.SetDelegateFunction(this.NoButton);
        }

        public void Update() {
            if (Input.GetKeyDown(KeyCode.Escape) && IsEnable()) {
                this.NoButton();
            }
        }

        public void YesButton() {
            SoundsManager.PlaySound(SoundsName.menu1);
            if (functionYes != null) {
                functionYes();
            }
            this.Close();
        }

        public void NoButton() {
            SoundsManager.PlaySound(SoundsName.menu1);
            if (functionNo != null) {
                functionNo();
            }
            this.Close();
        }

        public void onBack() {
            this.NoButton();
        }

        private void Close() {
            if (parentScreen != null) {
                this.parentScreen.EnableScreen();
            }
            Reset();
            SceneManager.UnloadSceneAsync(BMScenesList.YesNo);
        }

        public static void SetText(string text) {
            BMYesNoScreen.text = text;
        }

        public static void SetDelegateFunction(Function yes, Function no) {
            functionYes = yes;
            functionNo = no;
        }

        public static void Reset() {
            functionNo = null;
            functionYes = null;
        }
    }
}
