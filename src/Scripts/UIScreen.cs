/*
 * Gives each menu screen an on/off switch through its CanvasGroup and keeps static scene-loading
 * helpers. Enabling and disabling only flip the group's interactable and blocksRaycasts flags.
 * ShowScreen and HideScreen activate or deactivate the GameObject, and HideScreen runs onDisable
 * first. Scenes queued with AddLoadingScene load additively once StartLoadingScenes runs, and
 * IsLoadingCompleted is polled until they finish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck {

  // Base of every menu screen: the current and parent screen, enabling (a disabled
  // screen's buttons do not answer: its CanvasGroup; enabling runs the screen's onEnable setup),
  // showing, and the scene helpers.
  public class UIScreen : MonoBehaviour {

    public static UIScreen currentScreen;

    [HideInInspector]
    public UIScreen parentScreen;

    private CanvasGroup canvasGroup;

    private static List<string> scenesToLoad = new List<string> ();
    private static List<AsyncOperation> loadingScenes = new List<AsyncOperation> ();

    public virtual void onEnable () {
      CanvasGroup group = GetCanvasGroup ();
      group.interactable = true;
      group.blocksRaycasts = true;
    }

    public virtual void onDisable () {
      DisableScreen ();
    }

    // a screen enabled again (a dialog or sub-screen handing back) is current again, with its own setup
    public virtual void EnableScreen () {
      onEnable ();
      currentScreen = this;
    }

    public virtual void DisableScreen () {
      CanvasGroup group = GetCanvasGroup ();
      group.interactable = false;
      group.blocksRaycasts = false;
    }

    public void ShowScreen () {
      gameObject.SetActive (true);
    }

    public void HideScreen () {
      onDisable ();
      gameObject.SetActive (false);
    }

    public bool IsEnable () {
      return GetCanvasGroup ().interactable;
    }

    /// <summary>
    /// The CanvasGroup is looked up once and cached; a screen without one gets one added, so the
    /// enable and disable calls always have a group to set.
    /// </summary>
    private CanvasGroup GetCanvasGroup () {
      if (canvasGroup == null) {
        canvasGroup = GetComponent<CanvasGroup> ();
        if (canvasGroup == null)
          canvasGroup = gameObject.AddComponent<CanvasGroup> ();
      }
      return canvasGroup;
    }

    public static bool IsLoaded (string scene) {
      return SceneManager.GetSceneByName (scene).isLoaded;
    }

    public static void LoadScene (string scene) {
      SceneManager.LoadScene (scene, LoadSceneMode.Single);
    }

    public static void LoadSceneAdditive (string scene) {
      SceneManager.LoadScene (scene, LoadSceneMode.Additive);
    }

    public static void AddLoadingScene (string scene) {
      scenesToLoad.Add (scene);
    }

    public static void StartLoadingScenes () {
      foreach (string scene in scenesToLoad) {
        // A null operation is not tracked, so it never holds up IsLoadingCompleted; the queue is
        // cleared either way.
        AsyncOperation operation = SceneManager.LoadSceneAsync (scene, LoadSceneMode.Additive);
        if (operation != null)
          loadingScenes.Add (operation);
      }
      scenesToLoad.Clear ();
    }

    public static bool IsLoadingCompleted () {
      // Finished operations are dropped on each call, so the list shrinks as loading goes on;
      // scenes queued but not yet started also count as unfinished.
      loadingScenes.RemoveAll (operation => operation.isDone);
      return loadingScenes.Count == 0 && scenesToLoad.Count == 0;
    }

    public static void SetActiveScene (string scene) {
      SceneManager.SetActiveScene (SceneManager.GetSceneByName (scene));
    }

    public static void UnloadSceneAsync (string scene) {
      SceneManager.UnloadSceneAsync (scene);
    }
  }
}
