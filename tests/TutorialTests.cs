/*
 * End-to-end tests of the tutorials, each running the host on a new career and splitting the
 * output into one part per "show". Hints pulls the names of the hint texts on each screen, so the
 * order of tutorial steps can be compared as a list. The first test then restarts on the same
 * folder to check that the tutorial is not shown again.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace tests
{
	// The tutorials, through the host on a fresh career.
	public class TutorialTests
	{
		/// <summary>
		/// This opens Level 1 from the main menu and shows its first screen. It is also run alone
		/// as a restart.
		/// </summary>
		const string Level1 = "wait 6; tap PlayButton; wait 1; tap \"Level 1\"; wait 6; show";

		static string Hints(string screen)
		{
			// It takes every line whose label ends in "HintText:" and joins the word before that
			// suffix, so "MilkHintText:" gives "Milk". A screen with no hint gives an empty
			// string.
			return string.Join(", ", Regex.Matches(screen, @"\n(\w+)HintText:").Select(m => m.Groups[1].Value));
		}

		[Fact]
		public void FirstLevelLeadsStepByStepFromWelcomeToCongratulationsOnce()
		{
			string data = HostRun.NewData();
			// Splitting on "> show" and skipping the first part leaves one element for each
			// screen, in order. This gives ten screens, so s[9] is the last one.
			string[] s = HostRun.Run(data, Level1 + "; tap TutorialContinue; wait 3; show; tap MilkDispenser; wait 4.5; show; " +
				"tap MilkDispenser; show; drag MilkDispenser \"Customer place 3\"; show; tap \"MoneyContainer 3\"; show; tap Plates; show; " +
				"drag SausageFridge \"FryingPan 1\"; wait 6.5; show; drag \"FryingPan 1\" \"Plate 1\"; show; drag \"Plate 1\" \"Customer place 3\"; show; " +
				"tap GratulationsOK; tap PauseButton; tap HomeButton; tap YesButton; wait 2; key escape; tap YesButton").Split("> show").Skip(1).ToArray();
			string[] steps = { "Welcome", "Milk", "MilkStop", "MilkServe", "Money", "Bowl", "Sausage", "SausagePlate", "SausageServe", "Gratulations" };
			Assert.Equal(steps, s.Select(Hints));
			Assert.DoesNotContain("Customer place", s[0]);
			Assert.Matches(@"Customer place 3: \S+ \d wants Milk", s[1]);
			Assert.Matches(@"Customer place 3: \S+ \d wants Sausage bowl", s[8]);
			// Every screen in the tutorial is checked, so no customer other than the one at place
			// 3 may ask for anything.
			Assert.All(s, x => Assert.DoesNotMatch(@"Customer place [124]: \S+ \d wants", x));   // the others are held back
			Assert.Contains("WelcomeHintText: Welcome to your food truck!", s[0]);
			Assert.Contains("TutorialContinueLabel: Continue", s[0]);
			Assert.Contains("MilkServeHintText: Give the milk to the customer.", s[3]);
			Assert.Contains("GratulationsOKLabel: OK", s[9]);

			// The save folder is the same, so the completed tutorial must already be recorded.
			string again = HostRun.Run(data, Level1);                                     // a new start: shown once
			Assert.Contains("scenes: Gameplay*", again);
			Assert.DoesNotContain("WelcomeHint", again);
		}

		[Fact]
		public void SkipEndsTheWelcomeAndTheToasterTeachesItsFirstUse()
		{
			string open = "tap ConsoleButton; tap 1; tap 0; tap 1; tap BackButton; wait 0.5";
			// The open sequence is entered twice before Level 3 is chosen. After Skip, the level
			// is restarted through the pause menu.
			string[] s = HostRun.Run(HostRun.NewData(), "wait 6; " + open + "; " + open + "; tap PlayButton; wait 1; tap \"Level 3\"; wait 6; show; " +
				"tap TutorialSkip; show; tap PauseButton; tap RestartButton; tap YesButton; wait 6; show; tap Toaster; wait 9; show; " +
				"tap Toaster; show").Split("> show").Skip(1).ToArray();
			// The screen right after Skip (index 1) is left out here and checked on its own below.
			// The final empty string means no hint remains once the toaster has been tapped again.
			Assert.Equal(new[] { "Welcome", "Toaster", "ToasterStop", "" }, s.Where((x, i) => i != 1).Select(Hints));
			Assert.DoesNotMatch("(Welcome|Milk)Hint", s[1]);                     // skipped: no step follows
			Assert.Contains("TutorialSkipLabel: Skip", s[0]);
			Assert.Contains("ToasterHintText: Tap the toaster to start it.", s[2]);
			Assert.Contains("Toaster: ready", s[3]);
			Assert.Contains("BonePlate 1: Bone", s[4]);
		}
	}
}
