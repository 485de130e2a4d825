/*
 * Drives one button in the level-selection grid. The owning screen registers through SetScreen,
 * InitLevel sets the label, sprites and availability, and Play sends the stored zero-based id back
 * to that screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GalleNo.FoodTruck {
  
  public class BMSelectLevelItem : MonoBehaviour{
    public Text levelNumber;
    public Image background;
    public Image stars;
    public Button button;
    public Animator anim;
    
    int id;
    BMSelectLevelScreen screen;
    
    public void SetScreen (BMSelectLevelScreen screen) {
      this.screen = screen;
    }
    
    public void InitLevel (int id, Sprite background, Sprite stars, bool available, bool visible) {
      this.id = id;
      gameObject.SetActive (visible);
      // Ids are zero-based but the label is one-based, so id 0 shows "1".
      levelNumber.text = string.Empty+(id+1);
      levelNumber.gameObject.SetActive (available);
      this.background.sprite = background;
      
      this.stars.sprite = stars;
      // The star image shows only when a non-null sprite is passed.
      this.stars.gameObject.SetActive ((this.stars.sprite != null));
      
      button.interactable = available;
      if ((anim!=null) && (visible))
        anim.Play ("Awake", 0, 0f);
    }
    
    public void Hide () {
      if (anim != null) {
        anim.Play ("Hide", 0, 0f);
      }
    }
    
    public void Play () {
      if (screen != null)
        screen.PlayLevel (id);
    }
  }
} 
