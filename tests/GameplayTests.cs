/*
 * Plays the food truck game through Game.Command strings (tap, drag, rub, wait, show) and matches
 * the text screen that show returns against regular expressions. Every test first calls Play,
 * which creates a Game in a new temp folder, reloads the static career, types console codes and
 * opens a level. WaitFor, Until, Cook, Collect and ServeAll then advance game time in 0.5 s steps,
 * cook level 1 dishes and serve customers. The data and game fields are shared by all helpers, so
 * Play must run before any of them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GalleNo.FoodTruck;
using host;
using Xunit;

namespace tests
{
	// Playing a level and the kitchen devices, through host commands on a fresh career.
	public class GameplayTests
	{
		/// <summary>
		/// The save folder of the current Play. The won-level test reads PlayerPrefs.txt from it.
		/// </summary>
		string data;
		Game game;

		/// <summary>
		/// The script is split on "; " exactly, and each command's output is joined in order. For
		/// example, "tap A; wait 1" runs two commands, so no single command may itself contain ";
		/// ".
		/// </summary>
		string Do(string commands) { return string.Concat(commands.Split("; ").Select(c => game.Command(c))); }
		string Show() { return game.Command("show"); }

		/// <summary>A new player (own save folder) in level `level`; `codes` are console codes typed first (106 opens all,
		/// 101 the next one; 999, always typed, ends the tutorials), `menu` commands run on the main menu before Play.</summary>
		void Play(int level, string menu, params int[] codes)
		{
			// Each call gets its own folder and Game, so a test that calls Play twice starts the
			// second level from a clean save.
			data = Directory.CreateTempSubdirectory("foodtruck").FullName;
			game = new Game(data);
			game.Start();
			BMUserCareer.Reset();              // the career is loaded once a process (BMApplicationData): start it again here
			BMUserCareer.Load();
			BMConsoleScreen.alwaysBigGuyInScene = false;
			Do("wait 6");
			// 999 is prepended, so it is always typed first. Each code is typed one digit at a
			// time, so Play(3, 101, 101) taps 9, 9, 9, then 1, 0, 1 twice, each code between
			// ConsoleButton and BackButton.
			foreach (int code in codes.Prepend(999)) Do("tap ConsoleButton; " + string.Join("; ", code.ToString().Select(c => "tap " + c)) + "; tap BackButton; wait 0.5");
			if (menu != "") Do(menu);
			Do("tap PlayButton; wait 1");
			// With code 106 this taps PrevArrow 3 - (level - 1) / 15 times, using integer
			// division: levels 1 to 15 get three taps, 16 to 30 two, 31 to 45 one and 46 to 60
			// none. Without 106 it taps none.
			for (int i = codes.Contains(106) ? 3 - (level - 1) / 15 : 0; i > 0; i--) Do("tap PrevArrow; wait 1");
			Do("tap \"Level " + level + "\"; wait 3");
			Assert.Contains("scenes: Gameplay*", Show());
		}
		void Play(int level, params int[] codes) { Play(level, "", codes); }

		/// <summary>Waits (at most a minute) for a customer who wants `dish`; returns its place.</summary>
		string WaitFor(string dish)
		{
			// Group 1 captures "Customer place N". The dish may be first in the order or come
			// after ", ", and the trailing "," or " (" requires the name to end there.
			string pattern = @"(Customer place \d): [^\n]* wants (?:[^\n]*, )?" + Regex.Escape(dish) + "(?:,| \\()";
			// Until only returns the matching screen, so the pattern is run again to pull out the
			// place.
			return Regex.Match(Until(pattern), pattern).Groups[1].Value;
		}

		/// <summary>Runs until the screen matches `pattern` (at most `seconds`); returns that screen.</summary>
		string Until(string pattern, float seconds = 60f)
		{
			// Show comes before Wait, so a screen that already matches returns without advancing
			// time. With the default of 60 s this polls at most 120 times and then throws with the
			// final screen.
			for (float t = 0f; t < seconds; t += 0.5f)
			{
				string s = Show();
				if (Regex.IsMatch(s, pattern)) return s;
				game.Wait(0.5f);
			}
			throw new Exception("not seen: " + pattern + "\n" + Show());
		}

		static string Q(string name) { return "\"" + name + "\""; }
		/// <summary>
		/// Picks the first of Plate 1 to 7 that has no "Plate N: " line and calls Show once per
		/// candidate. If all seven are listed, First throws.
		/// </summary>
		string FreePlate() { return Enumerable.Range(1, 7).Select(i => "Plate " + i).First(p => !Show().Contains(p + ": ")); }

		/// <summary>Makes a dish of level 1's kitchen; returns the object holding it.</summary>
		string Cook(string dish)
		{
			// Milk is served from the dispenser itself: one tap starts it, and after 4.2 s a
			// second tap stops it.
			if (dish == "Milk") { Do("tap MilkDispenser; wait 4.2; tap MilkDispenser"); return "MilkDispenser"; }
			string plate = FreePlate();
			// Any other dish takes the sausage path: a bowl from Plates, a sausage into FryingPan
			// 1, 6.2 s of frying, then the pan onto the free plate.
			Do("tap Plates; drag SausageFridge \"FryingPan 1\"; wait 6.2; drag \"FryingPan 1\" " + Q(plate));
			return plate;
		}

		void Collect()
		{
			// Taps every money container that shows an amount, so the level money rises.
			foreach (Match m in Regex.Matches(Show(), @"(MoneyContainer \d): \d+ \$")) Do("tap " + Q(m.Groups[1].Value));
		}

		/// <summary>Serves level 1's customers as they come until the score screen shows.</summary>
		string ServeAll()
		{
			// Each of the at most 200 rounds either serves one customer or waits 0.5 s, and it
			// collects money in both cases. The regex only accepts Milk or Sausage bowl as the
			// first dish of an order.
			for (int i = 0; i < 200; i++)
			{
				string s = Show();
				if (s.Contains("scenes: Gameplay*, Score")) return s;
				Match m = Regex.Match(s, @"(Customer place \d): \S+ \d wants (Milk|Sausage bowl)");
				if (m.Success) Do("drag " + Q(Cook(m.Groups[2].Value)) + " " + Q(m.Groups[1].Value));
				else game.Wait(0.5f);
				Collect();
			}
			throw new Exception("no score:\n" + Show());
		}

		[Fact]
		public void ServedOrderIsPaidAndAnOtherDishIsRefused()
		{
			Play(1);
			string place = WaitFor("Milk");
			string other = WaitFor("Sausage bowl");
			// The milk is offered first to the customer who wants a sausage bowl and then to Plate
			// 1. The next line checks that it is still in the dispenser.
			Do("tap MilkDispenser; wait 4.2; tap MilkDispenser; drag MilkDispenser " + Q(other) + "; drag MilkDispenser \"Plate 1\"");
			Assert.Contains("MilkDispenser: Milk (stopped)", Show());
			Assert.Matches(@"FPS: FPS - \| Curr:\d+ \| Min:\d+", Show());       // the HUD's FPS counter runs
			Do("drag MilkDispenser " + Q(place));
			string s = Show();
			Assert.Matches(place + @": \S+ \d leaving", s);
			string money = Regex.Match(s, @"MoneyContainer \d: (\d+) \$").Groups[1].Value;
			// The last character of the place is its digit, so "Customer place 3" is paid from
			// "MoneyContainer 3".
			Do("tap " + Q("MoneyContainer " + place.Last()) + "; wait 1");
			// The trailing newline keeps an amount such as 12 from matching a line that reads 120.
			Assert.Contains("LevelMoney: " + money + "\n", Show());
		}

		[Fact]
		public void WonLevelPaysTheWalletOpensTheNextLevelAndSaves()
		{
			Play(1);
			string s = ServeAll();
			game.Wait(6f);
			s = Show();
			Assert.Contains("ScoreTitle: Level 1 completed", s);
			Assert.Contains("ScoreStar 1: *", s);
			int money = int.Parse(Regex.Match(s, @"ScoreMoney: (\d+)").Groups[1].Value), tip = int.Parse(Regex.Match(s, @"ScoreTip: (\d+)").Groups[1].Value);
			// The wallet must equal 100 plus the level's money plus the tip.
			Assert.Contains("Money: " + (100 + money + tip) + "\n", s);
			string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt"));
			Assert.Matches(@"FT_Level0\t1,[123]," + money, prefs);      // level 1: open, stars, money
			Assert.Matches(@"FT_Level1\t1,", prefs);                   // level 2 open
			Assert.Matches(@"FT_Money\t" + (100 + money + tip), prefs);
			Do("tap NextButton");
			Until("GoalTitle: Level 2", 5f);
		}

		[Fact]
		public void CustomerWhoWaitsTooLongLeavesAngryAndIsLost()
		{
			Play(1);
			string place = WaitFor("Milk");
			// The customer leaves without a money container appearing, which means nothing was
			// paid.
			Assert.DoesNotContain("MoneyContainer", Until(place + @": \S+ \d leaving"));
			Do("tap PauseButton; tap HomeButton; tap YesButton; wait 2; tap StatisticsButton");
			Assert.Contains("Stat 4: 1\n", Show());
		}

		[Fact]
		public void BigCustomerTakesTwoPlacesWithTwoOrders()
		{
			Play(1, 150);
			string s = "";
			// Waits up to 120 × 0.5 s = 60 s for the big customer to appear.
			for (int i = 0; i < 120 && !s.Contains("Big bear wants"); i++) { game.Wait(0.5f); s = Show(); }
			// The ", " after the first dish makes sure the big customer lists at least two dishes.
			Match m = Regex.Match(s, @"Customer place (\d): Big bear wants \w[^,\n]*, ");     // two customers' orders
			Assert.True(m.Success);
			Assert.DoesNotContain("Customer place " + (int.Parse(m.Groups[1].Value) + 1) + ": ", s);   // the next place is its too
			Assert.Contains("Customers: 5\n", s);
		}

		[Fact]
		public void PauseResumesRestartsAndGoesHome()
		{
			Play(1);
			Do("tap PauseButton");
			Assert.Contains("scenes: Gameplay*, Pause\n", Show());
			Do("tap ResumeButton; wait 0.5; tap PauseButton; tap RestartButton");
			Assert.Contains("Question: ", Show());
			Do("tap YesButton");
			Until("GoalTitle: Level 1", 5f);
			Do("wait 3; tap PauseButton; tap HomeButton; tap YesButton; wait 1");
			Assert.Contains("scenes: MainMenu*", Show());
		}

		[Fact]
		public void ScoreButtonsRestartGoHomeAndOpenTheShop()
		{
			// Code 101 opens level 2, and ServeAll serves it with the level 1 dishes. The second
			// Play then starts over in a new folder.
			Play(2, 101);
			ServeAll();
			Do("wait 8; tap ShopButton; wait 1");
			Assert.Contains("scenes: FoodUpgrade*", Show());
			Play(1);
			// Nothing is served for 115 s, so the level ends failed.
			game.Wait(115f);
			Assert.Contains("ScoreTitle: Level failed", Show());
			Do("wait 4; tap RestartButton");
			Until("GoalTitle: Level 1", 5f);
			game.Wait(115f);
			Do("wait 4; tap HomeButton; wait 1");
			Assert.Contains("scenes: MainMenu*", Show());
		}

		[Fact]
		public void LastLevelEndsWithCongratulations()
		{
			Play(60, 106);
			game.Wait(200f);
			Assert.Contains("scenes: Congratulations*", Show());
		}

		// ---------- kitchen devices: what a device makes is served, what it spoils only the trash takes ----------

		[Fact]
		public void MilkOverflowsAndOnlyTheTrashTakesIt()
		{
			Play(1);
			string place = WaitFor("Milk");
			// After 11 s the milk has run past the point the Milk helper stops at, and the
			// customer refuses it.
			Do("tap MilkDispenser; wait 11");
			Do("drag MilkDispenser " + Q(place));
			Assert.Contains("MilkDispenser: Spilled milk\n", Show());
			Do("drag MilkDispenser Trash");
			Assert.Contains("MilkDispenser: empty\n", Show());
		}

		[Fact]
		public void FryingPanBurnsAndTheTrashTakesItForItsPrice()
		{
			Play(1);
			Do("tap MilkDispenser; wait 4.2; tap MilkDispenser; drag MilkDispenser " + Q(WaitFor("Milk")));
			Collect();
			// After 15 s in the pan the sausage is burnt, and the plate refuses it, so it stays a
			// bowl.
			Do("drag SausageFridge \"FryingPan 1\"; wait 15; tap Plates; drag \"FryingPan 1\" \"Plate 1\"");
			string s = Show();
			Assert.Contains("FryingPan 1: Burnt sausage\n", s);
			Assert.Contains("Plate 1: Bowl\n", s);
			int money = int.Parse(Regex.Match(s, @"LevelMoney: (\d+)").Groups[1].Value);
			Do("drag \"FryingPan 1\" Trash; wait 0.5");
			s = Show();
			Assert.DoesNotContain("FryingPan 1: ", s);
			// The trash charges 4 $ but never more than the level money holds. With 3 $ the change
			// is -3 $ and 0 is left; with 10 $ it is -4 $ and 6 is left.
			Assert.Contains("MoneyChange: -" + Math.Min(money, 4) + " $", s);
			Assert.Contains("LevelMoney: " + Math.Max(0, money - 4) + "\n", s);
		}

		[Fact]
		public void ToasterFillsTheBonePlatesAndBurnsIfLeft()
		{
			Play(3, 101, 101);
			Do("tap Toaster; wait 8.2");
			Assert.Contains("Toaster: ready", Show());
			Do("tap Toaster");
			// A single tap fills both bone plates.
			Assert.Contains("BonePlate 1: Bone\nBonePlate 2: Bone\n", Show());
			string place = WaitFor("Bone");
			Do("drag \"BonePlate 1\" " + Q(place));
			Assert.Matches(place + ": \\S+ \\d leaving", Show());
			Do("tap Toaster; wait 17");
			Do("drag Toaster \"Plate 1\"");
			Assert.Contains("Toaster: burnt", Show());
			Do("drag Toaster Trash");
			Assert.DoesNotContain("Toaster: ", Show());
		}

		[Fact]
		public void WarmerKeepsAFriedSausageFromBurning()
		{
			Play(14, 106);
			Do("drag SausageFridge \"FryingPan 1\"; wait 6.2; drag \"FryingPan 1\" \"Warmer 1\"; wait 20");
			Assert.Contains("Warmer 1: Fried sausage\n", Show());
			Do("tap Plates; drag \"Warmer 1\" \"Plate 1\"");
			Assert.Contains("Plate 1: Sausage bowl\n", Show());
			string place = WaitFor("Sausage bowl");
			Do("drag \"Plate 1\" " + Q(place));
			Assert.DoesNotMatch(place + ": [^\\n]*Sausage bowl", Show());
		}

		[Fact]
		public void IceCreamIsMixedByRubbingAndMeltsIfLeft()
		{
			Play(21, 106);
			Do("rub IceCream 1.5");
			Assert.Contains("IceCream: ready", Show());
			string place = WaitFor("Ice cream");
			// After the serve the machine is rubbed again and left for 22 s. Dragging that ice
			// cream to a plate then shows it melted.
			Do("drag IceCream " + Q(place) + "; rub IceCream 1.5; wait 22");
			Assert.DoesNotMatch(place + ": [^\\n]*Ice cream", Show());
			Do("drag IceCream \"Plate 1\"");
			Assert.Contains("IceCream: melted", Show());
			Do("drag IceCream Trash");
			Assert.DoesNotContain("IceCream: ", Show());
		}

		[Fact]
		public void SaladRunsOutAndRubbingChopsMore()
		{
			Play(11, 106);
			Do("tap Plates; drag Salad \"Plate 1\"; drag Salad Trash; drag Salad Trash; drag Salad Trash; drag Salad Trash; tap Plates");
			Do("drag Salad \"Plate 2\"");
			Assert.Contains("Plate 2: Bowl\n", Show());
			Assert.Contains("Salad: 0 of 4\n", Show());
			// Because the next drag leaves 3 of 4, the rub must have refilled all four portions.
			Do("tap Salad; rub Salad 5; drag Salad \"Plate 2\"");
			Assert.Contains("Salad: 3 of 4\n", Show());
			Do("drag \"Plate 1\" " + Q(WaitFor("Green kibble bowl")));
			Assert.DoesNotContain("Plate 1: ", Show());
		}

		[Fact]
		public void KibbleRunsOutAndATapRefillsIt()
		{
			Play(5, 106);
			// Plate 1 and three trash drags use up all four portions.
			Do("tap Plates; drag YellowKibble \"Plate 1\"; drag YellowKibble Trash; drag YellowKibble Trash; drag YellowKibble Trash");
			Assert.Contains("YellowKibble: 0 of 4\n", Show());
			Do("tap YellowKibble; wait 9");
			Assert.Contains("YellowKibble: 4 of 4\n", Show());
			Do("drag \"Plate 1\" " + Q(WaitFor("Yellow kibble bowl")));
			Assert.DoesNotContain("Plate 1: ", Show());
		}

		[Fact]
		public void FishInDoughMakesARollThatTheFishPanFries()
		{
			Play(25, 106);
			Do("drag FishFridge Dough");
			Assert.Contains("Dough: 1 roll\n", Show());
			Do("drag Dough \"FishPan 1\"; wait 7.2");
			Assert.Contains("FishPan 1: Fish cake\n", Show());
			string place = WaitFor("Fish cake");
			Do("drag \"FishPan 1\" " + Q(place));
			Assert.DoesNotMatch(place + ": [^\\n]*Fish cake", Show());
		}

		[Fact]
		public void MeatAndCarrotFridgesFillBowls()
		{
			Play(37, 106);
			// Two bowls are set out. The first meat goes to Plate 2, and Plate 1 already holds
			// carrot.
			Do("tap Plates; tap Plates; drag MeatFridge \"FryingPan 1\"; drag CarrotFridge \"Plate 1\"; wait 6.2; drag \"FryingPan 1\" \"Plate 2\"");
			Do("drag \"FryingPan 1\" \"Plate 1\"; drag MeatFridge \"FryingPan 1\"; wait 6.2; drag \"FryingPan 1\" \"Plate 1\"");
			string s = Show();
			Assert.Contains("Plate 1: Meat with carrot\nPlate 2: Meat bowl\n", s);
			Do("drag \"Plate 1\" " + Q(WaitFor("Meat with carrot")));
			Assert.DoesNotContain("Plate 1: ", Show());
		}

		[Fact]
		public void CandyGivesAWaitingCustomerMoreTime()
		{
			Play(1, "tap KitchenButton; wait 3; tap TutorialInfo; tap BuyCandy; tap BuyCandy; tap BackButton; wait 1");
			Assert.Contains("Candies: 2 of 3\n", Show());
			string place = WaitFor("Milk");
			game.Wait(10f);
			// Patience is read after 10 s of waiting. The candy must raise it by more than 15
			// points.
			int before = int.Parse(Regex.Match(Show(), place + @": .*patience (\d+)%").Groups[1].Value);
			Do("drag Candies " + Q(place));
			Assert.True(int.Parse(Regex.Match(Show(), place + @": .*patience (\d+)%").Groups[1].Value) > before + 15);
			Assert.Contains("Candies: 1 of 3\n", Show());
		}

		[Fact]
		public void ClothWipesTheDirtThatGrowsWhilePlaying()
		{
			Play(1);
			game.Wait(40f);
			int dirt = int.Parse(Regex.Match(Show(), @"Cloth: dirt (\d+)%").Groups[1].Value);
			Assert.True(dirt >= 10);
			Do("rub Cloth 4");
			// "Cloth: dirt 0%" is appended so that a value is still found if the cloth line is
			// gone after wiping. Regex.Match takes the first match, so a remaining cloth line is
			// read in preference.
			Assert.True(int.Parse(Regex.Match(Show() + "Cloth: dirt 0%", @"Cloth: dirt (\d+)%").Groups[1].Value) <= dirt - 10);
		}
	}
}
