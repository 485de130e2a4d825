/*
 * Shows the welcome screen when the scene starts, if its flag is available and no tutorial is
 * active. While it is shown, gameplay is paused through BMGameplayManager.pause, the pause button
 * is hidden and event-system objects are disabled. The Skip and Continue buttons both play a click
 * and stop the tutorial, which restores all of these. Continue then starts the Milk tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

#region Namespaces

using GalleNo.TimeManagers;

#endregion

namespace GalleNo.FoodTruck
{
public class TutorialWelcome : Tutorial
{
#region Variables

    /// <summary>Главный игровой объект. Включается, если туториал активен</summary>
    public GameObject mainObject;
    public GameObject pauseButton;

    public override void Awake()
    {
        base.Awake();

        // mainObject may be unassigned, so every access to it is null-checked. pauseButton is used
        // without a check and must be set.
        if (mainObject != null)
        {
            mainObject.SetActive(false);
        }
    }
    public override void Start()
    {
        base.Start();

        if (availableWelcome && !IsActive())
        {
            StartCoroutine(StartTutorialCoroutine(type));
        }
    }

    public override void OnStart()
    {
        if (mainObject != null)
        {
            mainObject.SetActive(true);
        }
        pauseButton.SetActive(false);

        BMGameplayManager.pause = true;
        EventSystem.SetActiveAll(false);
    }
    public override void OnStop()
    {
        if (mainObject != null)
        {
            mainObject.SetActive(false);
        }
        pauseButton.SetActive(true);

        availableWelcome = false;
        BMGameplayManager.pause = false;
        EventSystem.SetActiveAll(true);
    }

    public void SkipButton()
    {
        SoundsManager.PlaySound (SoundsName.menu1);
        StopTutorial();
    }

    public void ContinueButton()
    {
        SoundsManager.PlaySound (SoundsName.menu1);
        StopTutorial();
        StartTutorial(Type.Milk);
    }

#endregion
}
}
