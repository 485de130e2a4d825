/*
 * Copies values between a Slider on this object and a separate Scrollbar. SendValue pushes the
 * slider value out, and GetValue pulls the scrollbar value in.
 */
using UnityEngine;
using UnityEngine.UI;

public class FakeScrollBar : MonoBehaviour {

    public Scrollbar scBar;

    Slider slider;
    void Awake()
    {
        slider = GetComponent<Slider>();
        GetValue();
    }

    public void SendValue()
    {
        scBar.value = slider.value;
    }

    public void GetValue()
    {
        if (slider.value == scBar.value) return;
        slider.value = scBar.value;
    }
}
