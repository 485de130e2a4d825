using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GalleNo.FoodTruck;
using host;
using Xunit;

namespace tests
{
	// Issues 6 and 7: playing a level and the kitchen devices, through host commands on a fresh career.
	public class GameplayTests
	{
		string data;
		Game g;

		string Do(string commands) { return string.Concat(commands.Split("; ").Select(c => g.Command(c))); }
		string Show() { return g.Command("show"); }

		/// <summary>A new player (own save folder) in level `level`; `codes` are console codes typed first (106 opens all).</summary>
		void Play(int level, params int[] codes)
		{
			data = Directory.CreateTempSubdirectory("foodtruck").FullName;
			g = new Game(data);
			g.Start();
			BMUserCareer.Reset();              // the career is loaded once a process (BMApplicationData): start it again here
			BMUserCareer.Load();
			BMConsoleScreen.alwaysBigGuyInScene = false;
			Do("wait 6");
			foreach (int code in codes) Do("tap ConsoleButton; " + string.Join("; ", code.ToString().Select(c => "tap " + c)) + "; tap BackButton; wait 0.5");
			Do("tap PlayButton; wait 1");
			for (int i = codes.Contains(106) ? 3 - (level - 1) / 15 : 0; i > 0; i--) Do("tap PrevArrow; wait 1");
			Do("tap \"Level " + level + "\"; wait 3");
			Assert.Contains("scenes: Gameplay*", Show());
		}

		/// <summary>Waits (at most `seconds`) for a customer who wants `dish`; returns its place.</summary>
		string WaitFor(string dish, float seconds = 60f)
		{
			for (float t = 0f; t < seconds; t += 0.5f)
			{
				Match m = Regex.Match(Show(), @"(Customer place \d): [^\n]* wants [^\n]*\b" + Regex.Escape(dish) + @"\b");
				if (m.Success) return m.Groups[1].Value;
				g.Wait(0.5f);
			}
			throw new Exception("nobody wants " + dish + "\n" + Show());
		}

		static string Q(string name) { return "\"" + name + "\""; }
		string FreePlate() { return Enumerable.Range(1, 7).Select(i => "Plate " + i).First(p => !Show().Contains(p + ": ")); }

		/// <summary>Makes a dish of level 1's kitchen; returns the object holding it.</summary>
		string Cook(string dish)
		{
			if (dish == "Milk") { Do("tap MilkDispenser; wait 4.2; tap MilkDispenser"); return "MilkDispenser"; }
			string plate = FreePlate();
			Do("tap Plates; drag SausageFridge \"FryingPan 1\"; wait 6.2; drag \"FryingPan 1\" " + Q(plate));
			return plate;
		}

		void Collect()
		{
			foreach (Match m in Regex.Matches(Show(), @"(MoneyContainer \d): \d+ \$")) Do("tap " + Q(m.Groups[1].Value));
		}

		/// <summary>Serves level 1's customers as they come until the score screen shows.</summary>
		string ServeAll()
		{
			for (int i = 0; i < 200; i++)
			{
				string s = Show();
				if (s.Contains("scenes: Gameplay*, Score")) return s;
				Match m = Regex.Match(s, @"(Customer place \d): \S+ \d wants (Milk|Sausage bowl)");
				if (m.Success) Do("drag " + Cook(m.Groups[2].Value) + " " + Q(m.Groups[1].Value));
				else g.Wait(0.5f);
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
			Do("tap MilkDispenser; wait 4.2; tap MilkDispenser; drag MilkDispenser " + Q(other) + "; drag MilkDispenser \"Plate 1\"");
			Assert.Contains("MilkDispenser: Milk (stopped)", Show());
			Do("drag MilkDispenser " + Q(place));
			string s = Show();
			Assert.Matches(place + @": \S+ \d leaving", s);
			string money = Regex.Match(s, @"MoneyContainer \d: (\d+) \$").Groups[1].Value;
			Do("tap " + Q("MoneyContainer " + place.Last()) + "; wait 1");
			Assert.Contains("LevelMoney: " + money + "\n", Show());
		}

		[Fact]
		public void WonLevelPaysTheWalletOpensTheNextLevelAndSaves()
		{
			Play(1);
			string s = ServeAll();
			g.Wait(6f);
			s = Show();
			Assert.Contains("ScoreTitle: Level 1 completed", s);
			Assert.Contains("ScoreStar 1: *", s);
			int money = int.Parse(Regex.Match(s, @"ScoreMoney: (\d+)").Groups[1].Value) + int.Parse(Regex.Match(s, @"ScoreTip: (\d+)").Groups[1].Value);
			Assert.Contains("Money: " + (100 + money) + "\n", s);
			string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt"));
			Assert.Matches(@"FT_Level1\D+1,[123],", prefs);
			Assert.Contains("FT_Money", prefs);
			Do("tap NextButton; wait 4");
			Assert.Contains("GoalTitle: Level 2", Show());
		}

		[Fact]
		public void CustomerWhoWaitsTooLongLeavesAngryAndIsLost()
		{
			Play(1);
			string place = WaitFor("Milk");
			g.Wait(45f);
			Assert.Matches(place + @": \S+ \d leaving", Show());
			Assert.DoesNotContain("MoneyContainer", Show());
			Do("tap PauseButton; tap HomeButton; tap YesButton; wait 2; tap StatisticsButton");
			Assert.Contains("Stat 4: 1\n", Show());
		}

		[Fact]
		public void BigCustomerTakesTwoPlacesWithTwoOrders()
		{
			Play(1, 150);
			string s = "";
			for (int i = 0; i < 120 && !s.Contains("Big bear wants"); i++) { g.Wait(0.5f); s = Show(); }
			Assert.Matches(@"Customer place (\d): Big bear wants \w[^,\n]*, ", s);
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
			Do("tap YesButton; wait 3");
			Assert.Contains("GoalTitle: Level 1", Show());
			Do("wait 3; tap PauseButton; tap HomeButton; tap YesButton; wait 1");
			Assert.Contains("scenes: MainMenu*", Show());
		}

		[Fact]
		public void ScoreButtonsRestartGoHomeAndOpenTheShop()
		{
			Play(2, 101);
			ServeAll();
			Do("wait 8; tap ShopButton; wait 1");
			Assert.Contains("scenes: FoodUpgrade*", Show());
			Play(1);
			g.Wait(115f);
			Assert.Contains("ScoreTitle: Level failed", Show());
			Do("wait 4; tap RestartButton; wait 4");
			Assert.Contains("GoalTitle: Level 1", Show());
			g.Wait(115f);
			Do("wait 4; tap HomeButton; wait 1");
			Assert.Contains("scenes: MainMenu*", Show());
		}

		[Fact]
		public void LastLevelEndsWithCongratulations()
		{
			Play(60, 106);
			g.Wait(200f);
			Assert.Contains("scenes: Congratulations*", Show());
		}
	}
}
