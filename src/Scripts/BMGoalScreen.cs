/*
 * Shows the level title and the first star's money goal while gameplay is paused and the intro
 * animation is frozen. A coroutine waits until the gameplay scene is loaded and the loading scene
 * is gone, then plays the "In" animation. CloseEvent enables the parent screen again, unloads the
 * goal scene, activates the event system and resumes gameplay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
public class BMGoalScreen : UIScreen
{
    public Animator anim;
    public Text titleText;
    public Text goalText;

    public void Start()
    {
        int currentLevel = BMUserCareer.GetCurrentLevelID();
        BMLevelInfo info = BMUserCareer.levelInfo[currentLevel];

        titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL") + " " + (currentLevel + 1);
        goalText.text =  "" + info.starsScore[0];
        
        BMGameplayManager.pause = true;
        // Freezes the animator so the intro cannot run before the coroutine starts it.
        anim.speed = 0;

        onEnable();

        StartCoroutine(OnLoad());
    }
	
    public override void onEnable()
    {
        if (parentScreen == null)
        {
            parentScreen = UIScreen.currentScreen;
        }

        UIScreen.currentScreen = this;
    }
    
    IEnumerator OnLoad()
    {
        // Checks every 0.2 seconds instead of every frame.
        while(!UIScreen.IsLoaded(BMScenesList.Gameplay) || UIScreen.IsLoaded(BMScenesList.Loading))
        {
            yield return new WaitForSeconds(0.2f);
        }

        anim.speed = 1;
        anim.Play("In", 0, 0);
        SoundsManager.PlaySound(global::SoundsName.level_start_goal_in);
    }

    public void HideEvent()
    {
        SoundsManager.PlaySound(global::SoundsName.level_start_goal_out);
    }

    public void CloseEvent()
    {
        parentScreen.EnableScreen();
        UnloadSceneAsync(BMScenesList.Goal);
        EventSystem.SetActiveAll(true);
        BMGameplayManager.pause = false;
    }
}
}
