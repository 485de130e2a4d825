/*
 * End-to-end tests of the menu screens, each driving a separate host process and checking the
 * printed screen text. Every test starts from an empty save folder and first waits through the
 * start, so that its commands reach the main menu. Most tests chain many taps into one command
 * string, then search the whole output for the lines each screen prints. A line such as "scenes:
 * X*" names the scenes that are open, and the star marks the current one. The console codes typed
 * as digit taps set up money or levels before a screen is opened.
 */
using System.IO;
using Xunit;

namespace tests
{
	// The menu screens, each job through the host as a player.
	public class MenuTests
	{
		/// <summary>
		/// Six seconds lets the start reach the main menu before any command arrives. The wait is
		/// prefixed to every command string in this class.
		/// </summary>
		const string Menu = "wait 6; ";
		/// <summary>
		/// Each call gets a new, empty save folder, so no test sees another's career.
		/// </summary>
		static string Run(string commands) { return HostRun.Run(HostRun.NewData(), Menu + commands); }

		[Fact]
		public void MainMenuButtonsReachTheirScreensAndBackReturns()
		{
			// Achievements is left with the Escape key rather than BackButton, which checks that
			// Escape also leads back to the main menu. The short wait before DecorationButton
			// gives the menu time to be ready again after the Kitchen screen closes.
			string s = Run("tap PlayButton; wait 0.3; show; tap BackButton; tap AchievementsButton; show; key escape; show; "
				+ "tap StatisticsButton; show; tap BackButton; tap ConsoleButton; show; tap BackButton; tap SettingsButton; show; "
				+ "tap BackButton; tap KitchenButton; show; tap BackButton; wait 0.2; tap DecorationButton; show");
			// The star after each name asserts that the screen became the current scene, not just
			// that it was loaded behind another one.
			foreach (string scene in new[] { "LevelSelect", "Achievements", "Statistics", "Console", "Settings", "FoodUpgrade", "Decoration" })
				Assert.Contains("scenes: " + scene + "*", s);
		}

