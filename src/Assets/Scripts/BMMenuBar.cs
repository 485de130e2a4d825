/*
 * A shared top bar that moves the shown money toward the career's money while playing a coin sound
 * and pulsing the icon. It also shows the back, exit or settings button according to a static back
 * type. Screens set that type and the back callback through the static setters, and the change
 * flag makes the bar refresh its buttons on its next Update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
public class BMMenuBar : MonoBehaviour 
{
    /// <summary>
    /// Static, so the shown amount carries over to bar instances in later scenes instead of
    /// starting again from zero.
    /// </summary>
    private static float money = 0;
    public Text moneyText;

    public GameObject exitButton;
    public GameObject backButton;
    public GameObject settingsButton;
    
    public RectTransform moneyIcon;

    public delegate void Function();
    public enum BackType
    {
        Back,
        Exit,
        Settings,
        None
    }

    private static Function back;
    private static BackType backType;
    private static bool backTypeChange;

    private int buttonType;

    void Start()
    {
        this.UpdateBackButton();
    }

    void UpdateBackButton()
    {
        backButton.SetActive(backType == BackType.Back);
        exitButton.SetActive(backType == BackType.Exit);
        settingsButton.SetActive(backType == BackType.Settings);

        backTypeChange = false;
    }

    void Update()
    {
        if(money != UserCareer.Instance.Money)
        {
            if(!SoundsManager.IsPlayingSound(global::SoundsName.coins))
            {
                SoundsManager.PlaySound(global::SoundsName.coins);
            }


            // Speed is the larger of 100 and the remaining gap. For example, a gap of 500 gives a
            // step factor of deltaTime * 500 * 2.
            float speed = 100;
            float delta = Mathf.Abs(money - UserCareer.Instance.Money);

            if(delta > speed)
                speed = delta;

            money = BMApplicationData.Lerp(money, UserCareer.Instance.Money, Time.deltaTime * speed * 2);

            // Pulses the icon between scale 1 and 1.15 eight times per second, because (1 + sin) /
            // 2 runs from 0 to 1 and is then scaled by 0.15.
            float scale = 1 + (1 + Mathf.Sin(Time.time*3.1415f*2*8)) / 2f*0.15f;
            moneyIcon.localScale = new Vector3(scale, scale, 1);
        }
        else
        {
            if(SoundsManager.IsPlayingSound(global::SoundsName.coins))
                SoundsManager.StopSound(global::SoundsName.coins);

            moneyIcon.localScale = new Vector3(1, 1, 1);
        }

        moneyText.text = "" + (int)money;

        if (backTypeChange)
        {
            this.UpdateBackButton();
        }

        // Escape does nothing while the settings button is the one shown.
        if (Input.GetKeyDown(KeyCode.Escape) && backType != BackType.Settings)
        {
            BackButton();
        }
    }

    public void BackButton()
    {
        // With no callback registered, back presses are ignored and no sound plays.
        if (back != null)
        {
            SoundsManager.PlaySound(global::SoundsName.menu1);
            back.Invoke();
        }
    }

    public static void SetMoney(float value)
    {
        money = value;
    }

    public static void SetDelegateFunction(Function back)
    {
        BMMenuBar.back = back;
    }
    
    public static void SetBackType(BackType type)
    {
        backType = type;
        backTypeChange = true;
    }
}
}
