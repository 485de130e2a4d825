/*
 * Turns three-digit codes typed on a keypad into debug actions. Each AddValue call appends a
 * digit, and on the third digit CheckCode runs the matching action and the entry resets. The codes
 * unlock levels, grant money or diamonds, change Time.timeScale, open scenes or a panel, save, or
 * end tutorials. alwaysBigGuyInScene is a static flag that other code can read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {
  public class BMConsoleScreen : UIScreen {
    public Text codeText;
    public GameObject diakryticScreen;
    int counter;
    int code;
    public static bool alwaysBigGuyInScene = false;

    public void Awake() {
      if (!IsLoaded(BMScenesList.MenuBar)) {
        LoadSceneAdditive(BMScenesList.MenuBar);
      }
    }
    public void Start() {
      counter = 0;
      code = 0;
      codeText.text = "";

      onEnable();
    }

    public override void onEnable() {
      currentScreen = this;
      BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
      BMMenuBar.SetDelegateFunction(onBack);
    }

    /// <summary>
    /// A number with no branch does nothing. The three level-unlocking codes then call
    /// UpdateDishesLock and CheckUnlockEquipment so these are refreshed after the level list
    /// changes.
    /// </summary>
    void CheckCode() {
      if (code == 101) {
        UnlockOneLevel();

        BMUserCareer.UpdateDishesLock();
        BMUserCareer.CheckUnlockEquipment();
      }
      else if (code == 105) {
        for (int i = 0; i < 5; i++) {
          UnlockOneLevel();
        }

        BMUserCareer.UpdateDishesLock();
        BMUserCareer.CheckUnlockEquipment();
      }
      else if (code == 106) {
        UnlockAllLevels();

        BMUserCareer.UpdateDishesLock();
        BMUserCareer.CheckUnlockEquipment();
      }
      else if (code == 150) {
        alwaysBigGuyInScene = true;
      }
      else if (code == 151) {
        alwaysBigGuyInScene = false;
      }
      else if (code == 200) {
        UserCareer.Instance.AddMoney(1000);
      }
      else if (code == 201) {
        UserCareer.Instance.AddMoney(10000);
      }
      else if (code == 202) {
        UserCareer.Instance.AddMoney(9999999);
      }
      else if (code == 205) {
        SoundsManager.PlaySound(SoundsName.finish_game);
        UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.Congratulations);
      }
      else if (code == 210) {
        UserCareer.Instance.AddDiamonds(5);
      }
      else if (code == 220) {
        UserCareer.Instance.AddDiamonds(50);
      }
      else if (code == 221) {
        UserCareer.Instance.AddDiamonds(500);
      }
      else if (code == 301) {
        //Diakrytyk
        diakryticScreen.SetActive(true);
      }
      else if (code == 401) {
        BMEquipmentScreen.showEquipmentItem = BMEquipmentParam.FishCake;
        UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.FoodUpgrade);
      }
      else if (code == 500) {
        // Time.timeScale is global, so a changed speed stays in effect across scene loads until
        // code 501 sets it back to 1.0.
        Time.timeScale = 2.0f;
      }
      else if (code == 501) {
        Time.timeScale = 1.0f;
      }
      else if (code == 502) {
        Time.timeScale = 3.0f;
      }
      else if (code == 503) {
        Time.timeScale = 6.0f;
      }
      else if (code == 777) {
        BMUserCareer.Save();
      }
      else if (code == 999)
      {
        Tutorial.EndAllTutorials();
        Tutorial.Save();
      }
    }

    /// <summary>
    /// Opens only the first level that is not yet available, gives it one star and makes it the
    /// current level. It does nothing if every level is already open.
    /// </summary>
    void UnlockOneLevel() {
      int count = BMUserCareer.levelInfo.Length;

      for (int i = 0; i < count; i++) {
        if (!BMUserCareer.levelInfo[i].available) {
          BMUserCareer.currentLevel = i;
          BMUserCareer.levelInfo[i].available = true;
          BMUserCareer.levelInfo[i].userStars = 1;
          break;
        }
      }
    }

    /// <summary>
    /// Unlike UnlockOneLevel there is no break, so every locked level opens with one star, and
    /// currentLevel ends at the last level that was locked.
    /// </summary>
    void UnlockAllLevels() {
      int count = BMUserCareer.levelInfo.Length;

      for (int i = 0; i < count; i++) {
        if (!BMUserCareer.levelInfo[i].available) {
          BMUserCareer.currentLevel = i;
          BMUserCareer.levelInfo[i].available = true;
          BMUserCareer.levelInfo[i].userStars = 1;
        }
      }
    }

    /// <summary>
    /// The first digit is not shifted and later ones multiply the total by ten, so entering 1, 0, 5
    /// gives 1, 10, 105. A leading zero is lost: 0, 5, 0 gives 50.
    /// </summary>
    public void AddValue(int value) {
      if (counter > 0)
        code *= 10;
      code += value;
      codeText.text = "" + code;
      counter++;
      if (counter >= 3) {
        CheckCode();
        counter = 0;
        code = 0;
        codeText.text = "";
      }
    }

    public void onBack() {
      LoadScene(BMScenesList.MainMenu);
    }
  }
}
