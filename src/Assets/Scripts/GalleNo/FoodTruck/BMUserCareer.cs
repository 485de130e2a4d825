/*
 * Keeps the whole career in static state: tuning values and equipment and decoration params from
 * the "career" XML, the level list from the "levels" XML, and progress that Save writes to and
 * Load reads from PlayerPrefs. Reset builds a new game and runs Initialize on its first call. Load
 * only overlays saved values, so Reset must come first. Both end by recomputing the upgrade
 * fractions, and through them the cached waiting time and tip amount that the customer getters
 * return. The wallet, achievements, statistics and tutorials are reset, loaded and saved along
 * with the career.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/*
 * BMUserCareer class
 * The career: equipment, decorations, levels, candies, dirt, language and play time.
 * Data comes from Resources/career (params) and Resources/levels, progress lives in PlayerPrefs.
 * currentLevel is the 1-based number of the level played, GetCurrentLevelID() its index.
 */

namespace GalleNo.FoodTruck
{
    public static class BMUserCareer
    {
        /// <summary>
        /// Filled at type initialization with one new param per slot, so entries are never null
        /// even before any XML is read.
        /// </summary>
        public static BMEquipmentParam[] equipment = CreateParams<BMEquipmentParam>(BMEquipmentParam.eMax);
        public static BMDecorationParam[] decorationUpgrade = CreateParams<BMDecorationParam>(BMDecorationParam.eMax);
        /// <summary>
        /// Index i is the i-th Level element of the levels XML. It stays empty until Initialize
        /// runs.
        /// </summary>
        public static BMLevelInfo[] levelInfo = new BMLevelInfo[0];
        public static List<int> newUnlockList = new List<int>();     // equipment ids unlocked by the last opened level

        public static int languageId = -1;                           // < 0: not chosen yet
        public static bool readFromURL = false;
        public static int currentLevel = 1;
        public static bool congratulationScreen = true;

        public static int candyCurrNum;
        public static int candyMaxNum = 3;
        public static int candyCost = 30;
        public static float candyBonusTime = 10f;

        public static float Dirt;
        public static float totalGameplayTime;

        public static float startMoney = 100f;
        public static float customerPerfectServiceBonus = 0.2f;
        public static float customerFastServiceBonus = 0.1f;
        public static float customerTimerDelay = 2f;

        static float customerWaitingTime = 40f;      // base waiting time of a customer
        static float customerAdditionalTime = 12f;   // more waiting time for each further order
        static float fulfillOrderTime = 4f;          // waiting time given back for a served order

        /// <summary>
        /// Derived values, recomputed by UpdateWaitingTime and UpdateTipAmount. Their getters
        /// return stale values until those run.
        /// </summary>
        static float waitingTime;
        static float tipAmount;
        static float equipmentProgress;
        static float interiorProgress;

        static XmlDocument careerDocument;
        static bool initialized;

        static T[] CreateParams<T>(int count) where T : new()
        {
            T[] list = new T[count];
            for (int i = 0; i < list.Length; i++)
                list[i] = new T();
            return list;
        }

        #region Data

        // Reads the career params and the levels
        public static void Initialize()
        {
            // Set before reading, so a missing document still counts as initialized; the fields
            // then keep their coded defaults.
            initialized = true;
            careerDocument = QuamelixUtility.GetDocument("career");
            ReadParams();
            ReadLevels(QuamelixUtility.GetDocument("levels"));
        }

        /// <summary>
        /// Starts from the first child each time, so it returns the first element with that name.
        /// It returns null for a null parent.
        /// </summary>
        static XmlNode FindNode(XmlNode parent, string name)
        {
            int index = 0;
            return QuamelixUtility.GetNextNodeByName(parent, name, ref index);
        }

