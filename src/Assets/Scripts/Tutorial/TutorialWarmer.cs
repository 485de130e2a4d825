/*
 * Shows the warmer hint when the scene starts, if the warmer flag is available, no tutorial is
 * active and the warmer equipment's current level is at least zero. While the hint is shown, all
 * event-system objects are inactive and paused. After 1.5 seconds, the first touch or left mouse
 * press stops it, and OnStop clears the flag.
 */
using UnityEngine;
using System.Collections;

#region Namespaces

using GalleNo.TimeManagers;

#endregion

namespace GalleNo.FoodTruck
{
public class TutorialWarmer : Tutorial
{
#region Variables

    /// <summary>Главный игровой объект. Включается, если туториал активен</summary>
    public GameObject tutorialWarmer;

    public override void Start()
    {
        base.Start();

        tutorialWarmer.SetActive(false);

        if (availableWarmer && !IsActive() && BMUserCareer.equipment[BMEquipmentParam.Warmer].GetCurrentLevel() >= 0)
        {
            StartCoroutine(StartTutorialCoroutine(type));
        }
    }
    public override void OnStart()
    {
        tutorialWarmer.SetActive(true);
        
        EventSystem.SetActiveAll(false);
        EventSystem.SetPauseAll(true);

        StartCoroutine(WaitForTouch());
    }
    public override void OnStop()
    {
        tutorialWarmer.SetActive(false);

        EventSystem.SetActiveAll(true);
        EventSystem.SetPauseAll(false);

        // Clearing the flag here means Start will not schedule this hint again while the flag
        // stays false.
        availableWarmer = false;
    }

    IEnumerator WaitForTouch()
    {
        yield return new WaitForSeconds(1.5f);

        var eof = new WaitForEndOfFrame();
        while (true)
        {
            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                break;
            }

            yield return eof;
        }
        
        StopTutorial();
    }

#endregion
}
}
