/*
 * Runs one gameplay level and keeps its money, tips, customer counts and elapsed time in static
 * fields that other code reads and changes through static methods. The level ends when all
 * customers are served or time runs out. Awake resets that state and registers the instance. Start
 * then loads the time limit, starts music and ambience chosen by level number, and launches a
 * once-per-second coroutine for dirt, play-time achievements and a low-time tutorial. Ending is a
 * timed chain of Invoke calls: EndAction collects waiting money, FireworksAction celebrates
 * reaching the first star score, and ScoreScreenAction computes the time bonus and loads the score
 * scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
  public class BMGameplayManager : MonoBehaviour
  {
    private static BMGameplayManager instance = null;
    public static bool pause = false;
    public static bool endLevel = false;
    private static float money = 0.0f;
    private static float tipMoney = 0.0f;
    public static float timeBonus = 0.0f;
    private static int customers = 0;
    private static int customersComplete = 0;
    private static float levelTime = 0.0f;
    private static float maxTime = 0.0f;
    public BMCustomerManager customerManager;
    public GameObject fireworks;
    private GameObject[] fireworksList;
    private float fireworksDelay;
    private BMLevelInfo levelInfo;
    public static int lostCustomers;
    public static bool isAngry;
    private Statistics statisticsPlayTime;

    private void Awake()
    {
      // Static fields outlive scene loads, so they are zeroed each time the scene starts; Reset
      // relies on this by reloading the gameplay scene.
      BMGameplayManager.instance = this;
      BMGameplayManager.lostCustomers = 0;
      BMGameplayManager.money = 0.0f;
      BMGameplayManager.tipMoney = 0.0f;
      BMGameplayManager.timeBonus = 0.0f;
      BMGameplayManager.customers = 0;
      BMGameplayManager.customersComplete = 0;
      BMGameplayManager.levelTime = 0.0f;
      BMGameplayManager.isAngry = false;
      if (this.fireworks != null)
        this.fireworks.SetActive(false);
      BMGameplayManager.endLevel = false;
    }

    private void Start()
    {
      SoundsManager.StopMusic();
      BMGameplayManager.PlayGameplayMusic();
      BMGameplayManager.PlayGameplayBackground();
      Achievements.Init();
      // The current level's entry supplies the time limit and the star scores that EndAction
      // checks.
      this.levelInfo = BMUserCareer.levelInfo[BMUserCareer.GetCurrentLevelID()];
      BMGameplayManager.maxTime = this.levelInfo.time;
      if (this.fireworks != null)
      {
        int childCount = this.fireworks.transform.childCount;
        this.fireworksList = new GameObject[childCount];
        // Every fireworks child starts hidden; Update reveals them one at a time once the parent
        // is shown.
        for (int index = 0; index < childCount; ++index)
        {
          this.fireworksList[index] = this.fireworks.transform.GetChild(index).gameObject;
          this.fireworksList[index].SetActive(false);
        }
      }
      this.statisticsPlayTime = StatisticsManager.GetStatistics(StatisticsType.PlayTime);
      this.StartCoroutine(this.WaitUpdate());
    }

    public static void PlayGameplayMusic()
    {
      // Level ID divided by 15 and capped at 3 picks the theme: IDs 0–14 give 0, 15–29 give 1,
      // 30–44 give 2, and 45 and up take the default.
      switch (Mathf.Min(BMUserCareer.GetCurrentLevelID() / 15, 3))
      {
        case 0:
          SoundsManager.PlayMusicFade(SoundsName.music_mouintains, 1f, 1f);
          break;
        case 1:
          SoundsManager.PlayMusicFade(SoundsName.music_amusementpark, 1f, 1f);
          break;
        case 2:
          SoundsManager.PlayMusicFade(SoundsName.music_beach, 1f, 1f);
          break;
        default:
          SoundsManager.PlayMusicFade(SoundsName.music_forest, 1f, 1f);
          break;
      }
    }

    public static void PlayGameplayBackground()
    {
      // Same level-to-theme mapping as PlayGameplayMusic, so music and ambience match.
      switch (Mathf.Min(BMUserCareer.GetCurrentLevelID() / 15, 3))
      {
        case 0:
          SoundsManager.PlaySound(SoundsName.background_mountains);
          break;
        case 1:
          SoundsManager.PlaySound(SoundsName.background_amusementpark);
          break;
        case 2:
          SoundsManager.PlaySound(SoundsName.background_beach);
          break;
        default:
          SoundsManager.PlaySound(SoundsName.background_park);
          break;
      }
    }

    public static void StopGameplayBackground()
    {
      // Stops all four ambience sounds, so the caller need not know which one is playing.
      SoundsManager.StopSound(SoundsName.background_mountains);
      SoundsManager.StopSound(SoundsName.background_amusementpark);
      SoundsManager.StopSound(SoundsName.background_beach);
      SoundsManager.StopSound(SoundsName.background_park);
    }

    private void Update()
    {
      // Nothing advances while paused or during a tutorial, including the level clock and
      // play-time statistics.
      if (BMGameplayManager.pause || Tutorial.IsActive())
        return;
      if (!BMGameplayManager.pause)
        BMUserCareer.totalGameplayTime += Time.deltaTime;
      // The clock stops once every customer is served.
      if (BMGameplayManager.customersComplete < BMGameplayManager.customers)
        BMGameplayManager.levelTime += Time.deltaTime;
      // endLevel makes this fire once, with EndAction 1.5 s later. If customers is still 0 here,
      // the served count already meets it and the level ends at once, so SetCustomers must set the
      // count before the first unpaused Update.
      if (!BMGameplayManager.endLevel && (BMGameplayManager.customersComplete >= BMGameplayManager.customers || BMGameplayManager.levelTime >= BMGameplayManager.maxTime))
      {
        BMGameplayManager.endLevel = true;
        this.Invoke("EndAction", 1.5f);
      }
      if (this.fireworks != null && this.fireworks.activeSelf)
      {
        this.fireworksDelay -= Time.deltaTime;
        // Each 0.2–0.5 s delay shows the next hidden fireworks child; once all are active nothing
        // more happens.
        if (this.fireworksDelay <= 0.0)
        {
          this.fireworksDelay = Random.Range(0.2f, 0.5f);
          for (int index = 0; index < this.fireworksList.Length; ++index)
          {
            if (!this.fireworksList[index].activeSelf)
            {
              this.fireworksList[index].SetActive(true);
              break;
            }
          }
        }
      }
      this.statisticsPlayTime.AddValue(Time.deltaTime);
    }

    private IEnumerator WaitUpdate()
    {
      WaitForSeconds second = new WaitForSeconds(1f);
      while (true)
      {
        // Same pause and tutorial gate as Update, so dirt and achievements only progress during
        // play.
        if (!BMGameplayManager.pause && !Tutorial.IsActive())
        {
          BMUserCareer.AddDirt(0.003f);
          CleaningCloth.UpdateDirt();
          // Total play time in minutes; the same value goes to three achievements.
          float achiValue = BMUserCareer.totalGameplayTime / 60f;
          Achievements.GetAchievement(AchievementType.Achi_5_1)?.SetValue(achiValue);
          Achievements.GetAchievement(AchievementType.Achi_5_2)?.SetValue(achiValue);
          Achievements.GetAchievement(AchievementType.Achi_5_3)?.SetValue(achiValue);
          // Starts the low-time tutorial once, when 25 s or less remain: with maxTime 90 it starts
          // when levelTime reaches 65.
          if (Tutorial.availableLevelTime && BMGameplayManager.levelTime + 25.0 >= BMGameplayManager.maxTime)
          {
            Tutorial.StartTutorial(Tutorial.Type.LevelTime);
            Tutorial.availableLevelTime = false;
          }
        }
        yield return second;
      }
    }

    private void FireworksAction()
    {
      if (this.fireworks == null || this.fireworks.activeSelf)
        return;
      SoundsManager.PlaySound(SoundsName.gameplay_fireworks);
      this.fireworks.SetActive(true);
    }

    private void EndAction()
    {
      // Money still waiting in containers is collected through their click handler before the
      // score is judged.
      for (int index = 0; index < this.customerManager.moneyContainers.Length; ++index)
      {
        if (!this.customerManager.moneyContainers[index].IsEmpty())
        {
          this.customerManager.moneyContainers[index].OnClick();
        }
      }
      // Reaching the first star score adds fireworks at 1 s and delays the score screen to 4 s;
      // otherwise the screen appears after 2 s.
      if ((double) BMGameplayManager.money >= (double) this.levelInfo.starsScore[0])
      {
        this.Invoke("FireworksAction", 1f);
        this.Invoke("ScoreScreenAction", 4f);
      }
      else
        this.Invoke("ScoreScreenAction", 2f);
    }

    private void ScoreScreenAction()
    {
      BMGameplayManager.timeBonus = this.ClearSpeedMoney();
      BMGameplayManager.StopGameplayBackground();
      if (UIScreen.currentScreen != null)
        UIScreen.currentScreen.DisableScreen();
      // Loaded additively, so this scene stays loaded beneath the score screen.
      SceneManager.LoadScene(BMScenesList.Score, LoadSceneMode.Additive);
    }

    private float ClearSpeedMoney()
    {
      // Bonus is 10% of earnings scaled by the fraction of time used: money 200 with half the time
      // gone gives 200 × 0.5 × 0.1 = 10.
      return BMGameplayManager.money * (BMGameplayManager.GetTimeProgress() * 0.1f);
    }

    public static void AddMoney(float money)
    {
      // Negative amounts can lower the total but never below 0: 5 plus -8 gives 0.
      BMGameplayManager.money = Mathf.Max(0.0f, BMGameplayManager.money + money);
    }

    public static void AddTipMoney(float tip)
    {
      BMGameplayManager.tipMoney = Mathf.Max(0.0f, BMGameplayManager.tipMoney + tip);
    }

    public static void SetCustomers(int value)
    {
      BMGameplayManager.customers = value;
      // A new count restarts the served count.
      BMGameplayManager.customersComplete = 0;
    }

    public static void AddCompleteCustomer()
    {
      ++BMGameplayManager.customersComplete;
      // The countdown sound is stopped only when the last customer is served and it is playing.
      if (BMGameplayManager.customersComplete < BMGameplayManager.customers || !SoundsManager.IsPlayingSound(SoundsName.countdown))
        return;
      SoundsManager.StopSound(SoundsName.countdown);
    }

    public static float GetMoney()
    {
      return BMGameplayManager.money;
    }

    public static float GetTip()
    {
      return BMGameplayManager.tipMoney;
    }

    public void Reset()
    {
      BMGameplayManager.StopGameplayBackground();
      SceneManager.LoadScene(BMScenesList.Gameplay, LoadSceneMode.Single);
    }

    public static int GetRemainderCustomers()
    {
      int remainder = BMGameplayManager.customers - BMGameplayManager.customersComplete;
      // Clamped so serving more than the count never reports a negative remainder.
      return remainder > 0 ? remainder : 0;
    }

    public static int GetCustomers()
    {
      return BMGameplayManager.customers;
    }

    public static float GetLevelTime()
    {
      return BMGameplayManager.levelTime;
    }

    public static float GetLevelMaxTime()
    {
      return BMGameplayManager.maxTime;
    }

    public static float GetTimeProgress()
    {
      // Fraction of the limit elapsed, 0 at the start and about 1 when time runs out.
      return BMGameplayManager.levelTime / BMGameplayManager.maxTime;
    }

    public static void pauseAnims(bool pause)
    {
    }

    public static BMGameplayManager GetInstance()
    {
      return BMGameplayManager.instance;
    }
  }
}
