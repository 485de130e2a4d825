/*
 * Gives UIText behaviour to a game-specific type that requires a Text component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {

  [RequireComponent (typeof (Text))]
  public class BMUIText : UIText {
  }
}
