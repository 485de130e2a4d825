/*
 * End-to-end tests of the start, the language, the sound settings, the saved career and the reset,
 * each driving the host as a separate process. A test that checks a restart runs the host twice on
 * the same save folder, so the second process must find what the first one saved. The LANG
 * variable given to the host is used here as the system language.
 */
using Xunit;

namespace tests
{
	// The start, languages, sounds, saved career and reset, each through the host as a player.
	public class StartTests
	{
		const string Menu = "wait 6; ";

		[Fact]
		public void StartShowsTheMainMenuWithTheWallet()
		{
			// A fresh career starts on the main menu with 100 coins and the menu music looping.
			string s = HostRun.Run(HostRun.NewData(), "wait 6; show");
			Assert.Contains("scenes: MainMenu*, MenuBar", s);
			Assert.Contains("Money: 100", s);
			Assert.Contains("PlayLabel: Play", s);
			Assert.Contains("music_menu (loop)", s);
		}

		[Fact]
		public void SystemLanguageFirstThenChosenLanguageSurvivesRestart()
		{
			string data = HostRun.NewData();
			// With LANG set to Brazilian Portuguese, Settings first shows Portuguese. After
			// Italian is chosen, the main menu changes too.
			string s = HostRun.Run(data, Menu + "tap SettingsButton; show; tap LanguageButton; tap Italian; show; tap BackButton; show", "pt_BR.UTF-8");
			Assert.Contains("SettingsTitle: Configurações", s);
			Assert.Contains("SettingsTitle: Impostazioni", s);
			Assert.Contains("PlayLabel: Gioca", s);
			// The restart runs under a German LANG but must still show Italian, so the chosen
			// language takes priority over the system language.
			Assert.Contains("PlayLabel: Gioca", HostRun.Run(data, Menu + "show", "de_DE.UTF-8"));
		}

		[Fact]
		public void MusicAndSoundOffStopTheMusicAndStayOff()
		{
			string data = HostRun.NewData();
			// The wait of 1.5 gives the music time to stop before the sounds are listed.
			string s = HostRun.Run(data, Menu + "tap SettingsButton; tap MusicButton; tap SoundButton; wait 1.5; show");
			Assert.Contains("MusicOff: Off", s);
			Assert.Contains("SoundOff: Off", s);
			Assert.DoesNotContain("music_menu", s);
			// On the second process, with the same folder, both settings must load as Off and no
			// music may start.
			s = HostRun.Run(data, Menu + "show; tap SettingsButton; show");
			Assert.DoesNotContain("music_menu", s);
			Assert.Contains("MusicOff: Off", s);
			Assert.Contains("SoundOff: Off", s);
			// music on, sound off: a level's music plays, the milk dispenser fills unheard; Sound on in the pause, it is heard
			s = HostRun.Run(data, Menu + "tap SettingsButton; tap MusicButton; tap BackButton; tap ConsoleButton; tap 9; tap 9; tap 9; tap BackButton; "
				+ "tap PlayButton; wait 1; tap \"Level 1\"; wait 9; tap MilkDispenser; wait 1; show; tap PauseButton; tap SoundButton; tap ResumeButton; show");
			Assert.Contains("MilkDispenser: filling", s);
			Assert.Contains("sounds: music_mouintains (loop)\n", s);
			Assert.Contains("sounds: milk_start (loop), ", s);
		}

		[Fact]
		public void CareerIsSavedAndLoadedOnRestart()
		{
			string data = HostRun.NewData();
			// console: 105 opens five levels, 200 adds 1000 coins, 777 saves
			HostRun.Run(data, Menu + "tap ConsoleButton; tap 1; tap 0; tap 5; tap 2; tap 0; tap 0; tap 7; tap 7; tap 7; wait 2");
			string s = HostRun.Run(data, Menu + "show; tap PlayButton; wait 0.3; show \"Level 6\"; show \"Level 7\"");
			// 100 starting coins + 1000 = 1100. Five levels opened after Level 1 leave Level 6
			// playable and Level 7 locked.
			Assert.Contains("Money: 1100", s);
			Assert.Contains("Level 6 (active", s);
			Assert.Matches(@"Level 6 \(active[^>]*Button interactable", s);
			Assert.Matches(@"Level 7 \(active[^>]*Button not interactable", s);
		}

		[Fact]
		public void ResetBringsBackTheFirstStart()
		{
			// Codes 106 and 200 change the career before the reset. After the reset, the wallet
			// and the level list must be as on a first start.
			string s = HostRun.Run(HostRun.NewData(), Menu + "tap ConsoleButton; tap 1; tap 0; tap 6; tap 2; tap 0; tap 0; tap BackButton; "
				+ "tap SettingsButton; tap ResetButton; tap YesButton; tap BackButton; wait 3; show; tap PlayButton; wait 0.3; show");
			Assert.Contains("Money: 100\n", s);
			Assert.Contains("Number: 1\n", s);
			// Only Level 1 may remain numbered on Level Select, which shows that the opened levels
			// were cleared.
			Assert.DoesNotContain("Number: 2\n", s);
		}
	}
}
