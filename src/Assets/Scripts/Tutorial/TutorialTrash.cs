/*
 * Shows one of three trash hints, chosen by a static TrashType that the static entry points set
 * before starting the shared Trash tutorial. Each entry point runs only when its own availability
 * flag is set and no tutorial is active, and then clears that flag, so that hint is not offered
 * again while the flag stays false. OnStart disables and pauses all event-system objects and fills
 * the description with the translated string for the type. It then waits for a touch before
 * stopping.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

#region Namespaces

using GalleNo.TimeManagers;

#endregion

namespace GalleNo.FoodTruck
{
public class TutorialTrash : Tutorial
{
#region Variables

    public enum TrashType
    {
        Burnt, Juice, Dessert
    };
    /// <summary>
    /// This is static so the static entry points can set it before StartTutorial, and the
    /// instance's OnStart can read it.
    /// </summary>
    private static TrashType trashType;

    /// <summary>Главный игровой объект. Включается, если туториал активен</summary>
    public GameObject tutorialTrash;
    public Text description;

    public override void Start()
    {
        base.Start();

        tutorialTrash.SetActive(false);
    }
    public override void OnStart()
    {
        tutorialTrash.SetActive(true);

        EventSystem.SetActiveAll(false);
        EventSystem.SetPauseAll(true);

        if (trashType == TrashType.Burnt)
        {
            description.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_24");
        }
        else if (trashType == TrashType.Juice)
        {
            description.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_25");
        }
        else if (trashType == TrashType.Dessert)
        {
            description.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_26");
        }

        StartCoroutine(WaitForTouch());
    }
    public override void OnStop()
    {
        tutorialTrash.SetActive(false);
        
        EventSystem.SetActiveAll(true);
        EventSystem.SetPauseAll(false);
    }

    IEnumerator WaitForTouch()
    {
        // During the three-second delay no input is checked, so a touch already held does not
        // close the hint at once. After the delay, any touch or held left mouse button seen on a
        // frame ends the tutorial.
        yield return new WaitForSeconds(3.0f);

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

    public static void StartTutorialBurnt()
    {
        if (availableTrashBurnt && !IsActive())
        {
            trashType = TrashType.Burnt;
            StartTutorial(Type.Trash);
            availableTrashBurnt = false;
        }
    }
    public static void StartTutorialJuice()
    {
        if (availableTrashJuice && !IsActive())
        {
            trashType = TrashType.Juice;
            StartTutorial(Type.Trash);
            availableTrashJuice = false;
        }
    }
    public static void StartTutorialDessert()
    {
        if (availableTrashDessert && !IsActive())
        {
            trashType = TrashType.Dessert;
            StartTutorial(Type.Trash);
            availableTrashDessert = false;
        }
    }

#endregion
}
}
