/*
 * Holds a waiting-time bonus and a tip bonus for each level of a decoration upgrade and adds them
 * up in several ways: up to the current level, over the levels flagged available, over all levels,
 * or as the largest single level. count, currentLevel and isAvailable come from the BMUpgradeParam
 * base. Init fills one level at a time, and Reset zeroes both arrays after the base reset.
 */
using UnityEngine;

/*
 * BMDecorationParam class
 * Simple class containts waiting time & tips ampount (of course per one Decoration)
 */

namespace GalleNo.FoodTruck
{
    /*
     * BMUpgradeParam is the base for specific upgrade (like decoration, equipment...)
     */
    public class BMDecorationParam : BMUpgradeParam
    {
        //Tell which enum is for which value
        public static int Wall = 0;
        public static int Chairs = 1;
        public static int Umbrellas = 2;
        public static int Fence = 3;
        public static int Plants = 4;

        /// <summary>
        /// eMax is the number of decoration kinds and the length of nameXML and name, which are
        /// indexed by the kind constants above.
        /// </summary>
        public static int eMax = 5;

        public static string[] nameXML = new string[] { "Wall", "Chairs", "Umbrellas", "Fence", "Flowers" };
        public static string[] name = new string[] {"TID_DECORATION_1", "TID_DECORATION_2", "TID_DECORATION_3",
                                          "TID_DECORATION_4", "TID_DECORATION_5"};

        private float[] waitingTime;                //Increase waiting time per Decoration

        private float[] tipAmount;                  //Increase tip amount per Decoration

        /// <summary>
        /// Both arrays are sized by count from the base constructor.
        /// </summary>
        public BMDecorationParam() : base(4) //Base = base class constructor for 4 elements
        {
            waitingTime = new float[count]; 
            tipAmount = new float[count];
        }

        public void Init(int level, float waitingTime, float tipAmount)
        {
            // level must be below count, or the array write throws.
            this.waitingTime[level] = waitingTime;
            this.tipAmount[level] = tipAmount;
        }

        public float GetWaitingTime(int id)
        {
            return waitingTime[id];
        }

        public float GetTipAmount(int id)
        {
            return tipAmount[id];
        }

        public float GetWaitingTime()
        {
            float waitTime = 0f;
            // Cumulative over levels 0 to currentLevel inclusive: {2, 3, 5, 0} at currentLevel 1
            // gives 5, and a currentLevel below 0 gives 0.
            for (int i = 0; i <= currentLevel; i++)
                waitTime += waitingTime[i];

            return waitTime;
        }

        public float GetTipAmount()
        {
            float tipAmount = 0f;
            for (int i = 0; i <= currentLevel; i++)
                tipAmount += this.tipAmount[i];

            return tipAmount;
        }

        public float GetAvailableWaitingTime()
        {
            float waitTime = 0f;
            // Sums only the levels whose isAvailable flag is set, whatever currentLevel is.
            for (int i = 0; i < waitingTime.Length; i++)
                if (isAvailable[i])
                    waitTime += waitingTime[i];

            return waitTime;
        }

        public float GetAvailableTipAmount()
        {
            float tipAmount = 0f;
            for (int i = 0; i < this.tipAmount.Length; i++)
                if (isAvailable[i])
                    tipAmount += this.tipAmount[i];

            return tipAmount;
        }

        public float GetMaxWaitingTime()
        {
            float waitTime = 0f;

            // Largest single level value, starting from 0, so if every value is negative the
            // result is 0.
            for (int i = 0; i < waitingTime.Length; i++)
                if (waitingTime[i] > waitTime)
                    waitTime = waitingTime[i];

            return waitTime;
        }

        public float GetAllTipAmount()
        {
            float tipAmount = 0f;

            for (int i = 0; i < this.tipAmount.Length; i++)
                tipAmount += this.tipAmount[i];

            return tipAmount;
        }

        public float GetAllWaitingTime()
        {
            float waitTime = 0f;

            for (int i = 0; i < waitingTime.Length; i++)
                waitTime += waitingTime[i];

            return waitTime;
        }

        public float GetMaxTipAmount()
        {
            float tipAmount = 0f;

            for (int i = 0; i < this.tipAmount.Length; i++)
                if (this.tipAmount[i] > tipAmount)
                    tipAmount = this.tipAmount[i];

            return tipAmount;
        }

        public override void Reset()
        {
            base.Reset();

            // Zeroes every level's values after the base reset; the arrays keep their size.
            for (int i = 0; i < count; i++)
            {
                waitingTime[i] = 0;
                tipAmount[i] = 0;
            }

        }

    } 
}
