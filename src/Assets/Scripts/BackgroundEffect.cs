using UnityEngine;

namespace GalleNo.FoodTruck
{
// Dims the gameplay behind a popup: its object is shown while a popup is open.
public class BackgroundEffect : MonoBehaviour
{
    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
}
