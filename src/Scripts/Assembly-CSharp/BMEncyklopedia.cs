/*
 * Loads the menu bar scene additively when the encyclopedia screen wakes, unless it is already
 * loaded. A score-screen button replaces the current scene with the encyclopedia scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

namespace GalleNo.FoodTruck
{
    public class EncyklopediaScreen : UIScreen
    {

        private void Awake()
        {
            if (!IsLoaded(BMScenesList.MenuBar))
            {
                LoadSceneAdditive(BMScenesList.MenuBar);
            }
        }

        public void Start() {
            
        }
    }

    public class ScoreScreenGoToEncyklopedia : MonoBehaviour
    {
        public void Click()
        {
            SceneManager.LoadScene(BMScenesList.Encyklopedia, LoadSceneMode.Single);
        }
    }
}
