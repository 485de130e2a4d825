/*
 * Fills a pre-level info panel for the career's current level with a translated title, the time
 * limit as minutes and seconds, earned and empty star icons, and a pointer and money target for
 * the next star still to earn. Awake loads the menu bar scene additively. Start fills the widgets
 * and then makes this screen current. The button handlers play a sound and switch scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
public class BMLevelInfoScreen : UIScreen
{
    public Text titleText;
    public Text goalMoneyText;
    public Text timeText;
    public Text timeValueText;
    public Text newIngredientText;
	public GameObject newIngredient;

    public GameObject[] stars = new GameObject[3];
    public GameObject[] starsEmpty = new GameObject[3];
    public GameObject[] goalPointer = new GameObject[3];

    private int currentLevel;

    void Awake()
    {
        SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
    }

    public void Start()
    {
		newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW");
      
        currentLevel = BMUserCareer.GetCurrentLevelID();
        BMLevelInfo info = BMUserCareer.levelInfo[currentLevel];

        // The level id starts at zero but is shown starting at one, so id 0 appears as "Level 1".
        titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL") + " " + (currentLevel + 1);
        timeText.text = BMLanguagePack.GetTranslatedString("TID_TIME");
        // The default target is the top star's score. The loop replaces it with the first unearned
        // star's score, so it stays the top score only when all three stars are earned.
        goalMoneyText.text = "" + info.starsScore[2];
        // For example, a time of 125 gives 125/60 -> 2 and 125%60 -> 5, shown as "2:05".
        timeValueText.text = "" + string.Format("{0}:{1:00}", (int) (info.time / 60f), (int)(info.time % 60f));
        
        for (int i = 0; i < 3; ++i)
        {
            goalPointer[i].SetActive(false);

            // Stars below userStars count as earned. For example, userStars 1 shows star 0 full,
            // stars 1 and 2 empty, and the pointer on star 1.
            if (info.userStars <= i)
            {
                stars[i].SetActive(false);
                starsEmpty[i].SetActive(true);

                if (info.userStars == i)
                {
                    goalPointer[i].SetActive(true);
                    goalMoneyText.text = "" + info.starsScore[i];
                }
            }
            else
            {
                stars[i].SetActive(true);
                starsEmpty[i].SetActive(false);

            }
        }

		if(BMUserCareer.newUnlockList.Count == 0)
		{
			newIngredient.SetActive(false);
		}

        onEnable();
    }

    public override void onEnable()
    {
        base.onEnable();

        // Only the first call records the previous screen as parent, so later calls leave the
        // parent unchanged.
        if (parentScreen == null)
        {
            parentScreen = UIScreen.currentScreen;
        }

        UIScreen.currentScreen = this;
    }

    void Update()
    {

    }

    public void Play()
    {
        SoundsManager.PlaySound(global::SoundsName.ui_button);
        SceneManager.LoadScene(BMScenesList.Loading);
    }

    public void Home()
    {
        SoundsManager.PlaySound(global::SoundsName.menu1);
        SceneManager.LoadScene(BMScenesList.MainMenu);
    }

    public void KitchenUpgrades()
    {
        SoundsManager.PlaySound(global::SoundsName.menu1);
		SceneManager.LoadScene(BMScenesList.FoodUpgrade);
    }

    public void InteriorUpgrades()
    {
    }
}
}
