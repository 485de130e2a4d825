/*
 * Shows a customer's remaining time as a filled UI image whose colour shifts from green when full
 * to red when empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {
  public class BMCustomerTimer : MonoBehaviour {

    public static Color green = new Color(0f, 1f, 0.5f, 1f);
    public static Color red = new Color(1f, 0f, 0f, 1f);
    public static float tipLevel = 0.25f;

    public Image timeProgress;

    private float timeValue;

    private void Update() {

    }

    public void SetMaxTime(float value) {

    }

    public void SetValue(float value) {

      timeValue = Mathf.Clamp(value, 0f, 1f);
      timeProgress.fillAmount = timeValue;

      Color color = timeProgress.color;

      // Each channel is lerped from red to green by the clamped value: 0.5 gives (0.5, 0.5, 0.25,
      // 1).
      color.r = red.r + (green.r - red.r) * timeValue;
      color.g = red.g + (green.g - red.g) * timeValue;
      color.b = red.b + (green.b - red.b) * timeValue;
      color.a = red.a + (green.a - red.a) * timeValue;


      timeProgress.color = color;
    }

  }
}
