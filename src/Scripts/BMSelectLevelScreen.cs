/*
 * Shows a paged level picker: levels are grouped into cards of levelsAmount entries, and Start
 * opens the page containing the last unlocked level of the leading unlocked run. Swipes and arrow
 * buttons move one page at a time. A pooled copy of the card animates the transition while the
 * main card shows the page being moved to. Choosing a level stores it in the career data and loads
 * the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DG.Tweening;

namespace GalleNo.FoodTruck {

  public class BMSelectLevelScreen : UIScreen {

    public int levelsAmount;
    public Text titleText;
    public Sprite availableLevelBG;
    public Sprite unavailableLevelBG;
    public Sprite[] stars = new Sprite[4];
    public GameObject arrowLeft;
    public GameObject arrowRight;
    List <LevelSelectCard> cards = new List<LevelSelectCard>();
    public LevelSelectCard card;
    private int currentCard;
    
    void Awake () {
      if (!IsLoaded(BMScenesList.MenuBar))
        LoadSceneAdditive(BMScenesList.MenuBar);
      // Awake puts one inactive clone in the pool so the first swipe reuses it instead of
      // instantiating.
      CreateCard();
    }
    
    public void Start () {
      titleText.text = BMLanguagePack.GetTranslatedString("TID_SELECT_LEVEL");
      card.SetScreen (this);
      int lastLevel = 0;
      // The scan stops at the first locked level, so lastLevel is the end of the leading unlocked
      // run; for example with 15 per page and level 20 last, the start page is 1 beginning at
      // level 15.
      for (int i=0; i<BMUserCareer.levelInfo.Length; i++) {
        if (BMUserCareer.levelInfo [i].available) {
          lastLevel = i;
        } else {
          break;
        }
      }
      currentCard = lastLevel / levelsAmount;
      card.ShowCard (currentCard * levelsAmount);
      onEnable ();
    }
    
    public override void onEnable () {
      if (parentScreen == null)
        parentScreen = currentScreen;
      currentScreen = this;
      
      BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
      BMMenuBar.SetDelegateFunction(onBack);
      
      arrowLeft.SetActive (currentCard > 0);
      // The last page index is (Length - 1) / levelsAmount; with 60 levels and 15 per page that is
      // 59 / 15 = 3.
      arrowRight.SetActive (currentCard < ((BMUserCareer.levelInfo.Length - 1) / levelsAmount));
    }
    
    bool swipe;
    bool isTouch;
    bool isSwitch;
    Vector3 lastTouch;
    public void Update () {
      if (isSwitch)
        return;
        
      if (IsTouch ()) {
        if (!isTouch) {
          isTouch = true;
          swipe = true;
          lastTouch = GetTouchPosition ();
        }
        if (swipe) {
          Vector3 pos = GetTouchPosition ();
          // Touch speed in pixels per second, measured from the previous frame; either axis above
          // 1500 counts as a swipe. Moving the finger left or down gives a positive value, which
          // maps to the next page.
          Vector3 dir = (lastTouch - pos) / Time.deltaTime;
          if ((Mathf.Abs (dir.x) > 1500) || (Mathf.Abs (dir.y) > 1500)) {
            if (Mathf.Abs (dir.x) > Mathf.Abs (dir.y)) {
              Swipe (dir.x<0 ? -1 : 1);
            } else {
              Swipe (dir.y >= 0 ? 1 : -1);
            }
          }
          lastTouch = pos;
        }
      } else {
        swipe = false;
        isTouch = false;
      }
    }
    
    LevelSelectCard CreateCard () {
      GameObject newCard = GameObject.Instantiate (card.gameObject);
      newCard.transform.SetParent (card.transform.parent, false);
      newCard.SetActive (false);
      LevelSelectCard c = newCard.GetComponent <LevelSelectCard> ();
      cards.Add (c);
      return c;
    }
    
    LevelSelectCard GetCard () {
      for (int i = 0; i < cards.Count; i++) {
        if (!cards [i].gameObject.activeSelf)
          return cards [i];
      }
      return CreateCard ();
    }
    
    void Swipe (int dir) {
      // Clearing swipe here limits each touch to one page change until the finger is lifted.
      swipe = false;
      int id = currentCard + (dir<0 ? -1 : 1);
      id = Mathf.Clamp (id, 0, ((BMUserCareer.levelInfo.Length - 1) / levelsAmount));
      if (id != currentCard) {
        SoundsManager.PlaySound (SoundsName.menu1);
        LevelSelectCard newCard = GetCard ();
        newCard.SetScreen (this);
        newCard.gameObject.SetActive (true);
        // Going forward, the clone shows the old page and runs its next animation while the main
        // card already shows the new page. Going back, the clone shows the destination page and
        // the main card keeps the old page; PrevSwipe is the public entry that later sets the main
        // card to a page.
        if (currentCard < id) {
          newCard.ShowCard (currentCard * levelsAmount);
          newCard.AnimationNext ();
          card.ShowCard (id * levelsAmount);
        } else {
          newCard.ShowCard (id * levelsAmount);
          newCard.AnimationPrev ();
        }
        currentCard = id;
        SortCards ();
      }
      arrowLeft.SetActive (currentCard > 0);
      arrowRight.SetActive (currentCard < ((BMUserCareer.levelInfo.Length - 1) / levelsAmount));
    }
    
    /// <summary>
    /// The main card is moved to the front of the sibling list so it renders behind the clones; the
    /// clones are then placed by ascending GetLayer, with the lowest layer ending as last sibling
    /// and rendering on top.
    /// </summary>
    void SortCards () {
      card.transform.SetAsFirstSibling ();
      cards.Sort ((a, b) => a.GetLayer ().CompareTo (b.GetLayer ()));
      for (int i = cards.Count - 1; i >= 0; i--) {
        cards [i].transform.SetAsLastSibling ();
      }
    }

    public void PrevSwipe(int id) {
      card.ShowCard (id * levelsAmount);
    }

    bool IsTouch () {
      return (Input.touchCount == 1);
    }
    
    Vector3 GetTouchPosition () {
      return Input.GetTouch (0).position;
    }
    
    public void NextCard () {
      Swipe (1);
    }
    
    public void PrevCard () {
      Swipe (-1);
    }
    
    static int lastSelectedLevel = -1;
    
    public void PlayLevel (int id) {
      lastSelectedLevel = id;
      
      // Career data stores the chosen index plus one; the score screen's NextLevel relies on this
      // offset.
      BMUserCareer.currentLevel = id + 1;
      
      SoundsManager.PlaySound (SoundsName.ui_button);
      SceneManager.LoadScene (BMScenesList.Loading, LoadSceneMode.Single);
    }
    
    public void onBack () {
      LoadScene (BMScenesList.MainMenu);
    }
  }
}
