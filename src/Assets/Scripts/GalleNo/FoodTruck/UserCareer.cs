/*
 * Holds the player's coins and diamonds in one lazily created object. BMUserCareer resets, loads
 * and saves it with the career. Money added to the wallet also feeds three career-wide
 * achievements. Spending goes through TakeMoney, which refuses amounts the wallet cannot cover.
 */
using UnityEngine;

/*
 * UserCareer class
 * The wallet: coins and diamonds. Reset, loaded and saved with BMUserCareer.
 */

namespace GalleNo.FoodTruck
{
    public class UserCareer
    {
        static UserCareer instance;

        public static UserCareer Instance
        {
            get
            {
                // Created on first access; the same object is returned afterwards.
                if (instance == null)
                    instance = new UserCareer();
                return instance;
            }
        }

        public float Money { get; private set; }

        public int Diamonds { get; private set; }

        public void AddMoney(float value)
        {
            // Never drops below 0, so a large negative amount empties the wallet.
            Money = Mathf.Max(0f, Money + value);

            if (value > 0f)
            {
                // coins collected over the whole career
                AddAchievementValue(AchievementType.Achi_4_1, value);
                AddAchievementValue(AchievementType.Achi_4_2, value);
                AddAchievementValue(AchievementType.Achi_4_3, value);
            }
        }

        // Takes the coins if the wallet holds them
        public bool TakeMoney(float value)
        {
            // Returns false and leaves the wallet unchanged when it holds too little. Spending
            // does not touch the achievements.
            if (value > Money)
                return false;

            Money -= value;
            return true;
        }

        public void AddDiamonds(int value)
        {
            Diamonds = Mathf.Max(0, Diamonds + value);
        }

        public void Reset()
        {
            // Depends on startMoney, so the career params must be read first, as
            // BMUserCareer.Reset does.
            Money = BMUserCareer.startMoney;
            Diamonds = 0;
        }

        public void Load()
        {
            // The current values act as defaults, so missing keys keep the reset wallet.
            Money = PlayerPrefs.GetFloat("FT_Money", Money);
            Diamonds = PlayerPrefs.GetInt("FT_Diamonds", Diamonds);
        }

        public void Save()
        {
            PlayerPrefs.SetFloat("FT_Money", Money);
            PlayerPrefs.SetInt("FT_Diamonds", Diamonds);
        }

        static void AddAchievementValue(AchievementType type, float value)
        {
            Achievement achi = Achievements.GetAchievement(type);
            // An achievement type with no entry is skipped.
            if (achi != null)
                achi.AddValue(value);
        }
    }
}
