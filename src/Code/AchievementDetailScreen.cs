/*
 * Shows one achievement's icon, name, description, reward and claim state, and lets the player
 * claim its reward. SetData redraws every widget from the achievement and records its current
 * value. A coroutine started in Start checks once a second and redraws when that value has
 * changed. ClaimReward credits coins, claims the reward, redraws and then saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace GalleNo.FoodTruck {
    public class AchievementDetailScreen : MonoBehaviour {

        public Image iconAchieved;
        public Image iconNormal;
        public Text title;
        public Text desc;
        public Text claimText;
        public Button claimButton;
        public Text rewardVal;
        public GameObject rewardObject;
        public GameObject completedObject;
        Achievement achievement;
        /// <summary>
        /// Progress value recorded at the last redraw; the poll compares against it so an unchanged
        /// achievement is not redrawn.
        /// </summary>
        float lastValue;

        public void Start()
        {
            StartCoroutine(WaitUpdate());
        }

        public void SetData(Achievement achi)
        {
            achievement = achi;

            var achieved = achi.IsCompleted();

            iconAchieved.gameObject.SetActive(achieved);
            iconNormal.gameObject.SetActive(!achieved);

            title.text = achi.Name;
            desc.text = achi.Description;
            rewardVal.text = achi.rewardValue.ToString("F0");

            // Everything is reset to the locked defaults first, so a redraw after a state change
            // leaves no stale widget states behind.
            rewardObject.SetActive(true);
            completedObject.SetActive(false);
            claimButton.interactable = false;

            if(achieved)
            {
                if(achi.IsRewardAvailable())
                {
                    claimText.text = BMLanguagePack.GetTranslatedString("TID_CLAIM");
                    claimButton.interactable = true;
                }
                else
                {
                    rewardObject.SetActive(false);
                    completedObject.SetActive(true);
                }
            }
            else
            {
                // While incomplete, the text shows progress: a value of 3 and a target of 10 give
                // "3/10", with F0 rounding to whole numbers.
                claimText.text = achi.GetValue().ToString("F0") + "/" + achi.targetValue.ToString("F0");
            }

            lastValue = achievement.GetValue();
        }

        public void ClaimReward()
        {
            if(achievement != null)
            {
                if(achievement.IsRewardAvailable())
                {
                    SoundsManager.PlaySound(SoundsName.menu1);
                    // Only coin rewards add money here; other reward types are only claimed.
                    if(achievement.rewardType == RewardType.Coins)
                    {
                        UserCareer.Instance.AddMoney(achievement.rewardValue);
                    }

                    achievement.Claim();
                    // Redraw so the widgets show the claimed state before saving.
                    SetData(achievement);

                    achievement.Save();
                }
            }
        }

        IEnumerator WaitUpdate()
        {
            var delay = new WaitForSeconds(1.0f);
            while (true)
            {
                // Nothing is checked until SetData has been called.
                if(achievement != null)
                {
                    if(achievement.GetValue() != lastValue)
                    {
                        SetData(achievement);
                    }
                }

                yield return delay;
            }
        }
    }
}
