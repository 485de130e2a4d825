/*
 * Replaces the attached Image's colour with white at the given alpha, so any earlier tint is lost.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class SetImageAlpha : MonoBehaviour
    {

        public void SetAlpha(float alphaPercentage)
        {
            Image defaultImage = this.gameObject.GetComponent<Image>();
            defaultImage.color = new Color(1, 1, 1, alphaPercentage);
        }
    }
}
