/*
 * Runs the in-game pause menu, opened as its own scene. On enable it records the previous screen
 * as its parent, makes itself current, and syncs the on/off icon pairs with the music and sound
 * flags. Back unpauses gameplay, re-enables the parent and unloads the pause scene. Restart and
 * Home hide this screen and open the yes/no scene with a callback that stops gameplay audio and
 * loads another scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck {

  public class BMPauseScreen : UIScreen {
    
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject soundsOn;
    public GameObject soundsOff;
    
    bool soundsEnable;
    bool musicEnable;
    
    public void Start () {
      // Volumes above -40 count as enabled; the toggles below write 0 or -80, which fall on either
      // side of this threshold.
      soundsEnable = SoundsManager.SoundVolume > -40;
      musicEnable = SoundsManager.MusicVolume > -40;
      onEnable ();
    }
    
    public override void onEnable () {
      base.onEnable ();
      
      // The parent is only captured once, so later re-enables (after the yes/no dialog is
      // dismissed) keep the original gameplay screen as the Back target.
      if (parentScreen == null)
        parentScreen = currentScreen;
      currentScreen = this;
      
      CheckSound ();
    }
    
    void CheckSound () {
      musicOn.SetActive (musicEnable);
      musicOff.SetActive (!musicEnable);
      soundsOn.SetActive (soundsEnable);
      soundsOff.SetActive (!soundsEnable);
    }
    
    public void BackButton () {
      SoundsManager.PlaySound (SoundsName.menu1);
      BMGameplayManager.pause = false;
      parentScreen.EnableScreen ();
      UnloadSceneAsync (BMScenesList.Pause);
    }
    
    public void MusicButton () {
      SoundsManager.PlaySound (SoundsName.menu1);
      musicEnable = !musicEnable;
      // Volume is set before the music starts or stops so playback resumes at the restored level.
      SoundsManager.MusicVolume = musicEnable ? 0 : -80;
      if (musicEnable)
        BMGameplayManager.PlayGameplayMusic ();
      else
        SoundsManager.StopMusic ();
      CheckSound ();
    }
    
    public void SoundButton () {
      SoundsManager.PlaySound (SoundsName.menu1);
      soundsEnable = !soundsEnable;
      SoundsManager.SoundVolume = soundsEnable ? 0 : -80;
      CheckSound ();
    }
    
    public void RestartButton () {
      SoundsManager.PlaySound (SoundsName.menu1);
      DisableScreen ();
      BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_RETRY"));
      // The second delegate is null, so choosing "no" runs no action from this screen.
      BMYesNoScreen.SetDelegateFunction(RestartAction,null);
      SceneManager.LoadScene (BMScenesList.YesNo, LoadSceneMode.Additive);
    }
    
    private void RestartAction () {
      BMGameplayManager.StopGameplayBackground ();
      SoundsManager.PlaySound (SoundsName.ui_button);
      LoadScene (BMScenesList.Loading);
    }
    
    public void HomeButton () {
      SoundsManager.PlaySound (SoundsName.menu1);
      DisableScreen ();
      BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_QUIT"));
      BMYesNoScreen.SetDelegateFunction(HomeAction,null);
      LoadSceneAdditive (BMScenesList.YesNo);
    }
    
    private void HomeAction () {
      BMGameplayManager.StopGameplayBackground ();
      SoundsManager.StopMusic ();
      LoadScene (BMScenesList.MainMenu);
    }
  }
}
