/*
 * Drives the in-game HUD. Each frame it eases a displayed money value toward the gameplay
 * manager's money and fills the score bar against the level's third star threshold. It lights or
 * hides stars as that value crosses each threshold, and drains a time bar whose colour fades from
 * timeStart to timeEnd. In the last ten seconds it pulses the clock icon, loops a countdown sound
 * and rings an alarm once. The first enable hides the HUD behind the goal scene. Escape, focus
 * loss or an application pause call Pause, which freezes gameplay and loads the pause scene
 * additively.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GalleNo.TimeManagers;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
public class BMHudScreen : UIScreen
{
    public Text moneyText;
    public Text customerText;

    public Image progressScore;
    public Image progressTime;
	public GameObject[] stars = new GameObject[3];
	public GameObject[] starsEmpty = new GameObject[3];
	public GameObject timeIcon;
	public AudioSource moneySound;

    public BMCustomerManager CustomerManager;
    public BackgroundEffect backgroundEffect;

    /// <summary>
    /// Animated money value; it lags the real money while counting up and drives the text, the
    /// money sound and the stars.
    /// </summary>
    private float visibleMoney;
    private int currentLevel;
    private int maxMoney;
    private float maxTime;
    private RectTransform levelTime;
    private AudioSource countdownAudio;

    /// <summary>
    /// Mirrors which stars are active, so a star is toggled only when its state changes.
    /// </summary>
    private bool[] visibleStars = new bool[3];

    private bool clockAlarm = true;

    /// <summary>
    /// Set in Awake and cleared after the goal scene is first shown, so later enables skip it.
    /// </summary>
    private bool showGoal;

    static Color timeStart = new Color(0, 1f, .8823f, 1f);
    static Color timeEnd = new Color(.7294f, .30588f, .192156f, 1f);

    void Awake()
    {
        for (int i = 0; i < 3; i++)
        {
            visibleStars[i] = false;
            stars[i].SetActive(false);
        }

        showGoal = true;
    }

    public void Start()
    {
		levelTime = timeIcon.GetComponent<RectTransform>();

        visibleMoney = 0.0f;
        moneyText.text = "0";
        customerText.text = "0";

        progressScore.fillAmount = 0;
        progressTime.fillAmount = 1; 

        currentLevel = BMUserCareer.GetCurrentLevelID();
        // The bar is full at the third star's score.
        maxMoney = BMUserCareer.levelInfo[currentLevel].starsScore[2];
        maxTime = BMUserCareer.levelInfo[currentLevel].time;

		const float splitLength = 108f;

		BMLevelInfo userInfo = BMUserCareer.levelInfo[currentLevel];

        // Maps each threshold's percentage of the top score from 50–100 onto 0–108. For thresholds
        // 500, 750 and 1000, posX1 = 0 and posX2 = 54. Only the first two stars are moved.
        float posX1 = (userInfo.starsScore[0]*100f/userInfo.starsScore[2]);
        float posX2 = (userInfo.starsScore[1]*100f/userInfo.starsScore[2]);

		posX1 = (posX1 - 50) * splitLength/(100-50);
		posX2 = (posX2 - 50) * splitLength/(100-50);

        RectTransform rect = starsEmpty[0].GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(posX1, rect.anchoredPosition.y);

        rect = stars[0].GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(posX1, rect.anchoredPosition.y);

        rect = starsEmpty[1].GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(posX2, rect.anchoredPosition.y);

        rect = stars[1].GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(posX2, rect.anchoredPosition.y);

        countdownAudio = SoundsManager.GetSoundSource(global::SoundsName.countdown);
        clockAlarm = true;

        // Start enables the screen itself, and that triggers the goal scene.
        onEnable();
    }

    public override void onEnable()
    {
        base.onEnable();

        UIScreen.currentScreen = this;

        // Hides the HUD and loads the goal scene on top, once per HUD instance.
        if(showGoal)
        {
            DisableScreen();
            LoadSceneAdditive(BMScenesList.Goal);
            showGoal = false;
        }
    }

    public override void EnableScreen()
    {
        base.EnableScreen();
        backgroundEffect.Disable();
    }

    public override void DisableScreen()
    {
        base.DisableScreen();
        backgroundEffect.Enable();
    }

    public void CallNextCustomer()
    {
        CustomerManager.CallNextCustomer();
    }

    void Update()
    {
        // The money sound plays while the displayed value is still catching up and stops once they
        // match.
        if(visibleMoney != BMGameplayManager.GetMoney() && moneySound != null && !moneySound.isPlaying)
        {
            moneySound.Play();
        }
        else if(visibleMoney == BMGameplayManager.GetMoney() && moneySound != null && moneySound.isPlaying)
        {
            moneySound.Stop();
        }

        // The step speed is 100, or the current gap if that is larger. A gap of 250 gives 250, so
        // large jumps close quickly.
        float speed = 100;
        float delta = Mathf.Abs(visibleMoney - BMGameplayManager.GetMoney());

        if(delta > speed)
            speed = delta;

        visibleMoney = BMApplicationData.Lerp(visibleMoney, BMGameplayManager.GetMoney(), Time.deltaTime * speed * 1);
        // The truncated value is what is shown and what is compared with the star thresholds.
        int shownMoney = (int) visibleMoney;

        moneyText.text = "" + shownMoney;
        customerText.text = "" + BMGameplayManager.GetRemainderCustomers();

		float stretchPosition = visibleMoney/maxMoney;
		stretchPosition = Mathf.Clamp01(stretchPosition);

		progressScore.fillAmount = stretchPosition;

        for(int i = 0 ; i < 3; ++i)
        {
            // Stars switch both ways, so a star hides again if the shown money drops below its
            // threshold.
            if(!visibleStars[i] && shownMoney >= BMUserCareer.levelInfo[currentLevel].starsScore[i])
            {
                visibleStars[i] = true;
                stars[i].SetActive(true);
            }
            else if(visibleStars[i] && shownMoney < BMUserCareer.levelInfo[currentLevel].starsScore[i])
            {
                visibleStars[i] = false;
                stars[i].SetActive(false);
            }
        }

        // Fraction of time left: 30 seconds elapsed of 120 gives 0.75, clamped to 0–1.
        float ratioTime = (1 - (BMGameplayManager.GetLevelTime()) / maxTime);
        ratioTime = (ratioTime > 1)? 1: ((ratioTime < 0)? 0: ratioTime);

        progressTime.fillAmount = ratioTime;

		if (ratioTime >= 0 && ratioTime <= 1) {
			Color pColor = progressTime.color;
			// Linear blend per channel: a ratio of 1 gives timeStart, 0 gives timeEnd, and 0.5
			// gives the midpoint.
			pColor.r = timeEnd.r + ((timeStart.r - timeEnd.r) * ratioTime);
			pColor.g = timeEnd.g + ((timeStart.g - timeEnd.g) * ratioTime);
			pColor.b = timeEnd.b + ((timeStart.b - timeEnd.b) * ratioTime);
			pColor.a = timeEnd.a + ((timeStart.a - timeEnd.a) * ratioTime);
			progressTime.color = pColor;
		}

		// Entered during the last ten seconds and after time has run out.
		if(BMGameplayManager.GetLevelTime() + 10f >= BMGameplayManager.GetLevelMaxTime() )
		{
			// sinA swings between 0 and 0.25 once per second, so the icon scales between 1 and
			// 1.25.
			float sinA = 1f*(1 + (Mathf.Sin(Time.time*3.1415f*2))) / 2f*0.25f;
			float scale = 1 + sinA;

			// The pulse stops, and the scale resets, once no customers remain.
			if(BMGameplayManager.GetRemainderCustomers() > 0)
			{
				levelTime.localScale = new Vector3(scale, scale, 1f);
			}
			else
			{
				levelTime.localScale = new Vector3(1f, 1f, 1f);
			}

			if(countdownAudio != null)
			{
				// The countdown loops only while the game is neither paused nor ended, and it is
				// stopped otherwise.
				if(!BMGameplayManager.pause && !BMGameplayManager.endLevel)
				{
					if(!countdownAudio.isPlaying)
					{
						countdownAudio.Play();
					}
				}
				else if(countdownAudio.isPlaying)
				{
					countdownAudio.Stop();
				}
			}


			if(BMGameplayManager.GetLevelTime() >= BMGameplayManager.GetLevelMaxTime())
			{
				if(countdownAudio != null)
					countdownAudio.Stop();

				// clockAlarm makes the alarm ring only once per level.
				if(clockAlarm)
				{
					SoundsManager.PlaySound(global::SoundsName.clock_alarm);
					clockAlarm = false;
				}
			}
		}
        
        // IsEnable keeps Escape from pausing again while the goal or pause scene is on top.
        if (Input.GetKeyDown(KeyCode.Escape) && IsEnable())
        {
            SoundsManager.PlaySound(global::SoundsName.menu1);
            Pause();
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        // Only the active HUD pauses on focus loss, not one hidden behind another screen.
        if (!hasFocus && UIScreen.currentScreen != null && UIScreen.currentScreen.Equals(this))
        {
            Pause();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && UIScreen.currentScreen != null && UIScreen.currentScreen.Equals(this))
        {
            Pause();
        }
    }

    public void Pause()
    {
        // Returns early so a second pause, or a pause after the level ends, does nothing.
        if (BMGameplayManager.pause || BMGameplayManager.endLevel)
            return;

        if(countdownAudio != null)
            countdownAudio.Stop();

        SoundsManager.PlaySound(global::SoundsName.menu1);
        BMGameplayManager.pause = true;
        BMGameplayManager.pauseAnims(true);
        
        DisableScreen();
        // Set again after DisableScreen, so this HUD is the current screen when the pause scene
        // loads.
        UIScreen.currentScreen = this;

        UIScreen.LoadSceneAdditive(BMScenesList.Pause);
    }
}
}
