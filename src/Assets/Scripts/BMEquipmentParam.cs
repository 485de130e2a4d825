/*
 * Holds one equipment item's per-level price, portion count and preparation time, each in a float
 * array sized from the count the base constructor receives. Two static string tables map the
 * fifteen equipment indices to XML keys and text ids by position. Getters that take no id read the
 * entry at currentLevel and return 0 while it is negative. Unlock passes the id to the base first
 * and then makes it the current level.
 */
using UnityEngine;

/*
 * BMEquipmentParam class. 
 * There are 15 Equipment items.
 * Class provides prices, portions and preparation time per level.
 */

namespace GalleNo.FoodTruck
{
    public class BMEquipmentParam : BMUpgradeParam
    {
        /// <summary>
        /// These indices 0 to 14 pick entries in nameXML and name by position, so the constants and
        /// both arrays must keep the same order; eMax is their count, 15.
        /// </summary>
        public static readonly int MilkDispenser = 0;
        public static readonly int Toaster = 1;
        public static readonly int Bowls = 2;
        public static readonly int YellowFodder = 3;
        public static readonly int GreenFodder = 4;
        public static readonly int RedFodder = 5;
        public static readonly int FishCake = 6;
        public static readonly int FryingPan = 7;
        public static readonly int FryingPanFish = 8;
        public static readonly int Dessert = 9;
        public static readonly int Warmer = 10;
        public static readonly int SausageFridge = 11;
        public static readonly int FishFridge = 12;
        public static readonly int Meat = 13;
        public static readonly int Carrot = 14;
   
        public static readonly int eMax = 15;
        /// <summary>
        /// Indexed by the constants above, for example nameXML[Toaster] gives "EquipmentToaster".
        /// </summary>
        public static string[] nameXML = new string[] { "EquipmentMilkDispenser", "EquipmentToaster",
                                               "EquipmentBowls", "EquipmentYellowFodder",
                                               "EquipmentGreenFodder", "EquipmentRedFodder", "EquipmentFishCake",
                                               "EquipmentFryingPan", "EquipmentFryingPanFish", "EquipmentDessert", "EquipmentWarmer",
                                               "EquipmentSausageFridge", "EquipmentFishFridge", "EquipmentMeat", "EquipmentCarrot"};
        public static string[] name = new string[] { "TID_FOOD_1", "TID_FOOD_2", "TID_FOOD_3", "TID_FOOD_4", "TID_FOOD_5",
                                            "TID_FOOD_6", "TID_FOOD_7", "TID_FOOD_8", "TID_FOOD_9", "TID_FOOD_10",
                                            "TID_FOOD_11", "TID_FOOD_12", "TID_FOOD_13", "TID_FOOD_14", "TID_FOOD_16"};

        private int unlockLevel;                  // Which level will be unlocked

        private float[] price;                    // price for each level
        private float[] portions;                 // how much portion can be made by equipment
        private float[] prepareTime;              // preparation time

        internal int maxUnlockLevel;

        /// <summary>
        /// The arrays are sized from count after the base constructor runs with 5, so valid level
        /// ids run from 0 to 4.
        /// </summary>
        public BMEquipmentParam() : base(5)       // count = 5
        {
            price = new float[count];
            portions = new float[count];
            prepareTime = new float[count];
        }

        public override void Unlock(int id)
        {
            base.Unlock(id);
            // Runs after the base unlock, so the unlocked id becomes the level that the getters
            // without an id read.
            SetCurrentLevel(id);
        }

        public void SetUnlockLevel(int level)
        {
            unlockLevel = level;
        }

        public int GetUnlockLevel()
        {
            return unlockLevel;
        }

        /// <summary>
        /// The id is clamped, so with five levels id 7 reads price[4] and id -1 reads price[0]. The
        /// other id-based getters and setters do not clamp, and an out-of-range id throws
        /// IndexOutOfRangeException.
        /// </summary>
        public float GetPrice(int id)
        {
            // Clamp for safety
            return price[Mathf.Clamp(id, 0, price.Length - 1)];
        }

        public float GetPrice()
        {
            // A negative currentLevel means no level is set, so 0 is returned; GetPortions and
            // GetPrepareTime follow the same rule.
            if (currentLevel >= 0)
                return price[currentLevel];

            return 0;
        }

        public void SetPrice(int id, float price)
        {
            this.price[id] = price;
        }

        public float GetPortions(int id)
        {
            return portions[id];
        }

        public float GetPortions()
        {
            if (currentLevel >= 0)
                return portions[currentLevel];

            return 0;
        }

        public void SetPortions(int id, float portions)
        {
            this.portions[id] = portions;
        }

        public float GetPrepareTime(int id)
        {
            return prepareTime[id];
        }

        public float GetPrepareTime()
        {
            if (currentLevel >= 0)
                return prepareTime[currentLevel];

            return 0;
        }

        public void SetPrepareTime(int id, float prepareTime)
        {
            this.prepareTime[id] = prepareTime;
        }
    } 
}
