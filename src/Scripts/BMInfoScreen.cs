/*
 * Shows a tutorial popup that invites the player to buy an item. Before the popup's scene loads,
 * one of the static Init methods stores the translated name, description and id, which Start
 * copies into the UI. onEnable records the screen that was current as the parent. GoToShop may
 * advance the current level, sets the tutorial flag for the stored id, preselects the matching
 * card and loads the upgrade scene. onBack re-enables the parent and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo.TimeManagers;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
public class BMInfoScreen : UIScreen
{
    public GameObject mainObject;
    public Sprite[] spriteIcons;
    public Text buttonText;
    public Text name;
    public Text description;
    public Image icon;
    /// <summary>
    /// Static, so values set by an Init call survive until this popup's Start reads them.
    /// </summary>
    private static string initName = string.Empty;
    private static string initDescription = string.Empty;
    private static int initID;

    public void Start()
    {
        SoundsManager.PlaySound(global::SoundsName.screen_open);

        name.text = initName;
        description.text = initDescription;
        // initID, 0 to 5 from the Init methods, indexes spriteIcons, so the icons must follow that
        // order.
        icon.sprite = spriteIcons[initID];
        buttonText.text = BMLanguagePack.GetTranslatedString("TID_SHOP");

        onEnable();
    }

    public override void onEnable()
    {
        // The parent is captured only once, so re-enabling does not replace it with this popup.
        if (parentScreen == null)
        {
            parentScreen = UIScreen.currentScreen;
        }

        UIScreen.currentScreen = this;
    }

    public void onBack()
    {
        if (parentScreen != null)
        {
            parentScreen.EnableScreen();
        }

        GameObject.Destroy(mainObject);
    }

    public void GoToShop()
    {
        SoundsManager.PlaySound(global::SoundsName.menu1);

        int currentLevel = BMUserCareer.GetCurrentLevelID();

        // Advances the level only when a next level exists below 60 and is available. For example,
        // level 4 moves to 5 if level 5 is available.
        if (currentLevel + 1 < 60 && BMUserCareer.levelInfo[currentLevel + 1].available)
        {
            ++BMUserCareer.currentLevel;
        }
       
        // Each id sets its tutorial purchase flag. Ids 1–4 queue an equipment card through
        // BMEquipmentScroll.ActiveItem, which that scroll consumes when the upgrade scene starts.
        // Id 5 opens the decoration tab and queues its first item instead.
        if (initID == 0)
        {
            BMTutorialEquipment.tutorialEquipment_FryingPanBuy = true;
            SceneManager.LoadScene(BMScenesList.FoodUpgrade);
        }
        else if(initID == 1)
        {
            BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy = true;
            BMEquipmentScroll.ActiveItem(BMEquipmentParam.Bowls);
            SceneManager.LoadScene(BMScenesList.FoodUpgrade);
        }
        else if (initID == 2)
        {
            BMTutorialEquipment.tutorialEquipment_BeefBuy = true;
            BMEquipmentScroll.ActiveItem(2);
            SceneManager.LoadScene(BMScenesList.FoodUpgrade);
        }
        else if (initID == 3)
        {
            BMTutorialEquipment.tutorialEquipment_RollBuy = true;
            BMEquipmentScroll.ActiveItem(3);
            SceneManager.LoadScene(BMScenesList.FoodUpgrade);
        }
        else if (initID == 4)
        {
            BMTutorialEquipment.tutorialEquipment_CheeseBuy = true;
            BMEquipmentScroll.ActiveItem(4);
            SceneManager.LoadScene(BMScenesList.FoodUpgrade);
        }
        else if(initID == 5)
        {
            BMTutorialDecoration.tutorialChairBuy = true;
            UpgradeMenu.ActiveDecorationTab();
            BMDecorationScroll.ActiveItem(0);
            SceneManager.LoadScene(BMScenesList.FoodUpgrade);
        }
        
        // Runs after the scene load is requested, restoring the parent and removing this popup
        // either way.
        onBack();
    }

    /// <summary>
    /// Each Init must be called before the popup loads; Start reads the values only once.
    /// </summary>
    public static void InitOven()
    {
        initName = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_1");
        initDescription = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_1");
        initID = 0;
    }

    public static void InitPlate()
    {
        initName = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_2");
        initDescription = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_2");
        initID = 1;
    }

    public static void InitBeefBuy()
    {
        initName = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_3");
        initDescription = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_3");
        initID = 2;
    }

    public static void InitRollBuy()
    {
        initName = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_3");
        initDescription = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_3");
        initID = 3;
    }

    public static void InitCheeseBuy()
    {
        initName = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_3");
        initDescription = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_3");
        initID = 4;
    }

    public static void InitDecoration()
    {
        initName = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_4");
        initDescription = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_4");
        initID = 5;
    }
}
}
