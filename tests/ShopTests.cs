/*
 * In-process tests of the Kitchen and Decoration shops. Each test makes a Game on a new temp
 * folder, waits through the start and sends commands through Game.Command. Because the game runs
 * in this process, tests can read PlayerPrefs and BMUserCareer directly to check what was saved
 * next to what the screen shows. The static first-start flag has to be reset before Start, or a
 * second game in the same process would skip loading its career.
 */
using System.IO;
using System.Reflection;
using GalleNo.FoodTruck;
using host;
using UnityEngine;
using Xunit;

namespace tests
{
	// The shop, through the host's commands on an in-process game with its own save folder
	// (BMApplicationData loads the career on its first start only: set as a new process has it).
	public class ShopTests
	{
		/// <summary>
		/// Steps run in a fixed order: create the game on its own folder, set the flag, start, wait
		/// six seconds for the main menu, then run the commands. The game is returned so the test
		/// can keep sending commands to it.
		/// </summary>
		static Game NewGame(params string[] commands)
		{
			var game = new Game(Directory.CreateTempSubdirectory("foodtruck").FullName);
			// The flag is static and lives for the whole test process. Without setting it back to
			// true, only the first game made in the process would load its career.
			typeof(BMApplicationData).GetField("firstInit", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
			game.Start();
			game.Wait(6f);
			Run(game, commands);
			return game;
		}

		static string Run(Game game, params string[] commands)
		{
			string s = "";
			// The outputs of the commands are joined in order, so one string can be searched for
			// every screen they printed.
			foreach (string c in commands) s += game.Command(c);
			return s;
		}

		[Fact]
		public void EquipmentUpgradeIsBoughtAndSaved()
		{
			Game game = NewGame("tap KitchenButton", "tap EquipmentFryingPan");
			Assert.Contains("sprite Level0", game.Show("EquipmentFryingPan/Level"));
			Assert.Contains("UpgradePrice: 25", game.Show());
			// The frying pan upgrade is bought from 100 coins: 100 - 25 = 75. The next price is
			// then 50, and the level sprite moves to Level1.
			string s = Run(game, "tap UpgradeButton", "wait 3", "show", "show EquipmentFryingPan/Level", "show KitchenProgress");
			Assert.Contains("Money: 75", s);
			Assert.Contains("UpgradePrice: 50", s);
			Assert.Contains("sprite Level1", s);
			Assert.Contains("KitchenProgress fill 0.02", s);
			Assert.Equal(1, PlayerPrefs.GetInt("FT_Equipment7", -1));
			// Reading PlayerPrefs checks the saved state, not just what the screen shows.
			Assert.Equal(75f, PlayerPrefs.GetFloat("FT_Money", 0f));
		}

		[Fact]
		public void UpgradeTheWalletDoesNotCoverIsRefused()
		{
			// Two upgrades cost 25 + 50, which leaves 25 coins. The third upgrade costs 100, so it
			// cannot be paid.
			Game game = NewGame("tap KitchenButton", "tap EquipmentFryingPan", "tap UpgradeButton", "tap UpgradeButton", "wait 3");
			string s = Run(game, "tap UpgradeButton", "wait 1", "show", "show EquipmentFryingPan/Level");
			// The refusal shows on the button itself, and neither the money nor the level sprite
			// changes.
			Assert.Contains("UpgradeButton is not interactable", s);
			Assert.Contains("UpgradePrice: 100", s);
			Assert.Contains("Money: 25", s);
			Assert.Contains("sprite Level2", s);
		}

		[Fact]
		public void DecorationIsPreviewedBoughtAndChosenAgain()
		{
			// console 200: 1000 coins
			Game game = NewGame("tap ConsoleButton", "tap 2", "tap 0", "tap 0", "tap BackButton", "tap DecorationButton", "tap DecorationChairs", "tap Upgrade2");
			string s = Run(game, "show", "show Preview");
			Assert.Contains("UpgradePrice: 250", s);
			// Before buying, choosing the second chair previews it: Preview2 is on and Preview1 is
			// off.
			Assert.Contains("ChairsPreview1 (off), ChairsPreview2, ", s);
			s = Run(game, "tap UpgradeButton", "wait 3", "show", "show Upgrade2");
			// 100 + 1000 - 250 = 850. The bought card then shows InUse as its only child.
			Assert.Contains("Money: 850", s);
			Assert.Contains("children: InUse\n", s);
			// Buying the chairs must change the career's waiting time to 43.
			Assert.Equal(43f, BMUserCareer.GetWaitingTime());
			s = Run(game, "tap Upgrade0", "show DecorationCard", "tap BackButton");
			// Choosing back the first chair, which is already owned, hides the buy button. The
			// saved level goes to 0 while the bought value stays at 5.
			Assert.Contains("UpgradeButton (off)", s);
			Assert.Equal(5, PlayerPrefs.GetInt("FT_Decoration1Bought", 0));
			Assert.Equal(0, PlayerPrefs.GetInt("FT_Decoration1Level", -1));
		}

		[Fact]
		public void CandiesAreBoughtUpToTheirMaximum()
		{
			// 100 coins: a candy (30) and two upgrades (25 each) leave 20, too little for a second candy
			Game game = NewGame("tap KitchenButton", "tap BuyCandy", "tap EquipmentFryingPan", "tap UpgradeButton", "tap EquipmentMilkDispenser", "tap UpgradeButton");
			Assert.Contains("BuyCandy is not interactable", Run(game, "tap BuyCandy"));
			Assert.Equal(1, BMUserCareer.candyCurrNum);
			// console 200: 1000 coins; after an upgrade, candies are still bought up to the maximum
			string s = Run(game, "tap BackButton", "tap ConsoleButton", "tap 2", "tap 0", "tap 0", "tap BackButton", "tap KitchenButton",
				"tap EquipmentBowls", "tap UpgradeButton", "tap BuyCandy", "tap BuyCandy", "tap BuyCandy", "wait 3", "show", "show CandyBar");
			Assert.Contains("BuyCandy is not interactable", s);
			Assert.Contains("children: Candy1, Candy2, Candy3\n", s);
			Assert.Contains("Money: 935", s);
			Assert.Equal(3, BMUserCareer.candyCurrNum);
		}
	}
}