        // Fills equipment and decorations from the params (also clears their progress)
        static void ReadParams()
        {
            XmlNode root = careerDocument != null ? careerDocument.SelectSingleNode("params") : null;

            // A missing node leaves the value unchanged. A present node with a missing or
            // non-numeric attribute sets 0.
            XmlNode node = FindNode(root, "Start");
            if (node != null)
            {
                startMoney = QuamelixUtility.GetAttributeValue(node, "money");
            }

            node = FindNode(root, "Candy");
            if (node != null)
            {
                candyCost = (int)QuamelixUtility.GetAttributeValue(node, "cost");
                candyMaxNum = (int)QuamelixUtility.GetAttributeValue(node, "max");
                candyBonusTime = QuamelixUtility.GetAttributeValue(node, "bonusTime");
            }

            node = FindNode(root, "Service");
            if (node != null)
            {
                customerWaitingTime = QuamelixUtility.GetAttributeValue(node, "waitingTime");
                customerAdditionalTime = QuamelixUtility.GetAttributeValue(node, "additionalTime");
                fulfillOrderTime = QuamelixUtility.GetAttributeValue(node, "fulfillOrderTime");
                customerTimerDelay = QuamelixUtility.GetAttributeValue(node, "timerDelay");
                customerPerfectServiceBonus = QuamelixUtility.GetAttributeValue(node, "perfectServiceBonus");
                customerFastServiceBonus = QuamelixUtility.GetAttributeValue(node, "fastServiceBonus");
            }

            for (int i = 0; i < equipment.Length; i++)
            {
                BMEquipmentParam param = equipment[i];
                // Reset runs before the lookup, so a param whose node is missing stays reset.
                param.Reset();

                node = FindNode(root, BMEquipmentParam.nameXML[i]);
                if (node == null)
                    continue;

                param.SetUnlockLevel((int)QuamelixUtility.GetAttributeValue(node, "unlockLevel"));
                int index = 0;
                // The shared index walks successive Level children. Reading stops at whichever
                // runs out first, the param's Count or the Level elements. Extra Level elements
                // are ignored.
                for (int level = 0; level < param.Count(); level++)
                {
                    XmlNode levelNode = QuamelixUtility.GetNextNodeByName(node, "Level", ref index);
                    if (levelNode == null)
                        break;

                    param.SetPrice(level, QuamelixUtility.GetAttributeValue(levelNode, "price"));
                    param.SetPortions(level, QuamelixUtility.GetAttributeValue(levelNode, "portions"));
                    param.SetPrepareTime(level, QuamelixUtility.GetAttributeValue(levelNode, "prepareTime"));
                    param.SetUpgradePrice(level, QuamelixUtility.GetAttributeValue(levelNode, "upgradePrice"));
                }
            }

            for (int i = 0; i < decorationUpgrade.Length; i++)
            {
                BMDecorationParam param = decorationUpgrade[i];
                param.Reset();

                node = FindNode(root, BMDecorationParam.nameXML[i]);
                if (node == null)
                    continue;

                int index = 0;
                for (int level = 0; level < param.Count(); level++)
                {
                    XmlNode levelNode = QuamelixUtility.GetNextNodeByName(node, "Level", ref index);
                    if (levelNode == null)
                        break;

                    param.Init(level, QuamelixUtility.GetAttributeValue(levelNode, "waitingTime"),
                        QuamelixUtility.GetAttributeValue(levelNode, "tipAmount"));
                    param.SetUpgradePrice(level, QuamelixUtility.GetAttributeValue(levelNode, "upgradePrice"));
                }
            }
        }

        static void ReadLevels(XmlDocument document)
        {
            List<BMLevelInfo> levels = new List<BMLevelInfo>();
            XmlNode root = document != null ? document.SelectSingleNode("params") : null;
            int i = 0;
            while (true)
            {
                XmlNode node = QuamelixUtility.GetNextNodeByName(root, "Level", ref i);
                if (node == null)
                    break;

                BMLevelInfo info = new BMLevelInfo();
                info.time = QuamelixUtility.GetAttributeValue(node, "time");
                info.customerDelay = QuamelixUtility.GetAttributeValue(node, "customerDelay");
                info.tipValue = QuamelixUtility.GetAttributeValue(node, "tipValue");
                // The cast truncates toward zero, so a value of 150.7 reads as 150.
                info.starsScore[0] = (int)QuamelixUtility.GetAttributeValue(node, "star1");
                info.starsScore[1] = (int)QuamelixUtility.GetAttributeValue(node, "star2");
                info.starsScore[2] = (int)QuamelixUtility.GetAttributeValue(node, "star3");
                info.unlockDish = (int)QuamelixUtility.GetAttributeValue(node, "unlockDish");

                int j = 0;
                while (true)
                {
                    XmlNode orderNode = QuamelixUtility.GetNextNodeByName(node, "Order", ref j);
                    if (orderNode == null)
                        break;

                    BMLevelOrder order = new BMLevelOrder();
                    for (int k = 0; k < BMLevelOrder.maxDishes; k++)
                        order.order[k] = (int)QuamelixUtility.GetAttributeValue(orderNode, "dish" + (k + 1));
                    info.orderList.Add(order);
                }
                levels.Add(info);
            }
            levelInfo = levels.ToArray();
        }

