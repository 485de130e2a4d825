/*
 * Shows the splash screen while the main menu loads. onEnable sets the money display and sounds,
 * marks Init as the active scene and queues MainMenu for loading. Update then switches to MainMenu
 * and unloads Init once loading has finished and at least three seconds have passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;


namespace GalleNo.FoodTruck {
  
  public class BMSplashScreen : UIScreen {

    AsyncOperation async;
    float delayTime = 0f;

    [SerializeField] RectTransform bg;
    public Text txt;
    
    void Awake()
    {
      txt.text = Screen.height.ToString() ;
      // Only a screen height of exactly 632 pixels scales the background to 80%.
      if(Screen.height == 632)
      {
        bg.localScale = new Vector2(0.8f, 0.8f);
      }
    }

    public void Start () {
      onEnable ();
    }
    
    public override void onEnable () {
      base.onEnable ();
      
      BMMenuBar.SetMoney (UserCareer.Instance.Money);
      
      parentScreen = null;
      currentScreen = this;

      SoundsManager.Init ();
      
      SetActiveScene (BMScenesList.Init);
      AddLoadingScene (BMScenesList.MainMenu);
      StartLoadingScenes ();
    }

    void Update () {
      delayTime += Time.deltaTime;
      if ((delayTime >= 3.0f) && IsLoadingCompleted ()) {
          delayTime = 0;
          SetActiveScene (BMScenesList.MainMenu);
          UnloadSceneAsync (BMScenesList.Init);
      }
    }
  }
}
