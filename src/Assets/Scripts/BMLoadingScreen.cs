/*
 * Pauses gameplay, queues the gameplay scene for loading, and once loading finishes makes it the
 * active scene and unloads this loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
public class BMLoadingScreen : UIScreen
{
    private bool loaded;

    public void Start()
    {
        SoundsManager.StopSound(global::SoundsName.coins);
        onEnable();
    }

    public override void onEnable()
    {
        base.onEnable();
        parentScreen = null;

        UIScreen.currentScreen = this;
        BMGameplayManager.pause = true;

        EventSystem.Init();
		AddLoadingScene(BMScenesList.Gameplay);
		StartLoadingScenes();
    }
    
    void Update()
    {
        if (!loaded && IsLoadingCompleted())
        {
            // Setting the flag first makes the hand-off run once, even though Update keeps
            // polling.
            loaded = true;
            EventSystem.SetActiveAll(false);
            SetActiveScene(BMScenesList.Gameplay);
            UnloadSceneAsync(BMScenesList.Loading);
		}
    }
}
}