        #endregion
        #region New game, load, save

        // A new game: first level open, starting equipment, full wallet, tutorials on
        public static void Reset()
        {
            // Levels are read only on the first call. Later calls only re-read the params, which
            // also clears equipment and decoration progress.
            if (!initialized)
                Initialize();
            else
                ReadParams();
            foreach (BMLevelInfo info in levelInfo)
                info.Reset();
            if (levelInfo.Length > 0)
                levelInfo[0].available = true;

            foreach (BMDecorationParam param in decorationUpgrade)
            {
                param.Unlock(0);                 // basic decorations, level 0 is free
                param.SetCurrentLevel(0);
            }

            newUnlockList.Clear();
            currentLevel = 1;
            languageId = -1;
            congratulationScreen = true;
            candyCurrNum = 0;
            Dirt = 0f;
            totalGameplayTime = 0f;

            // Runs after currentLevel is set to 1. Reached is then 1, so only equipment with an
            // unlock level of 1 or less is given.
            CheckUnlockEquipment();              // starting equipment at upgrade 0

            // The wallet reset reads startMoney, which ReadParams has just set.
            UserCareer.Instance.Reset();
            Achievements.Reset();
            StatisticsManager.Reset();
            Tutorial.ResetTutorials();

            UpdateAll();
        }

        // The saved game over a new game (callers Reset first; what is not saved keeps its new-game value)
        public static void Load()
        {
            // Each default is the value already in memory, so a missing key keeps what Reset set.
            currentLevel = PlayerPrefs.GetInt("FT_CurrentLevel", currentLevel);
            languageId = PlayerPrefs.GetInt("FT_Language", languageId);
            congratulationScreen = PlayerPrefs.GetInt("FT_Congratulation", congratulationScreen ? 1 : 0) != 0;
            candyCurrNum = PlayerPrefs.GetInt("FT_Candies", candyCurrNum);
            Dirt = PlayerPrefs.GetFloat("FT_Dirt", Dirt);
            totalGameplayTime = PlayerPrefs.GetFloat("FT_TotalTime", totalGameplayTime);

            for (int i = 0; i < levelInfo.Length; i++)
            {
                int[] values = ParseInts(PlayerPrefs.GetString("FT_Level" + i, string.Empty));
                // The saved string is "available,stars,money,tip,lost". Fewer than five parsed
                // numbers, as with an empty string, leaves the level's reset values.
                if (values.Length < 5)
                    continue;

                BMLevelInfo info = levelInfo[i];
                info.available = values[0] != 0;
                info.userStars = values[1];
                info.userMoney = values[2];
                info.userTip = values[3];
                info.lostCustomers = values[4];
            }

            for (int i = 0; i < equipment.Length; i++)
            {
                int level = PlayerPrefs.GetInt("FT_Equipment" + i, equipment[i].GetCurrentLevel());
                // Unlocks every upgrade from 0 up to the saved level, capped at Count. A saved
                // level below 0 unlocks nothing.
                for (int j = 0; j <= level && j < equipment[i].Count(); j++)
                    equipment[i].Unlock(j);
            }

            for (int i = 0; i < decorationUpgrade.Length; i++)
            {
                BMDecorationParam param = decorationUpgrade[i];
                // Bit j set means level j was bought; the default of 1 means only level 0. For
                // example, 5 (binary 101) unlocks levels 0 and 2.
                int bought = PlayerPrefs.GetInt("FT_Decoration" + i + "Bought", 1);
                for (int j = 0; j < param.Count(); j++)
                {
                    if ((bought & (1 << j)) != 0)
                        param.Unlock(j);
                }
                param.SetCurrentLevel(PlayerPrefs.GetInt("FT_Decoration" + i + "Level", param.GetCurrentLevel()));
            }

            newUnlockList.Clear();
            newUnlockList.AddRange(ParseInts(PlayerPrefs.GetString("FT_NewUnlock", string.Empty)));

            // Runs after currentLevel and level availability are loaded, so equipment whose unlock
            // level has been reached is given even if the save lacks it.
            CheckUnlockEquipment();

            UserCareer.Instance.Load();
            Achievements.Load();
            StatisticsManager.Load();
            Tutorial.Load();

            UpdateAll();
        }

