/*
 * Runs the main menu. It makes sure the menu bar scene is loaded additively. It shows kitchen
 * upgrade progress as the mean of equipment and interior progress and hides the new-ingredient
 * badge when the unlock list is empty, refreshing both every frame. A coroutine waits until the
 * menu scene is loaded and the init scene is gone, then starts music, ambient sound and the car
 * light animation. The buttons play a sound and load their scene. Back or Escape opens a yes/no
 * quit prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
public class BMMainMenuScreen : UIScreen 
{
    /// <summary>
    /// Static, so it keeps its realtimeSinceStartup value across menu reloads. OnLoad updates it at
    /// most once per 30 seconds.
    /// </summary>
    private static float lastHornSound = 0;

    public UIScreen onBackScreen;

    public Image interiorUpgradeProgress;
	public Image kitchenUpgradeProgress;

	public GameObject newIngredient;
	public Animator blindAnimator;
	public Animator carLightsAnimator;

    public void Awake()
    {
        // Checked first so returning to the menu does not load the menu bar a second time.
        if(!UIScreen.IsLoaded(BMScenesList.MenuBar))
            UIScreen.LoadSceneAdditive(BMScenesList.MenuBar);
    }

    public void Start()
    {
        BMUserCareer.UpdateInteriorUpgrade();
		BMUserCareer.UpdateEquipmentUpgrade();

		kitchenUpgradeProgress.fillAmount = (BMUserCareer.GetEquipmentProgress() + BMUserCareer.GetInteriorProgress())/2;

		// This screen only ever hides the badge, never shows it again.
		if(BMUserCareer.newUnlockList.Count == 0)
		{
			newIngredient.SetActive(false);
		}

        onEnable();

        StartCoroutine(OnLoad());
    }

    IEnumerator OnLoad()
    {
        WaitForSeconds wait = new WaitForSeconds(0.05f);

        // Polls every 0.05 seconds until the main menu is loaded and the init scene has unloaded.
        while(!UIScreen.IsLoaded(BMScenesList.MainMenu) || UIScreen.IsLoaded(BMScenesList.Init))
        {
            yield return wait;
        }

        SoundsManager.PlayMusicFade(global::SoundsName.music_menu, 1, .6f);
        SoundsManager.PlaySound(global::SoundsName.background_menu);

        if(lastHornSound == 0 || lastHornSound + 30 < Time.realtimeSinceStartup)
        {
            lastHornSound = Time.realtimeSinceStartup;
        }

		if (carLightsAnimator != null) 
		{
			carLightsAnimator.Play("lights", 0, 0);

		}
    }

    public override void onEnable()
    {
        base.onEnable();

        UIScreen.currentScreen = this;
        // The main menu is the root screen, so it has no parent to go back to.
        parentScreen = null;

		// Cleared on every enable so Play works again after the menu returns.
		playAction = false;

        // On this screen, the menu bar's back button opens Settings.
        BMMenuBar.SetBackType(BMMenuBar.BackType.Settings);
        BMMenuBar.SetDelegateFunction(Settings);
    }

    public override void onDisable()
    {
        base.onDisable();
        SoundsManager.StopSound(global::SoundsName.background_menu);
    }

    public void OnDestroy()
    {
        // Application.isPlaying limits this to play mode.
        if(Application.isPlaying)
        {
            SoundsManager.StopSound(global::SoundsName.background_menu);
        }
    }

    void Update()
    {
        kitchenUpgradeProgress.fillAmount = (BMUserCareer.GetEquipmentProgress() + BMUserCareer.GetInteriorProgress())/2;

		if(BMUserCareer.newUnlockList.Count == 0)
        {
            newIngredient.SetActive(false);
        }

		if (Input.GetKeyDown(KeyCode.Escape) && IsEnable())
			onBack();
    }

    void QuitGame()
    {
        BMApplicationData.Quit();
    }
	
	bool playAction;

    public void PlayButton()
    {
		// playAction blocks repeated taps until onEnable clears it.
		if(playAction)
			return;
		
		playAction = true;

		if(blindAnimator != null)
		{
			blindAnimator.Play("start", 0, 0);
		}

        SoundsManager.PlaySound(global::SoundsName.ui_button);

        // Waits 0.1 seconds so the blind animation starts before the scene changes. The string
        // must match PlayAction's name.
        this.Invoke("PlayAction", 0.1f);
        
    }

    void PlayAction()
    {
		SceneManager.LoadScene(BMScenesList.LevelSelect);
    }

    public void DecorationButton()
    {
        SoundsManager.PlaySound(global::SoundsName.menu1);
		SceneManager.LoadScene(BMScenesList.Decoration);
    }

    public void AchievementsButton()
    {
        SoundsManager.PlaySound(global::SoundsName.menu1);
		SceneManager.LoadScene(BMScenesList.Achievements);
    }

    public void StatisticsButton()
    {
        SoundsManager.PlaySound(global::SoundsName.menu1);
		SceneManager.LoadScene(BMScenesList.Statistics);
    }

    public void KitchenButton()
    {
        SoundsManager.PlaySound(global::SoundsName.menu1);
		SceneManager.LoadScene(BMScenesList.FoodUpgrade);
    }
   
    public void Console()
    {
        SoundsManager.PlaySound(global::SoundsName.menu1);
        SceneManager.LoadScene(BMScenesList.Console);
    }

    public void Settings()
    {
        SoundsManager.PlaySound(global::SoundsName.screen_open);
        LoadScene(BMScenesList.Settings);
    }

    public void onBack()
    {
        SoundsManager.PlaySound(global::SoundsName.menu1);

        BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_EXIT"));
        // QuitGame runs on yes; nothing is passed for the other choice.
        BMYesNoScreen.SetDelegateFunction(QuitGame, null);

        SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
        // The menu is disabled while the prompt is open, so Escape and Update's back check stay
        // idle.
        DisableScreen();
    }
}
}
