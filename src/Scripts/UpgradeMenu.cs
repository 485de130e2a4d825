using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
// The shop's tabs. The food tab is the FoodUpgrade scene, the decoration tab the
// Decoration scene: a shop opened with the decoration tab active goes on to it.
public class UpgradeMenu : MonoBehaviour
{
    private static bool decorationTab;

    public static void ActiveDecorationTab()
    {
        decorationTab = true;
    }

    void Start()
    {
        if (decorationTab)
        {
            decorationTab = false;
            SceneManager.LoadScene(BMScenesList.Decoration);
        }
    }
}
}