        public static void Save()
        {
            PlayerPrefs.SetInt("FT_CurrentLevel", currentLevel);
            PlayerPrefs.SetInt("FT_Language", languageId);
            PlayerPrefs.SetInt("FT_Congratulation", congratulationScreen ? 1 : 0);
            PlayerPrefs.SetInt("FT_Candies", candyCurrNum);
            PlayerPrefs.SetFloat("FT_Dirt", Dirt);
            PlayerPrefs.SetFloat("FT_TotalTime", totalGameplayTime);

            for (int i = 0; i < levelInfo.Length; i++)
            {
                BMLevelInfo info = levelInfo[i];
                // Mirrors the five-value format that Load parses.
                PlayerPrefs.SetString("FT_Level" + i, (info.available ? 1 : 0) + "," + info.userStars + ","
                    + info.userMoney + "," + info.userTip + "," + info.lostCustomers);
            }

            for (int i = 0; i < equipment.Length; i++)
                PlayerPrefs.SetInt("FT_Equipment" + i, equipment[i].GetCurrentLevel());

            for (int i = 0; i < decorationUpgrade.Length; i++)
            {
                BMDecorationParam param = decorationUpgrade[i];
                int bought = 0;
                // Packs each available level into a bit, the inverse of the loop in Load.
                for (int j = 0; j < param.Count(); j++)
                {
                    if (param.IsAvailable(j))
                        bought |= 1 << j;
                }
                PlayerPrefs.SetInt("FT_Decoration" + i + "Bought", bought);
                PlayerPrefs.SetInt("FT_Decoration" + i + "Level", param.GetCurrentLevel());
            }

            // An empty list saves an empty string, which ParseInts turns back into an empty array.
            PlayerPrefs.SetString("FT_NewUnlock", string.Join(",", newUnlockList));

            UserCareer.Instance.Save();
            Achievements.Save();
            StatisticsManager.Save();
            Tutorial.Save();
        }

        static int[] ParseInts(string text)
        {
            List<int> values = new List<int>();
            // Parts that do not parse are dropped. An empty string splits to one empty part, so it
            // yields an empty array. "1,3,250" gives 1, 3, 250.
            foreach (string part in text.Split(','))
            {
                int value;
                if (int.TryParse(part, out value))
                    values.Add(value);
            }
            return values.ToArray();
        }

        static void UpdateAll()
        {
            UpdateEquipmentUpgrade();
            UpdateInteriorUpgrade();
        }

        #endregion
        #region Levels and unlocks

        public static int GetCurrentLevelID()
        {
            // Clamps currentLevel - 1 into the level range. currentLevel 1 gives 0, currentLevel
            // 12 with 10 levels gives 9, and with no levels the result is 0.
            return Mathf.Max(0, Mathf.Min(currentLevel - 1, levelInfo.Length - 1));
        }

        public static int GetCompletedLevels()
        {
            int count = 0;
            foreach (BMLevelInfo info in levelInfo)
            {
                // Counts every level with stars, whether or not the completed levels are
                // consecutive.
                if (info.userStars > 0)
                    count++;
            }
            return count;
        }

        // Number (1-based) of the last level that can be played
        static int GetReachedLevel()
        {
            // The highest available index plus one, so gaps do not lower it. The result is 0 when
            // no level is available.
            int reached = 0;
            for (int i = 0; i < levelInfo.Length; i++)
            {
                if (levelInfo[i].available)
                    reached = i + 1;
            }
            return reached;
        }

        // Equipment whose unlock level is reached is given at upgrade 0
        public static void CheckUnlockEquipment()
        {
            // Unlock levels are 1-based level numbers. With level 3 available and currentLevel 2,
            // reached is 3, and equipment with unlock level 3 receives upgrade 0.
            int reached = Mathf.Max(GetReachedLevel(), currentLevel);
            foreach (BMEquipmentParam param in equipment)
            {
                // Only params whose current level is below 0 are touched, so upgrades already
                // owned are kept.
                if (param.GetCurrentLevel() < 0 && param.GetUnlockLevel() <= reached)
                    param.Unlock(0);
            }
            UpdateEquipmentUpgrade();
        }

