/*
 * Statistics screen that recounts level star totals on load and sends the back button to the main
 * menu. Awake loads the menu bar scene additively if it is missing, zeroes the one, two and three
 * star statistics, and then adds each level to one bucket. onEnable makes this screen current and
 * points the menu bar's back action at onBack.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck {
    public class StatisticsScreen : UIScreen {

        void Awake()
        {
            if (!IsLoaded(BMScenesList.MenuBar))
            {
                LoadSceneAdditive(BMScenesList.MenuBar);
            }

            // Zeroing first keeps a repeat visit from counting the same levels twice.
            StatisticsManager.GetStatistics(StatisticsType.LevelOneStar).SetValue(0);
            StatisticsManager.GetStatistics(StatisticsType.LevelTwoStars).SetValue(0);
            StatisticsManager.GetStatistics(StatisticsType.LevelThreeStars).SetValue(0);

            foreach(var bmillevel in BMUserCareer.levelInfo)
            {
                if(bmillevel == null)
                {
                    continue;
                }

                int stars = bmillevel.userStars;

                // Each level counts once, in its highest bucket: 3 or more stars go to three
                // stars, 2 to two stars, 1 to one star, and 0 goes nowhere.
                if(stars >= 3)
                {
                    StatisticsManager.GetStatistics(StatisticsType.LevelThreeStars).AddValue(1);
                }
                else if(stars >= 2)
                {
                    StatisticsManager.GetStatistics(StatisticsType.LevelTwoStars).AddValue(1);
                }
                else if(stars >= 1)
                {
                    StatisticsManager.GetStatistics(StatisticsType.LevelOneStar).AddValue(1);
                }
            }
        }

        public void Start() {
            onEnable();
        }

        public override void onEnable() {
            base.onEnable();

            currentScreen = this;

            BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
            BMMenuBar.SetDelegateFunction(onBack);
        }

        public void onBack() {
            LoadScene(BMScenesList.MainMenu);
        }
    }
}
