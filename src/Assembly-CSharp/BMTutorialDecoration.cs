/*
 * Shows a translated congratulation panel when three conditions hold together: the static
 * chair-purchase flag is set, UpgradeButton has raised the static upgrade flag, and the wall
 * decoration is at level 1. Update checks these every frame. Start and ResetTutorial clear the
 * upgrade flag and hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class BMTutorialDecoration : MonoBehaviour
	{
		private void Start()
		{
			this.ResetTutorial();
		}

		public void ResetTutorial()
		{
			BMTutorialDecoration.upgrade = false;
			this.congratulationScreen.SetActive(false);
		}

		private void Update()
		{
			if (BMTutorialDecoration.tutorialChairBuy && BMTutorialDecoration.upgrade && BMUserCareer.decorationUpgrade[BMDecorationParam.Wall].GetCurrentLevel() == 1)
			{
				this.ShowCongratulation("TID_TUTORIAL_SHOP_END_4");
			}
		}

		public void ShowCongratulation(string text)
		{
			// Clearing the flag first keeps Update from showing the panel again on the next frame
			// until UpgradeButton is pressed again.
			BMTutorialDecoration.upgrade = false;
			this.congratulationBuyText.text = BMLanguagePack.GetTranslatedString(text);
			this.congratulationScreen.SetActive(true);
		}

		public void HideCongratulation()
		{
			this.congratulationScreen.SetActive(false);
			SoundsManager.PlaySound(SoundsName.menu1);
		}

		public static void UpgradeButton()
		{
			BMTutorialDecoration.upgrade = true;
		}

		public GameObject congratulationScreen;

		public Text congratulationBuyText;

		public static bool upgrade;

		public static bool tutorialChairBuy = false;
	}
}
