/*
 * Sets up the application when the scene starts: it goes fullscreen, picks a quality level from
 * the screen size, and prepares the player career data and the language pack. A static flag makes
 * the career initialize, reset and load happen only once per process, even if the scene loads
 * again. When no language is saved yet, it picks one from the system language and builds the
 * language pack from a bundled text asset. It also provides the step-toward helper that customer
 * movement uses.
 */
using UnityEngine;
using System.IO;

namespace GalleNo.FoodTruck
{
    public class BMApplicationData : MonoBehaviour
    {
        /// <summary>
        /// Static, so it survives scene reloads. Initialize runs in Awake and Reset/Load in Start,
        /// so Awake must come first.
        /// </summary>
        static bool firstInit = true;

        void Awake()
        {
            Screen.fullScreen = true;
            
            // Screens whose shorter side is under 640 pixels get quality level 1; larger screens
            // get level 0.
            if (Mathf.Min(Screen.width, Screen.height) < 640)
            {
                QualitySettings.SetQualityLevel(1);
            }
            else
            {
                QualitySettings.SetQualityLevel(0);
            }
            Debug.Log("QualityLevel: " + QualitySettings.GetQualityLevel() + "  Screen: " + Screen.width + "x" + Screen.height);

            if (firstInit)
            {
                BMUserCareer.Initialize();
            }
        }
		
		void Start()
        {
            if (firstInit)
            {
                BMUserCareer.Reset();
                BMUserCareer.Load();
                firstInit = false;
            }

            // A negative id means no language has been chosen yet. Otherwise the saved choice is
            // kept.
            if (BMUserCareer.languageId < 0)
            {
                string systemLanguage = Application.systemLanguage.ToString();
                string defaultCountry = string.Empty;
                // This if governs the whole using block, so the Java locale is queried only on
                // Android. Elsewhere defaultCountry stays empty.
                if (Application.platform == RuntimePlatform.Android)
                using (var localeClass = new AndroidJavaClass("java.util.Locale"))
                {
                    using (AndroidJavaObject locale = localeClass.CallStatic<AndroidJavaObject>("getDefault"))
                    {
                        defaultCountry = locale.Call<string>(
                        "getDisplayCountry", localeClass.GetStatic<AndroidJavaObject>("ENGLISH")
                        );
                    }
                }

                // Any system language not listed below falls back to id 0.
                BMUserCareer.languageId = 0;
                if (systemLanguage == "German")
                {
                    BMUserCareer.languageId = 1;
                }
                else if (systemLanguage == "French")
                {
                    BMUserCareer.languageId = 4;
                }
                else if (systemLanguage == "Italian")
                {
                    BMUserCareer.languageId = 3;
                }
                else if (systemLanguage == "Spanish")
                {
                    BMUserCareer.languageId = 2;
                }
                else if (systemLanguage == "Turkish")
                {
                    BMUserCareer.languageId = 7;
                }
                else if (systemLanguage == "Portuguese")
                {
                    BMUserCareer.languageId = 5;
                    // Needs the English country name from the Android locale, so off Android
                    // Portuguese always stays at 5.
                    if ( defaultCountry.Equals("Brazil"))
                    {
                        BMUserCareer.languageId = 6;
                    }
                }
            }

            if (BMUserCareer.readFromURL)
            {
            }
            else
            {
                // Builds the language pack for the chosen id from the bundled "sm_gameTexts"
                // asset.
                TextAsset textAsset = Resources.Load("sm_gameTexts") as TextAsset;
                BMLanguagePack.Create(new MemoryStream(textAsset.bytes), BMUserCareer.languageId);
            }
		}

        public static void Quit()
        {
            // Career data is saved before quitting so progress is not lost.
            BMUserCareer.Save();
            Application.Quit();
        }

        /// <summary>
        /// Moves from toward to by a step of time and snaps to to when the step would pass it. E.g.
        /// (1, 2, 0.3) gives 1.3, and (1.9, 2, 0.3) gives exactly 2. The exact snap lets callers
        /// test arrival with ==.
        /// </summary>
        public static float Lerp(float from, float to, float time)
        {
            return (from + time < to) ? from + time : ((from - time > to) ? from - time : to);
        }
    }
}
