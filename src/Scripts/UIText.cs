using UnityEngine;

namespace GalleNo.FoodTruck {

  // Base of the game's text components (BMUIText), which sit on a UI Text.
  public class UIText : MonoBehaviour {
  }
}
