/*
 * Runs the settings menu: it toggles music and sound volume, opens the language and credits
 * sub-screens, and sends reset and quit through a yes/no confirmation scene. Start derives both
 * toggle flags from the stored volumes. CheckSound copies the flags onto the paired on/off objects
 * after each change. Each confirmation loads the YesNo scene additively with a callback and
 * disables this screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck {
  public class BMSettingsScreen : UIScreen {

    public UIScreen creditsScreen;
    public UIScreen languageScreen;
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject soundsOn;
    public GameObject soundsOff;

    public Image languageImage;
    public Sprite[] languageSprites;

    bool soundsEnable;
    bool musicEnable;

    public void Start () {
      // A volume above -40 counts as enabled. The toggles write only 0 or -80, so a stored value
      // falls clearly on one side.
      soundsEnable = SoundsManager.SoundVolume > -40;
      musicEnable = SoundsManager.MusicVolume > -40;
      CheckSound ();
      onEnable ();
    }
    
    public void Update () {
      if (Input.GetKeyDown (KeyCode.Escape)) {
        if (IsEnable ())
          BackAction ();
      }
    }
    
    public override void onEnable () {
      base.onEnable ();
      // The parent is taken only on first enable, so returning from a sub-screen, when this screen
      // may already be current, does not overwrite it.
      if (parentScreen == null)
        parentScreen = currentScreen;
      currentScreen = this;
      // Clamping stops an out-of-range stored language id from indexing past the array: id 7 with
      // 5 sprites shows sprite 4.
      languageImage.sprite = languageSprites[Mathf.Clamp (BMUserCareer.languageId, 0, languageSprites.Length - 1)];
    }

    void CheckSound () {
      musicOn.SetActive (musicEnable);
      musicOff.SetActive (!musicEnable);
      soundsOn.SetActive (soundsEnable);
      soundsOff.SetActive (!soundsEnable);
    }

    public void Music () {
      SoundsManager.PlaySound (SoundsName.menu1);
      musicEnable = !musicEnable;
      SoundsManager.MusicVolume = musicEnable ? 0 : -80;
      if (musicEnable)
        SoundsManager.PlayMusicFade (SoundsName.music_menu, 1f, 1f);
      else
        SoundsManager.StopMusic ();
      CheckSound ();
    }

    public void Sound () {
      SoundsManager.PlaySound (SoundsName.menu1);
      soundsEnable = !soundsEnable;
      SoundsManager.SoundVolume = soundsEnable ? 0 : -80;
      CheckSound ();
    }
    
    public void ResetAction () {
      SoundsManager.PlaySound (SoundsName.menu1);
      BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_RESETGAME"));
      // Reset becomes the confirmation callback. The YesNo scene is then loaded on top of the
      // current one while this screen is disabled.
      BMYesNoScreen.SetDelegateFunction(Reset, null);
      SceneManager.LoadScene (BMScenesList.YesNo, LoadSceneMode.Additive);
      DisableScreen ();
    }
    
    public void LanguageAction () {
      SoundsManager.PlaySound (SoundsName.menu1);
      SoundsManager.PlaySound (SoundsName.screen_open);
      HideScreen ();
      languageScreen.ShowScreen ();
      languageScreen.EnableScreen ();
    }

    private void Reset () {
      PlayerPrefs.DeleteAll ();
      
      // Popups stay suppressed while career, unlock list, dish locks, achievements and statistics
      // are reset, and they are turned back on afterwards.
      Achievement_popup.DisablePopups (true);
      BMUserCareer.Reset ();
      BMUserCareer.ResetNewUnlockList ();
      BMUserCareer.UpdateDishesLock ();
      Achievements.Reset ();
      StatisticsManager.Reset ();
      CheckSound ();
      Achievement_popup.DisablePopups (false);
      
    }
    
    public void CreditsAction () {
      SoundsManager.PlaySound (SoundsName.menu1);
      SoundsManager.PlaySound (SoundsName.screen_open);
      HideScreen ();
      creditsScreen.ShowScreen ();
      creditsScreen.EnableScreen ();
    }
    
    public void BackAction () {
      SoundsManager.PlaySound (SoundsName.menu1);
      // Career data is saved before the main menu scene replaces this one.
      BMUserCareer.Save ();
      LoadScene (BMScenesList.MainMenu);
    }
    
    public void QuitAction () {
      SoundsManager.PlaySound (SoundsName.menu1);
      BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_EXIT"));
      BMYesNoScreen.SetDelegateFunction(QuitGame, null);
      SceneManager.LoadScene (BMScenesList.YesNo, LoadSceneMode.Additive);
      DisableScreen ();
    }
    
    private void QuitGame () {
      BMApplicationData.Quit ();
    }
  }
}
