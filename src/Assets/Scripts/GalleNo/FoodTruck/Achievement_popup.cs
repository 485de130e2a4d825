/*
 * Queues achievements handed to a static entry point and shows them one at a time in a popup,
 * using a coroutine that Start launches. ShowPopup does nothing until Start has stored the
 * instance, and Show drops achievements while DisablePopups has turned popups off. Once per frame
 * the coroutine empties the queue: for each achievement it sets the text, restarts the animation,
 * plays a sound, waits showTime seconds, then hides the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class Achievement_popup : MonoBehaviour
    {
        public GameObject popup;
        public Text achiName;

        static Achievement_popup instance = null;
        /// <summary>
        /// A stack, so when several achievements wait at once the most recently pushed one is shown
        /// first.
        /// </summary>
        Stack<Achievement> achiToShow;
        /// <summary>
        /// Static, so the setting applies to every instance, including ones created later.
        /// </summary>
        private static bool popupsEnabled = true;
        
        const float showTime = 3.0f;
        Animator popupAnimator;

        
        public void Start()
        {
            achiToShow = new Stack<Achievement>();
            popupAnimator = popup.GetComponent<Animator>();
            popup.SetActive(false);
            instance = this;
            StartCoroutine(showForTime(showTime));
        }

        public static void ShowPopup(Achievement achi)
        {
            if (instance == null)
                return;
            instance.Show(achi);
        }
        void Show(Achievement achi)
        {
            if (!popupsEnabled)
                return;
            achiToShow.Push(achi);
        }

        IEnumerator showForTime(float _showTime)
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();

                while (achiToShow.Count > 0)
                {
                    SetData(achiToShow.Pop());
                    popup.SetActive(true);
                    popupAnimator.Play("achi_popup", 0, 0f);
                    SoundsManager.PlaySound (SoundsName.achievement_unlocked);
                    yield return new WaitForSeconds(_showTime);
                    popup.SetActive(false);
                }
            }
        }

        internal static void DisablePopups(bool shouldDisable)
        {
            popupsEnabled = !shouldDisable;
        }

        void SetData(Achievement achi)
        {
            achiName.text = achi.Name;
        }

    }

}