		[Fact]
		public void ExitQuestionYesSavesAndQuits()
		{
			string data = HostRun.NewData();
			// a No first: the main menu is current again, so Escape asks again
			string s = HostRun.Run(data, Menu + "key escape; tap NoButton; key escape; show; tap YesButton; show");
			Assert.Contains("scenes: MainMenu*, MenuBar, YesNo", s);
			Assert.Contains("Question: Do you really want to quit", s);
			// With the echoes of show and quit removed, the output must end right at "tap
			// YesButton". Had the host kept running, the later show would have printed a screen
			// after it.
			Assert.EndsWith("> tap YesButton\n", s.Replace("> show\n", "").Replace("> quit\n", ""));
			// Quitting through Yes must have written the save file, and the test checks that the
			// money key is in it.
			Assert.Contains("FT_Money", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
		}

		[Fact]
		public void LevelSelectShowsOpenAndLockedLevelsAndTurnsCards()
		{
			// Code 101 is entered before Level Select opens. The next arrow must turn to the card
			// holding Levels 16 and 17, and the previous arrow must turn back to Levels 1 and 2.
			string s = Run("tap ConsoleButton; tap 1; tap 0; tap 1; tap BackButton; tap PlayButton; wait 0.3; "
				+ "show \"Level 2/Stars\"; show \"Level 3\"; tap NextArrow; wait 1; show LevelCard; tap PrevArrow; wait 1; show LevelCard");
			Assert.Contains("Image sprite 1 stars", s);
			// The regex stays within one object's line (no ">" in between), so the locked mark and
			// the disabled button both belong to Level 3.
			Assert.Matches(@"Level 3 \(active[^>]*level locked[^>]*Button not interactable", s);
			Assert.Contains("children: Environment, Dots, Level 16, Level 17", s);
			Assert.Contains("children: Environment, Dots, Level 1, Level 2", s);
		}

		[Fact]
		public void ConsoleCodesDoWhatTheConsoleSays()
		{
			// The first show comes after only two digits, so it catches the entry while it is
			// still being typed ("Code: 20"). Each later code is finished with three digits, and
			// the final one (205) is typed after Escape and a return to the Console.
			string s = Run("tap ConsoleButton; tap 2; tap 0; show; tap 1; wait 4; show Money; tap 3; tap 0; tap 1; show; "
				+ "tap CloseDiacritics; tap 4; tap 0; tap 1; show; key escape; wait 0.5; tap ConsoleButton; tap 2; tap 0; tap 5; show");
			Assert.Contains("Code: 20\n", s);
			// Only the Money text is asserted here, as 10100.
			Assert.Contains("Text \"10100\"", s);
			Assert.Contains("DiacriticsText: ", s);
			Assert.Contains("scenes: FoodUpgrade*", s);
			Assert.Contains("scenes: Congratulations*", s);
			Assert.Contains("Title: Congratulations", s);
		}

		[Fact]
		public void CompletedAchievementIsClaimedOnce()
		{
			// 200 adds 1000 coins: "Earn 1000 coins" (Achi_4_1, 6th in the list, reward 100) is completed
			string s = Run("tap ConsoleButton; tap 2; tap 0; tap 0; tap BackButton; tap AchievementsButton; show; tap \"Claim 6\"; wait 3; show; tap \"Claim 6\"");
			Assert.Contains("ClaimText: Claim", s);
			Assert.Contains("ClaimText: 1000/5000", s);
			Assert.Contains("Money: 1200", s);
			Assert.Contains("Completed: Completed", s);
			// The second claim tap fails because the claim button is gone, which proves the reward
			// is paid only once.
			Assert.Contains("no active object named Claim 6", s);
		}

		[Fact]
		public void StatisticsShowCountedValues()
		{
			string s = Run("tap ConsoleButton; tap 1; tap 0; tap 5; tap BackButton; tap StatisticsButton; show");
			// Code 105 is asserted to count five levels with one star. Play time reads 0:00 on a
			// fresh career.
			Assert.Contains("StatName 7: Levels with 1 star\nStat 7: 5\n", s);
			Assert.Contains("StatName 0: Play time\nStat 0: 0:00\n", s);
		}

		[Fact]
		public void CreditsShowTitleVersionAndText()
		{
			// back from Credits and from a dialog, Settings is current and answers again
			string s = Run("tap SettingsButton; tap CreditsButton; show; tap BackButton; show; tap QuitButton; tap NoButton; tap MusicButton; show");
			// The credits lines are joined with " | ". The regex expects the title, an empty line,
			// a version made of digits and dots, and then some non-blank text.
			Assert.Matches(@"CreditsText: Food Truck \|  \| Version [\d.]+ \| \S", s);
			Assert.Contains("SettingsTitle: Settings", s);
			Assert.Contains("MusicOff: Off", s);
		}

		[Fact]
		public void LevelInfoAndInfoScreensShowTheirTextsAndButtonsGo()
		{
			// "load" opens a scene directly without going through the menu buttons. HomeButton
			// must bring back the main menu.
			string s = Run("load LevelInfo; show; tap HomeButton; wait 0.3; show; load Info; show; tap CloseButton; show");
			Assert.Contains("Title: Level 1\n", s);
			Assert.Matches(@"Time: \d:\d\d", s);
			Assert.Contains("scenes: MainMenu*", s);
			Assert.Contains("Name: Frying pan", s);
			Assert.Contains("ShopLabel: Shop", s);
			// After CloseButton, Info is expected to be the only scene listed, since the sounds
			// line comes right after it.
			Assert.Contains("scenes: Info*\nsounds:", s);
			// console 200: 1000 coins, for the Wall that the decoration popup's tutorial has bought
			s = Run("tap ConsoleButton; tap 2; tap 0; tap 0; tap BackButton; load InfoDecoration; show; tap ShopButton; wait 1; tap Upgrade1; tap UpgradeButton; wait 1; show");
			Assert.Contains("Name: Decorations", s);
			Assert.Contains("scenes: Decoration*", s);
			Assert.Contains("DecorationCongratulationText: Great!", s);
		}

		[Fact]
		public void EncyclopediaListsCombinedDishesWithIngredientsAndMarksLockedOnes()
		{
			// Only the dishes in view are printed, so a dish further down the list, such as "Red
			// kibble bowl", is missing until the list is scrolled.
			string s = Run("load Encyklopedia; show");
			Assert.Contains("EncyklopediaDescription(Clone): Sausage bowl = Bowl + Fried sausage\n", s);
			Assert.Contains("EncyklopediaDescription(Clone): Bone bowl (locked) = Bowl + Bone (locked)\n", s);
			Assert.DoesNotContain("Red kibble bowl", s);
			// the list moved up: the later dishes come into view, the first ones are hidden
			s = Run("load Encyklopedia; drag Viewport EncyklopediaTitle; show");
			Assert.Contains("Red kibble bowl (locked)", s);
			Assert.DoesNotContain("Sausage bowl", s);
		}
	}
}
