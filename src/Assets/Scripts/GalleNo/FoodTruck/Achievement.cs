/*
 * Tracks achievements: each Achievement holds one entry's settings, its progress value and three
 * flags (completed, new, reward available), and Achievements keeps the static list of them.
 * Achievements.Load builds that list from the "achievements" XML document and has each entry
 * restore its saved state through QuamelixUtility under keys prefixed "Achi_<type>". Callers then
 * feed progress through AddValue or SetValue, and the entry that reaches its target runs
 * CheckValue. That sets the flags once and shows the popup. Per-level entries neither save nor
 * load their value, and Init zeroes it.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

namespace GalleNo.FoodTruck
{
    public class Achievement
    {
        public AchievementType type { get; private set; }
        public bool perLevel { get; private set; }
        public float targetValue { get; private set; }

        public string nameId { get; private set; }
        public string descriptionId { get; private set; }

        public RewardType rewardType { get; private set; }
        public float rewardValue { get; private set; }

        string name;
        string description;

        /// <summary>
        /// Translated once from nameId and cached. ResetTranslation clears the cache so the next
        /// read uses the current language pack.
        /// </summary>
        public string Name
        {
            get
            {
                if (name == null || name.Equals(string.Empty)) 
                {
                    name = BMLanguagePack.GetTranslatedString(nameId);
                }
                return name;
            }
        }
        public string Description
        {
            get
            {
                if (description == null || description.Equals(string.Empty))
                {
                    description = BMLanguagePack.GetTranslatedString(descriptionId);
                    if (description.Contains("%d"))
                    {
                        // Inserts the target as an integer, so a target of 25.7 shows as "25".
                        description = description.Replace("%d", "" + (int)targetValue);
                    }
                }
                return description;
            }
        }

        bool isCompleted = false;
        bool newAchievement = false;
        bool rewardAvailable = true;

        float currentValue;

        public void Set(AchievementType type, bool perLevel, float targetValue, string nameId, string descriptionId, RewardType rewardType, float rewardValue)
        {
            this.type = type;
            this.perLevel = perLevel;
            this.targetValue = targetValue;

            this.nameId = nameId;
            this.descriptionId = descriptionId;

            this.rewardType = rewardType;
            this.rewardValue = rewardValue;
        }

        /// <summary>
        /// Only per-level entries restart at zero here. Other entries keep the value that Load
        /// restored.
        /// </summary>
        public void Init()
        {
            if (perLevel) 
            {
                currentValue = 0f;
            }
        }

        /// <summary>
        /// Clearing both caches makes Name and Description translate again on their next read.
        /// </summary>
        public void ResetTranslation() 
        {
            name = null;
            description = null;
        }

        public void Reset()
        {
            isCompleted = false;
            newAchievement = false;
            rewardAvailable = true;
            currentValue = 0f;
        }

        /// <summary>
        /// Each flag is stored under "Achi_&lt;type&gt;_&lt;field&gt;". Per-level progress is not
        /// stored, so it does not carry over between sessions.
        /// </summary>
        public void Save()
        {
            QuamelixUtility.SetBool("Achi_" + type.ToString() + "_Completed", isCompleted);
            QuamelixUtility.SetBool("Achi_" + type.ToString() + "_New", newAchievement);
            QuamelixUtility.SetBool("Achi_" + type.ToString() + "_RewardAvailable", rewardAvailable);
            if (!perLevel)
            {
                QuamelixUtility.SetFloat("Achi_" + type.ToString() + "_Value", currentValue);
            }
        }

        public void Load()
        {
            isCompleted = QuamelixUtility.GetBool("Achi_" + type.ToString() + "_Completed", false);
            newAchievement = QuamelixUtility.GetBool("Achi_" + type.ToString() + "_New", false);
            // Defaults to true when nothing is saved, matching the initial field value and Reset.
            rewardAvailable = QuamelixUtility.GetBool("Achi_" + type.ToString() + "_RewardAvailable", true);
            if (!perLevel)
            {
                currentValue = QuamelixUtility.GetFloat("Achi_" + type.ToString() + "_Value", 0f);
            }
        }

        /// <summary>
        /// Once completed, further progress is ignored, so completion and the popup happen at most
        /// once until Reset.
        /// </summary>
        public void AddValue (float value)
        {
            if (!isCompleted)
            {
                currentValue += value;
                CheckValue();
            }
        }

        public void SetValue(float value)
        {
            if (!isCompleted)
            {
                currentValue = value;
                CheckValue();
            }
        }

        public void Claim()
        {
            rewardAvailable = false;
        }

        public void Show()
        {
            newAchievement = false;
        }

        /// <summary>
        /// After completion this reports the target rather than the raw value, so a target of 10
        /// reached with 12 reads as 10.
        /// </summary>
        public float GetValue()
        {
            return isCompleted ? targetValue : currentValue;
        }

        /// <summary>
        /// Fraction of the target, e.g. value 3 of target 10 gives 0.3, and exactly 1 once
        /// completed.
        /// </summary>
        public float GetProgress()
        {
            return GetValue() / targetValue;
        }

        public bool IsCompleted()
        {
            return isCompleted;
        }

        public bool IsNewAchievement()
        {
            return newAchievement;
        }

        public bool IsRewardAvailable()
        {
            return rewardAvailable;
        }

        /// <summary>
        /// Completion also sets rewardAvailable back to true, so a newly completed entry always
        /// offers its reward.
        /// </summary>
        void CheckValue()
        {
            if (!isCompleted && currentValue >= targetValue)
            {
                isCompleted = true;
                newAchievement = true;
                rewardAvailable = true;
                Achievement_popup.ShowPopup(this);
            }
        }
    }

    public class Achievements
    {
        /// <summary>
        /// Holds only entries whose "enable" attribute is on, so GetAchievement returns null for
        /// disabled or unknown types.
        /// </summary>
        static List<Achievement> achievements = new List<Achievement>();
        /// <summary>
        /// A separate list that callers add to and remove from; nothing in this class fills it
        /// automatically.
        /// </summary>
        static List<Achievement> completedAchievements = new List<Achievement>();
        /// <summary>
        /// Counts down as money slots are tapped in descending order 3, 2, 1, 0; reaching 0
        /// completes Achi_14.
        /// </summary>
        static int achiGetMoneyLeft = 4;
        /// <summary>
        /// Counts up as slots are tapped in ascending order 0, 1, 2, 3; reaching 3 completes
        /// Achi_15.
        /// </summary>
        static int achiGetMoneyRight = -1;

        public static Achievement GetAchievement(AchievementType type)
        {
            return achievements.Find(a => a != null && a.type.Equals(type));
        }

        public static List<Achievement> GetAchievements()
        {
            return achievements;
        }

        public static void AddCompletedAchievement(Achievement achi)
        {
            completedAchievements.Add(achi);
        }

        public static List<Achievement> GetCompletedAchievements()
        {
            return completedAchievements;
        }

        public static bool IsCompletedAchievements()
        {
            return completedAchievements.Count > 0;
        }

        public static void RemoveCompletedAchievement(Achievement achi)
        {
            completedAchievements.Remove(achi);
        }

        public static void ClearCompletedAchievements()
        {
            completedAchievements.Clear();
        }

        public static void Init()
        {
            foreach (Achievement achi in achievements)
            {
                achi.Init();
            }
            achiGetMoneyLeft = 4;
            achiGetMoneyRight = -1;
        }

        public static void ResetTranslation()
        {
            foreach (Achievement achi in achievements)
            {
                if (achi != null)
                {
                    achi.ResetTranslation();
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch, so calling it again drops previous entries and reloads
        /// their saved state.
        /// </summary>
        public static void Load()
        {
            achievements.Clear();
            XmlDocument document = QuamelixUtility.GetDocument("achievements");
            if (document != null)
            {
                XmlNode root = document.SelectSingleNode("params");
                int i = 0;
                while (true)
                {
                    // Walks the children named "Achievement" in order, with i advanced by the
                    // helper, until it returns null.
                    XmlNode node = QuamelixUtility.GetNextNodeByName(root, "Achievement", ref i);
                    if (node == null)
                    {
                        break;
                    }

                    // Enum.Parse throws on a type string that is not an AchievementType member,
                    // which aborts the rest of the load.
                    AchievementType type = (AchievementType)System.Enum.Parse(typeof(AchievementType), QuamelixUtility.GetAttributeValueString(node, "type"));
                    string enable = QuamelixUtility.GetAttributeValueString(node, "enable");
                    // Only these four spellings enable an entry. Any other value, including "YES"
                    // or "1", skips it entirely.
                    if (enable.Equals("yes") || enable.Equals("Yes") || enable.Equals("true") || enable.Equals("True"))
                    {
                        string perLevelString = QuamelixUtility.GetAttributeValueString(node, "perLevel");
                        bool perLevel = (perLevelString.Equals("yes") || perLevelString.Equals("Yes") || perLevelString.Equals("true") || perLevelString.Equals("True")) ? true : false;
                        float targetValue = QuamelixUtility.GetAttributeValue(node, "target");

                        string nameId = QuamelixUtility.GetAttributeValueString(node, "nameId");
                        string descriptionId = QuamelixUtility.GetAttributeValueString(node, "descriptionId");

                        RewardType rewardType = (RewardType)System.Enum.Parse(typeof(RewardType), QuamelixUtility.GetAttributeValueString(node, "rewardType"));
                        float rewardValue = QuamelixUtility.GetAttributeValue(node, "rewardValue");

                        Achievement achi = new Achievement();
                        achi.Set(type, perLevel, targetValue, nameId, descriptionId, rewardType, rewardValue);
                        // Load runs after Set because the storage keys depend on type and the
                        // value read depends on perLevel.
                        achi.Load();
                        achievements.Add(achi);
                    }
                }
            }
        }

        public static void Save()
        {
            foreach (Achievement achi in achievements)
            {
                achi.Save();
            }
        }

        public static void Reset()
        {
            foreach (Achievement achi in achievements)
            {
                achi.Reset();
            }
        }

        /// <summary>
        /// Two independent sequence trackers. E.g. taps 3,2,1,0 move the left counter 4→3→2→1→0 and
        /// complete Achi_14. Taps 0,1,2,3 move the right counter -1→0→1→2→3 and complete Achi_15.
        /// </summary>
        public static void AchiGetMoney(int id)
        {
            if (id == achiGetMoneyLeft - 1)
            {
                achiGetMoneyLeft--;
            }
            else
            {
                // E.g. after 3,2 the counter is 2; a tap on 0 resets it to 4, while a tap on 3
                // sets it to 3 as the first step of a fresh run.
                achiGetMoneyLeft = (id == 3) ? 3 : 4;  // this tap may begin a new sequence
            }

            if (achiGetMoneyLeft == 0)
            {
                // The null-conditional covers the case where this achievement is disabled in the
                // XML.
                GetAchievement(AchievementType.Achi_14)?.SetValue(1f);
            }

            if (id == achiGetMoneyRight + 1)
            {
                achiGetMoneyRight++;
            }
            else
            {
                // A tap on 0 out of order counts as the first step of a new ascending run, so the
                // counter becomes 0 instead of -1.
                achiGetMoneyRight = (id == 0) ? 0 : -1;
            }

            if (achiGetMoneyRight == 3)
            {
                GetAchievement(AchievementType.Achi_15)?.SetValue(1f);
            }
        }
    }
}
