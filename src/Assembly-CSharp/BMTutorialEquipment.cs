/*
 * Runs the shop tutorial for equipment and shows congratulation messages for upgrade steps.
 * InitOvenUpgrade starts the oven step when the frying-pan flag is set: it locks scrolling, points
 * a hand at the oven card and disables the upgrade button. The static ActiveCard and UpgradeButton
 * calls set flags, and Update polls those flags each frame. Update first shows the upgrade panel,
 * then, on upgrade, ends the step and congratulates. Because the flags are static, they are shared
 * by every instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class BMTutorialEquipment : MonoBehaviour
	{
		private void Start()
		{
			this.ResetTutorial();
			this.InitOvenUpgrade();
		}

		public void ResetTutorial()
		{
			BMTutorialEquipment.activeCard = false;
			BMTutorialEquipment.isTutorial = false;
			BMTutorialEquipment.upgrade = false;
			this.scrollRect.enabled = true;
			BMTutorialEquipment.cardID = -1;
			this.ovenSelectCard.SetActive(false);
			this.ovenUpgrade.SetActive(false);
			this.congratulationScreen.SetActive(false);
		}

		public void InitOvenUpgrade()
		{
			if (BMTutorialEquipment.tutorialEquipment_FryingPanBuy && !BMTutorialEquipment.isTutorial)
			{
				BMTutorialEquipment.isTutorial = true;
				this.ovenSelectCard.SetActive(true);
				// The hand sprite sits 0.6 right of, 0.5 below and 1 behind the mat, and the tap
				// marker sits on the mat itself.
				this.handT.position = new Vector3(this.matT.position.x + 0.6f, this.matT.position.y - 0.5f, this.matT.transform.position.z + 1f);
				this.tapT.position = this.matT.position;
				this.ovenUpgrade.SetActive(false);
				this.ovenSelectCardText.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_1");
				this.ovenUpgradeText.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_2");
				// This fixed scroll position, with scrolling turned off, keeps the oven card in
				// view; ResetTutorial turns scrolling back on.
				this.scrollbar.value = 0.917f;
				this.scrollRect.enabled = false;
				// While the step runs, cardID holds the oven's ID; -1 means no tutorial card.
				BMTutorialEquipment.cardID = this.selectOvenID;
				this.upgradeButton.interactable = false;
			}
		}

		private void Update()
		{
			if (BMTutorialEquipment.isTutorial && BMTutorialEquipment.tutorialEquipment_FryingPanBuy)
			{
				if (BMTutorialEquipment.activeCard)
				{
					if (BMTutorialEquipment.upgrade)
					{
						// ResetTutorial clears isTutorial, so this branch fires once. Clearing the
						// frying-pan flag stops InitOvenUpgrade from restarting the step.
						this.ResetTutorial();
						BMTutorialEquipment.tutorialEquipment_FryingPanBuy = false;
						this.ShowCongratulation("TID_TUTORIAL_SHOP_END_1");
					}
					else
					{
						this.upgradeButton.interactable = true;
						this.ovenSelectCard.SetActive(false);
						this.ovenUpgrade.SetActive(true);
					}
				}
				else
				{
					this.upgradeButton.interactable = false;
				}
			}
			// When the burger-plate flag is set, the beef check is never reached, even if the
			// plate's own condition fails.
			if (BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy)
			{
				if (BMTutorialEquipment.upgrade && BMUserCareer.equipment[BMEquipmentParam.Bowls].GetCurrentLevel() == 1)
				{
					this.ShowCongratulation("TID_TUTORIAL_SHOP_END_2");
				}
			}
			else if (BMTutorialEquipment.tutorialEquipment_BeefBuy && BMTutorialEquipment.upgrade && BMUserCareer.equipment[BMEquipmentParam.YellowFodder].GetCurrentLevel() == 1)
			{
				this.ShowCongratulation("TID_TUTORIAL_SHOP_END_3");
			}
		}

		public void ShowCongratulation(string text)
		{
			// Clearing upgrade stops Update from showing the panel again every frame while the
			// level check still holds.
			BMTutorialEquipment.upgrade = false;
			this.congratulationBuyText.text = BMLanguagePack.GetTranslatedString(text);
			this.congratulationScreen.SetActive(true);
		}

		public void HideCongratulation()
		{
			this.congratulationScreen.SetActive(false);
			SoundsManager.PlaySound(SoundsName.menu1);
		}

		public static void ActiveCard()
		{
			// Card taps before InitOvenUpgrade starts the step are ignored.
			if (BMTutorialEquipment.isTutorial)
			{
				BMTutorialEquipment.activeCard = true;
			}
		}

		public static void UpgradeButton()
		{
			BMTutorialEquipment.upgrade = true;
		}

		public static bool tutorialEquipment_FryingPanBuy;

		public static bool tutorialEquipment_BurgerPlateBuy;

		public static bool tutorialEquipment_BeefBuy;

		public static bool tutorialEquipment_RollBuy;

		public static bool tutorialEquipment_CheeseBuy;

		public Scrollbar scrollbar;

		public ScrollRect scrollRect;

		public Button upgradeButton;

		public GameObject ovenSelectCard;

		public GameObject ovenUpgrade;

		public GameObject congratulationScreen;

		public Transform matT;

		public Transform handT;

		public Transform tapT;

		public Text ovenSelectCardText;

		public Text ovenUpgradeText;

		public Text congratulationBuyText;

		public int selectOvenID;

		public static bool isTutorial;

		public static bool activeCard;

		public static bool upgrade;

		public static int cardID = -1;
	}
}
