/*
 * Fills the tutorial's UI Text components with translated strings once, when Unity calls Start.
 * Each single field gets its own tutorial string ID, while all Text objects in continueTexts share
 * one translated label and all in skipTexts share another. Five of the strings are first passed
 * through EnsureEnterAtEndOfString so they end with a newline.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class BMTutorialInfo : MonoBehaviour
	{
		/// <summary>
		/// Checks only whether the last character is '\n'. For "Hi\nthere", the last '\n' is at
		/// index 2 and the length is 8, so the result is "Hi\nthere\n". For an empty string, both
		/// sides are -1, so it comes back unchanged.
		/// </summary>
		private string EnsureEnterAtEndOfString(string value)
		{
			int lastEnter = value.LastIndexOf('\n');
			if (lastEnter == value.Length - 1)
			{
				return value;
			}
			return value + '\n';
		}

		private void Start()
		{
			// Only the welcome, completed, burn, customer-time and upgrade-nag texts get a
			// guaranteed trailing newline; the rest are assigned as translated.
			this.welcomeText.text = this.EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_1"));
			this.takeCake.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_2");
			this.createPizza.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_3");
			this.bakePizza.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_4");
			this.waitOven.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_11");
			this.givePizza.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_5");
			this.takeMoney.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_6");
			this.giveJuice.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_7");
			this.tutorialCompleted.text = this.EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_8"));
			this.burnPizza.text = this.EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_9"));
			this.customerTime.text = this.EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_10"));
			this.upgradeNagScreen.text = this.EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_12"));
			this.juicePour.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_13");
			this.juiceWait.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_14");
			this.giveCandy.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_16");
			// Each shared label is translated once and then copied to every element, so both
			// arrays must be assigned and must not contain null entries.
			string continueText = BMLanguagePack.GetTranslatedString("TID_CONTINUE");
			for (int i = 0; i < this.continueTexts.Length; i++)
			{
				this.continueTexts[i].text = continueText;
			}
			string skipText = BMLanguagePack.GetTranslatedString("TID_SKIP");
			for (int j = 0; j < this.skipTexts.Length; j++)
			{
				this.skipTexts[j].text = skipText;
			}
		}

		public Text welcomeText;

		public Text takeCake;

		public Text createPizza;

		public Text bakePizza;

		public Text waitOven;

		public Text burnPizza;

		public Text givePizza;

		public Text giveJuice;

		public Text takeMoney;

		public Text customerTime;

		public Text tutorialCompleted;

		public Text upgradeNagScreen;

		public Text juiceWait;

		public Text juicePour;

		public Text giveCandy;

		public Text[] continueTexts;

		public Text[] skipTexts;
	}
}