        // Equipment unlocked by the level with index level (just opened)
        public static void FindNewUnlockForLevel(int level)
        {
            newUnlockList.Clear();
            for (int i = 0; i < equipment.Length; i++)
            {
                // Level is an index and unlock levels are 1-based. Index 4, the fifth level, lists
                // equipment with unlock level 5.
                if (equipment[i].GetUnlockLevel() == level + 1)
                    newUnlockList.Add(i);
            }
        }

        public static void ResetNewUnlockList()
        {
            newUnlockList.Clear();
        }

        // Dishes of the menu card that a level unlocks are locked until that level is open
        public static void UpdateDishesLock()
        {
            BMMenuCard menuCard = BMMenuCard.GetInstance();
            if (menuCard == null || menuCard.dishes == null)
                return;

            foreach (BMFoodContainer dish in menuCard.dishes)
            {
                if (dish == null)
                    continue;

                // A dish starts unlocked. Only the first level whose unlockDish matches its id
                // decides otherwise. Ids of 0 or below, and dishes no level lists, stay unlocked.
                dish.isUnlocked = true;
                for (int i = 0; i < levelInfo.Length; i++)
                {
                    if (dish.id > 0 && levelInfo[i].unlockDish == dish.id)
                    {
                        dish.isUnlocked = levelInfo[i].available;
                        break;
                    }
                }
            }
        }

        #endregion
        #region Customers

        public static void UpdateWaitingTime()
        {
            // The base time plus each decoration's contribution, so buying decorations lengthens a
            // customer's patience.
            waitingTime = customerWaitingTime;
            foreach (BMDecorationParam param in decorationUpgrade)
                waitingTime += param.GetWaitingTime();
        }

        public static void UpdateTipAmount()
        {
            tipAmount = 0f;
            foreach (BMDecorationParam param in decorationUpgrade)
                tipAmount += param.GetTipAmount();
        }

        public static float GetWaitingTime()
        {
            return waitingTime;
        }

        public static float GetAdditionalTime()
        {
            return customerAdditionalTime;
        }

        public static float GetFulfillOrderTime()
        {
            return fulfillOrderTime;
        }

        public static float GetTipAmount()
        {
            return tipAmount;
        }

        public static void AddDirt(float value)
        {
            // Kept between 0 and 1. For example, 0.9 plus 0.3 gives 1.
            Dirt = Mathf.Clamp01(Dirt + value);
        }

        #endregion
        #region Upgrades

        // Fraction of the equipment upgrades bought (upgrade 0 comes with the unlock)
        public static void UpdateEquipmentUpgrade()
        {
            int bought = 0;
            int total = 0;
            foreach (BMEquipmentParam param in equipment)
            {
                // A current level below 0 counts as nothing bought. Upgrade 0 is not counted, and
                // each param can add at most Count - 1. Two params of 4 levels at levels 2 and -1
                // give 2 of 6, about 0.33.
                bought += Mathf.Max(0, param.GetCurrentLevel());
                total += param.Count() - 1;
            }
            // With no upgrades to count the progress is 0, which avoids a division by zero.
            equipmentProgress = total > 0 ? Mathf.Clamp01((float)bought / total) : 0f;
        }

        // Fraction of the decoration upgrades bought (level 0 is free), and what they give
        public static void UpdateInteriorUpgrade()
        {
            int bought = 0;
            int total = 0;
            foreach (BMDecorationParam param in decorationUpgrade)
            {
                // Starts at level 1 because level 0 is free. Any available level counts, even when
                // lower levels are not bought.
                for (int i = 1; i < param.Count(); i++)
                {
                    if (param.IsAvailable(i))
                        bought++;
                }
                total += param.Count() - 1;
            }
            interiorProgress = total > 0 ? Mathf.Clamp01((float)bought / total) : 0f;

            // The cached waiting time and tip depend on decorations, so any decoration change must
            // go through this method for them to update.
            UpdateWaitingTime();
            UpdateTipAmount();
        }

        public static float GetEquipmentProgress()
        {
            return equipmentProgress;
        }

        public static float GetInteriorProgress()
        {
            return interiorProgress;
        }

        #endregion
    }
}
