/*
 * One page of the level select screen, holding a fixed number of level buttons. SetScreen must be
 * called first, since it supplies the screen and builds the dot list. ShowCard then fills the
 * buttons from the career level list starting at a given level, marks the page's dot and picks a
 * background. Next and previous animations pick one of three random clips, and a hide event after
 * a previous swipe notifies the screen before the card deactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace GalleNo.FoodTruck
{
    public class LevelSelectCard : MonoBehaviour
    {
        public Animator anim;
        public BMSelectLevelItem[] items;
        public GameObject dotsRoot;
        public Sprite[] dotSprites;
        public Image background;
        public Sprite[] enviro;

        private BMSelectLevelScreen screen;
        private List<Image> dots;
        private bool isPrev;
        private int layer;
        public void SetScreen(BMSelectLevelScreen screen)
        {
            this.screen = screen;
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetScreen(screen);
            }
            dots = new List<Image>(dotsRoot.transform.childCount);
            for (int i = 0; i < dotsRoot.transform.childCount; i++) {
                Image img = dotsRoot.transform.GetChild(i).gameObject.GetComponent<Image>();
                if (img != null) {
                    dots.Add(img);
                }
            }
        }

        public void ShowCard(int firstLevel)
        {
            // Page index: with 6 items, first level 12 gives page 2, which selects the dot and the
            // background.
            layer = firstLevel / items.Length;
            for (int i = 0; i < items.Length; i++)
            {
                int id = firstLevel + i;
                // IDs past the end of the level list are initialized with the last flag false.
                // Locked levels show star sprite 0.
                BMLevelInfo bmLevelInfo = id < BMUserCareer.levelInfo.Length ? BMUserCareer.levelInfo[id] : null;
                if (bmLevelInfo != null)
                {
                    if (bmLevelInfo.available)
                    {
                        items[i].InitLevel(id, screen.availableLevelBG, screen.stars[bmLevelInfo.userStars], true, true);
                    }
                    else
                    {
                        items[i].InitLevel(id, screen.unavailableLevelBG, screen.stars[0], false, true);
                    }
                }
                else
                {
                    items[i].InitLevel(id, screen.unavailableLevelBG, screen.stars[0], false, false);
                }
                items[i].SetScreen(screen);
            }
            for (int i = 0; i < dots.Count; i++) {
                dots[i].sprite = layer == i ? dotSprites[1] : dotSprites[0];
            }
            // Clamped so that pages beyond the sprite count reuse the last background.
            background.sprite = enviro[Mathf.Clamp(layer, 0, enviro.Length - 1)];
        }

        public void EventHide()
        {
            // Only AnimationPrev sets isPrev, so only hides after a previous swipe notify the
            // screen; the flag is cleared for the next hide.
            if (isPrev && screen != null)
            {
                screen.PrevSwipe(layer);
            }
            isPrev = false;
            gameObject.SetActive(false);
        }

        public void AnimationNext()
        {
            // The integer Random.Range excludes its upper bound, so clip is 0–2 and the state
            // names end in 1–3.
            int clip = UnityEngine.Random.Range(0, 3);
            if (anim != null)
                anim.Play("Next_" + (clip + 1), 0, 0);
        }

        public void AnimationPrev()
        {
            int clip = UnityEngine.Random.Range(0, 3);
            if (anim != null)
                anim.Play("Prev_" + (clip + 1), 0, 0);
            isPrev = true;
        }

        public int GetLayer()
        {
            return layer;
        }
    };
}
