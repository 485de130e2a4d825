/*
 * Shows the end-of-level result and awards its money. Start splits the run's money into earnings
 * and tip, counts stars against the level thresholds, updates the level's best record, unlocks the
 * next level and gathers sprites for newly unlocked equipment. It then refreshes achievements and
 * saves. Update reveals the result in stages: stars one per second, then the money award, then the
 * new-equipment panel, then music and buttons. Every exit button calls AddMoney, whose flag
 * ensures the run's money is credited once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck {
  public class BMScoreScreen : UIScreen {
    /// <summary>
    /// Seconds the new-equipment panel waits after the stars; while it counts down, the music and
    /// button stage in Update is held back.
    /// </summary>
    private float newIngredientDelay = 2f;
    private const float starShowDelay = 1f;

    public Sprite[] ingredientsSprites = new Sprite[BMEquipmentParam.eMax];
    public GameObject[] stars;
    public GameObject[] starsEmpty;
    public Text titleText;
    public Text moneyText;
    public Text tipText;
    public Text timeBonusTxt;
    public GameObject newDish;
    public Image newDishImage;
    public GameObject newIngredient;
    public RectTransform ingredientPanel;
    public Image ingredientIcon;
    public Text ingredientName;
    public Text ingredientInfoText;
    public Text newIngredientText;
    public GameObject playButton;
    public GameObject homeButton;
    public GameObject restartButton;
    public AudioSource applause;
    public AudioSource loseAudio;
    
    int currentLevel;
    float gameplayMoney;
    float gameplayTip;
    float gameplayTimeBonusMoney;
    bool[] showStar = new bool[3];
    bool newIngredientAvailable;
    float ingredientTime;
    int ingredientIndex;
    
    Sprite[] newUnlockSprites;
    
    float starsDelay;
    float addMoneyDelay;
    bool isMoneyAdd;
    
    float playMusicDelay;
    bool activeMusic;
    
    /// <summary>
    /// Stars start hidden and are shown one by one from Update; all buttons stay hidden until the
    /// final reveal stage.
    /// </summary>
    void Awake () {
      if (!IsLoaded(BMScenesList.MenuBar))
        LoadSceneAdditive(BMScenesList.MenuBar);
        
      for (int i=0; i<3; i++) {
        showStar[i] = false;
        stars[i].SetActive (false);
      }
      
      newIngredient.SetActive (false);
      playButton.SetActive (false);
      homeButton.SetActive (false);
      restartButton.SetActive (false);
    }
    
    bool popupVisible;
    int starCounter;
    string musicId;
    
    public void Start () {
      addMoneyDelay = 2f;
      // Each block of 15 level IDs shares a music environment, capped at index 3; for example
      // level 20 gives 20 / 15 = 1, and level 59 gives 3.
      int environment = Mathf.Min(BMUserCareer.GetCurrentLevelID() / 15, 3);
      if (environment == 0)
        musicId = SoundsName.music_mouintains;
      else if (environment == 1)
        musicId = SoundsName.music_amusementpark;
      else if (environment == 2)
        musicId = SoundsName.music_beach;
      else
        musicId = SoundsName.music_forest;
      SoundsManager.PlayMusicFade (musicId,0.3f,0.5f);
      
      BMGameplayManager.pause = true;
      currentLevel = BMUserCareer.GetCurrentLevelID();
      
      gameplayMoney = (int)BMGameplayManager.GetMoney();
      gameplayTip = (int)BMGameplayManager.GetTip();
      gameplayTimeBonusMoney = BMGameplayManager.timeBonus;
      
      timeBonusTxt.text = gameplayTimeBonusMoney.ToString ("F0");
      
      newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW");
      ingredientInfoText.text = BMLanguagePack.GetTranslatedString("TID_NEW_UNLOCK");
      
      int tip = (int)gameplayTip;
      // The shown earnings exclude the tip; for example money 120 with tip 20 shows 100 and 20. If
      // the result is zero or below (money 10, tip 15), both labels show 0.
      int money = (int)(gameplayMoney - tip);
      if (money <= 0) {
        money = 0;
        tip = 0;
      }
      moneyText.text = string.Empty + money;
      tipText.text = string.Empty + tip;
      
      BMLevelInfo level = BMUserCareer.levelInfo[currentLevel];
      starCounter = 0;
      // Thresholds are tested on the total including the tip; with starsScore 50, 100, 150 and
      // money 120, stars 0 and 1 are queued and starCounter is 2.
      for (int i=0; i<3; i++) {
        if (gameplayMoney >= level.starsScore[i]) {
          showStar[i] = true;
          starCounter++;
        }
      }
      if (starCounter>0) {
        applause.Play ();
        
        // On the first starred result the lost-customer count is taken as is; after that only a
        // lower count replaces it. userStars is read here before the record update below changes
        // it.
        if (level.userStars == 0)
          level.lostCustomers = BMGameplayManager.lostCustomers;
        else
          level.lostCustomers = Mathf.Min (level.lostCustomers,BMGameplayManager.lostCustomers);
      } else {
        loseAudio.Play ();
      }
      
      // The best record compares earnings without the tip, so stars are stored only together with
      // a run that beats the previous earnings.
      if ((gameplayMoney-gameplayTip) > level.userMoney) {
        level.userMoney = (int)(gameplayMoney-gameplayTip);
        level.userTip = (int)gameplayTip;
        level.userStars = starCounter;
      }
      
      if (gameplayMoney >= level.starsScore[0]) {
        titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL_COMPLETED").Replace("%d",string.Empty+(currentLevel+1));
        // Index 59 is treated as the last level, which keeps currentLevel + 1 inside levelInfo.
        // Unlocking happens only the first time, so replays of a completed level find no new
        // equipment.
        if ((currentLevel<59) && (!BMUserCareer.levelInfo[currentLevel+1].available)) {
          BMUserCareer.levelInfo[currentLevel+1].available = true;
          BMUserCareer.CheckUnlockEquipment();
          BMUserCareer.FindNewUnlockForLevel(currentLevel+1);
          if (BMUserCareer.newUnlockList.Count>0) {
            int equipmentID = 0;
            int count = BMUserCareer.newUnlockList.Count;
            newUnlockSprites = new Sprite[count];
            for (int i=0; i<count; i++) {
              equipmentID = BMUserCareer.newUnlockList[i];
              newUnlockSprites[i] = ingredientsSprites[equipmentID];
            }
            newIngredientAvailable = true;
          }
        }
        
        if (currentLevel == 0) {
          Achievements.GetAchievement(AchievementType.Achi_1)?.AddValue(1);
        }
        int levelCount = BMUserCareer.GetCompletedLevels();
        Achievements.GetAchievement(AchievementType.Achi_2_1)?.SetValue(levelCount);
        Achievements.GetAchievement(AchievementType.Achi_2_2)?.SetValue(levelCount);
        Achievements.GetAchievement(AchievementType.Achi_2_3)?.SetValue(levelCount);
        Achievements.GetAchievement(AchievementType.Achi_3)?.SetValue(levelCount);
        int perfectLevelCount = 0;
        int flawlessLevelCount = 0;
        // Perfect and flawless totals are recounted over every level, so SetValue stores absolute
        // counts rather than increments.
        foreach (BMLevelInfo info in BMUserCareer.levelInfo) {
          if (info.userStars >= 3)
            perfectLevelCount ++;
          if (info.userStars > 0 && info.lostCustomers == 0)
            flawlessLevelCount ++;
        }
        Achievements.GetAchievement(AchievementType.Achi_10)?.SetValue(perfectLevelCount);
        Achievements.GetAchievement(AchievementType.Achi_17_1)?.SetValue(flawlessLevelCount);
        if (!BMGameplayManager.isAngry)
          Achievements.GetAchievement(AchievementType.Achi_13)?.SetValue(1);
        // These three are reset on completion and incremented on failure, so they track failures
        // since the last completed level.
        Achievements.GetAchievement(AchievementType.Achi_16_1)?.SetValue(0);
        Achievements.GetAchievement(AchievementType.Achi_16_2)?.SetValue(0);
        Achievements.GetAchievement(AchievementType.Achi_16_3)?.SetValue(0);
      } else {
        titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVELFAIL");
        Achievements.GetAchievement(AchievementType.Achi_9)?.AddValue(1);
        Achievements.GetAchievement(AchievementType.Achi_16_1)?.AddValue(1);
        Achievements.GetAchievement(AchievementType.Achi_16_2)?.AddValue(1);
        Achievements.GetAchievement(AchievementType.Achi_16_3)?.AddValue(1);
      }
      
      onEnable ();
      // Saving after onEnable stores the updated level record and unlocks even if the player
      // leaves before the money is credited.
      BMUserCareer.Save();
    }
    
    public override void onEnable () {
      base.onEnable ();
      
      parentScreen = null;
      currentScreen = this;
      
      BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
      BMMenuBar.SetDelegateFunction(onBack);
    }
    
    private void Update () {
      // While any star is queued, every second the lowest-index pending star is shown, one per
      // interval; the other stages wait until the queue is empty.
      if (showStar[0] || showStar[1] || showStar[2]) {
        starsDelay += Time.deltaTime;
        if (starsDelay >= starShowDelay) {
          starsDelay = 0f;
          for (int i=0; i<3; i++) {
            if (showStar[i]) {
              stars[i].SetActive (true);
              showStar[i] = false;
              break;
            }
          }
        }
      } else {
        // The money is credited on its own 2 seconds after the stars finish, even if no button is
        // pressed.
        if (addMoneyDelay > 0f) {
          addMoneyDelay -= Time.deltaTime;
          if (addMoneyDelay <= 0f)
            AddMoney ();
        }
        // Once the new-equipment delay reaches zero this test fails, so control falls into the
        // music and button stage; without unlocks it is reached right after the stars.
        if (newIngredientAvailable && (newIngredientDelay > 0f)) {
          newIngredientDelay -= Time.deltaTime;
          if (newIngredientDelay <= 0f) {
            newIngredient.SetActive (true);
          }
        } else {
          playMusicDelay += Time.deltaTime;
          if (!activeMusic && playMusicDelay > 1f) {
            activeMusic = true;
            SoundsManager.PlayMusicFade (musicId,1f,1f);
          }
          // Play appears only when the next level is unlocked; Home and Restart always appear.
          if (playMusicDelay > 1.5f) {
            if ((playButton!=null) && (!playButton.activeSelf)) {
              if ((currentLevel<59) && (BMUserCareer.levelInfo[currentLevel+1].available)) {
                playButton.SetActive (true);
              }
            } 
            if ((homeButton!=null) && (!homeButton.activeSelf)) {
              homeButton.SetActive (true);
            }
            if ((restartButton!=null) && (!restartButton.activeSelf)) {
              restartButton.SetActive (true);
            }
            // For the last level the money and congratulations scene are triggered only while
            // BMUserCareer.congratulationScreen is set, and the flag is cleared so this happens
            // once.
            if (currentLevel<59) {
              if ((starCounter>0) && (!popupVisible)) {
                AddMoney ();
                popupVisible = true;
              }
            } else {
              if (BMUserCareer.congratulationScreen) {
                BMUserCareer.congratulationScreen = false;
                AddMoney ();
                SoundsManager.PlaySound (SoundsName.finish_game);
                SceneManager.LoadScene (BMScenesList.Congratulations, LoadSceneMode.Single);
              }
            }
          }
        }
      }
      UpdateIngredients ();
    }
    
    
    /// <summary>
    /// Cycles through the unlocked equipment: at ingredientTime 0 the panel is reset to zero scale
    /// and the next entry is picked, it then grows toward full size for 3 seconds. With more than
    /// one entry it shrinks back, and once its height is approximately 0 the timer resets to show
    /// the next. Because the index is increased before first use, with three entries the first one
    /// shown is index 1; with one entry it wraps to 0 and stays visible.
    /// </summary>
    void UpdateIngredients () {
      if ((newIngredientAvailable) && (newIngredientDelay<=0)) {
        if (ingredientTime == 0) {
          ingredientPanel.localScale = Vector3.zero;
          ingredientIndex ++;
          if (ingredientIndex >= BMUserCareer.newUnlockList.Count) {
            ingredientIndex = 0;
          }
          ingredientIcon.sprite = newUnlockSprites[ingredientIndex];
          ingredientName.text = BMLanguagePack.GetTranslatedString(BMEquipmentParam.name[BMUserCareer.newUnlockList[ingredientIndex]]);
        }
        ingredientTime += Time.deltaTime;
        if (ingredientTime < 3f) {
          Vector3 scale = ingredientPanel.localScale;
          scale.x = BMApplicationData.Lerp (scale.x,1f,Time.deltaTime*2f);
          scale.y = BMApplicationData.Lerp (scale.y,1f,Time.deltaTime*2f);
          ingredientPanel.localScale = scale;
        } else {
          if (BMUserCareer.newUnlockList.Count>1) {
            Vector3 scale = ingredientPanel.localScale;
            scale.x = BMApplicationData.Lerp (scale.x,0f,Time.deltaTime*2f);
            scale.y = BMApplicationData.Lerp (scale.y,0f,Time.deltaTime*2f);
            ingredientPanel.localScale = scale;
            if (Mathf.Approximately (scale.y,0f)) {
              ingredientTime = 0f;
            }
          } 
        }
      }
    }
    
    private void AddMoney () {
      // The flag makes every caller after the first do nothing, so Update, the buttons and onBack
      // can all call this without crediting the money twice.
      if (!isMoneyAdd) {
        UserCareer.Instance.AddMoney (gameplayMoney);
        isMoneyAdd = true;
        UserCareer.Instance.Save ();
      }
    }
    
    /// <summary>
    /// BMUserCareer.currentLevel holds a level index plus one, as PlayLevel in the level select
    /// screen sets id + 1. It is advanced only when it still equals the finished level plus one and
    /// that next level is unlocked.
    /// </summary>
    void NextLevel () {
      if ((currentLevel+1)<60) {
        if (((currentLevel+1) == BMUserCareer.currentLevel) && (BMUserCareer.levelInfo[currentLevel+1].available)) {
          BMUserCareer.currentLevel++;
        }
      }
    }
    
    public void Play () {
      AddMoney ();
      SoundsManager.PlaySound (SoundsName.ui_button);
      NextLevel ();
      SceneManager.LoadScene (BMScenesList.Loading, LoadSceneMode.Single);
    }
    
    public void Restart () {
      AddMoney ();
      SoundsManager.PlaySound (SoundsName.ui_button);
      SceneManager.LoadScene (BMScenesList.Loading, LoadSceneMode.Single);
    }
    
    public void Home () {
      AddMoney ();
      SoundsManager.StopMusic ();
      SoundsManager.PlaySound (SoundsName.menu1);
      SceneManager.LoadScene (BMScenesList.MainMenu, LoadSceneMode.Single);
    }

    public void Shop () {
      AddMoney ();
      SoundsManager.PlaySound (SoundsName.menu1);
      SoundsManager.StopMusic ();
      // Opens the equipment screen on whichever unlocked item the panel is showing at the moment
      // of the press.
      BMEquipmentScreen.showEquipmentItem = BMUserCareer.newUnlockList[ingredientIndex];
      SceneManager.LoadScene (BMScenesList.FoodUpgrade, LoadSceneMode.Single);
    }
    
    public void onBack () {
      AddMoney ();
      SoundsManager.StopMusic ();
      LoadScene (BMScenesList.LevelSelect);
    }
  }
} 
