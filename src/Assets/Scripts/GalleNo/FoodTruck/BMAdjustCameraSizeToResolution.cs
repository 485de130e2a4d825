/*
 * Chooses the main camera's orthographic size from the screen aspect ratio so that wider screens
 * get a smaller size. Aspects below 1.25 or above 1.95 keep whatever size the camera already has.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    public class BMAdjustCameraSizeToResolution : MonoBehaviour
    {
        public void Awake()
        {
            // E.g. 4:3 (1.33) gives 7.3, 3:2 (1.5) gives 6.6, 16:10 (1.6) gives 6.1 and 16:9
            // (1.78) gives 5.8.
            if (Camera.main.aspect >= 1.25f && Camera.main.aspect <= 1.4f)
            {
                Camera.main.orthographicSize = 7.3f;
            }
            else
            {
                if (Camera.main.aspect > 1.4f && Camera.main.aspect <= 1.56f)
                {
                    Camera.main.orthographicSize = 6.6f;
                }
                else
                {
                    if (Camera.main.aspect > 1.56f && Camera.main.aspect <= 1.7f)
                    {
                        Camera.main.orthographicSize = 6.1f;
                    }
                    else
                    {
                        if (Camera.main.aspect > 1.7f && Camera.main.aspect <= 1.95f)
                        {
                            Camera.main.orthographicSize = 5.8f;
                        }
                    }
                }
            }
        }

    }
}
