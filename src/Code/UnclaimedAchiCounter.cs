/*
 * Shows how many achievements are completed but still have an unclaimed reward, and hides the
 * badge when there are none. A coroutine recounts on a fixed interval for as long as the component
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;

namespace GalleNo.FoodTruck {
    public class UnclaimedAchiCounter : MonoBehaviour {

        public GameObject content;
        public Text counterTxt;

        private const float pollDelay = 1.0f;

        void Start() {
            // The passed argument makes the recount happen every five seconds.
            StartCoroutine(UpdateCounter(5));
        }

        IEnumerator UpdateCounter(float pollDelay) {

            WaitForSeconds delayYield = new WaitForSeconds(pollDelay);

            while (true) {
                var unclaimedCount = Achievements.GetAchievements().Count(x => x.IsCompleted() && x.IsRewardAvailable());

                content.SetActive(unclaimedCount > 0);

                counterTxt.text = unclaimedCount.ToString();

                yield return delayYield;
            }
        }

    }
}
