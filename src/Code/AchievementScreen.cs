/*
 * Lists every achievement as a row. Awake makes sure the menu bar scene is loaded. Start then
 * builds one detail row per achievement under the panel and points the menu bar's back button at a
 * return to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck {
    public class AchievementScreen : UIScreen {

        public VerticalLayout layout;
        public GameObject panel;

        public GameObject achiDetailPrefab;

        public void Awake() {
            if (!IsLoaded(BMScenesList.MenuBar)) {
                LoadSceneAdditive(BMScenesList.MenuBar);
            }
        }

        public void Start() {
            BuildContent();

            onEnable();
        }

        public override void onEnable() {
            base.onEnable();

            currentScreen = this;

            BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
            BMMenuBar.SetDelegateFunction(onBack);
        }

        /// <summary>
        /// Instantiate with worldPositionStays false keeps each row's local layout under the panel.
        /// The layout is updated only once, after all rows exist, so it measures the full list.
        /// </summary>
        void BuildContent()
        {
            for (int i = 0; i < Achievements.GetAchievements().Count; ++i)
            {
                var item = Instantiate(achiDetailPrefab, panel.transform, false);

                var detailScreen = item.GetComponent<AchievementDetailScreen>();

                var achievement = Achievements.GetAchievements()[i];

                // custom text adjusting
                if(i == 15 && BMUserCareer.languageId == 1)
                {
                    // Only the row at index 15, and only when languageId is 1, has its name label
                    // shrunk to font size 24. The label is found by path: the first child, then
                    // "Name", then that object's first child.
                    var text = item.transform.GetChild(0).FindChild("Name").GetChild(0).GetComponent<Text>();
                    text.fontSize = 24;
                }
                
                detailScreen.SetData(achievement);
            }

            layout.UpdateLayout();
        }

        public void onBack() {
            LoadScene(BMScenesList.MainMenu);
        }
    }
}
