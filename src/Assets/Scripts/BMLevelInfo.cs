using System.Collections.Generic;

/*
 * BMLevelInfo class
 * One level of the career: its data (time, customers and their orders, tips, star scores,
 * the dish it unlocks) read from Resources/levels, and the player's best result.
 */

namespace GalleNo.FoodTruck
{
    public class BMLevelInfo
    {
        public float time;                        // level time in seconds
        public float customerDelay;               // seconds between customers
        public float tipValue;                    // tip multiplier
        public int[] starsScore = new int[3];     // money for 1, 2 and 3 stars
        public int unlockDish;                    // dish id (BMMenuCard) unlocked by this level, 0 for none
        public List<BMLevelOrder> orderList = new List<BMLevelOrder>();   // one order per customer

        public bool available;                    // level can be played
        public int userStars;                     // best result
        public int userMoney;
        public int userTip;
        public int lostCustomers;

        public void Reset()
        {
            available = false;
            userStars = 0;
            userMoney = 0;
            userTip = 0;
            lostCustomers = 0;
        }
    }

    /*
     * Order of one customer: up to three dish ids, 0 for none
     */
    public class BMLevelOrder
    {
        public const int maxDishes = 3;

        public int[] order = new int[maxDishes];
    }
}
