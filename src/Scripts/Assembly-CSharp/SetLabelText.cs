/*
 * Sets the Text on this object to the translated string for stringID at Start and again every time
 * the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class SetLabelText : MonoBehaviour
    {
        public string stringID;

        private Text label;

        private void Awake()
        {
            label = GetComponent<Text>();
        }

        private void Start()
        {
            SetText();
        }

        private void OnEnable()
        {
            SetText();
        }

        private void SetText()
        {
            // Looks the label up again if Awake has not stored it yet.
            if (label == null)
            {
                label = GetComponent<Text>();
            }
            label.text = BMLanguagePack.GetTranslatedString(stringID);
        }
    }
}
