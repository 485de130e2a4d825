// Stands in for the Unity scenes and prefabs, which are not part of the sources.
// For each scene name of BMScenesList a builder creates the objects that scene held: the screen components with
// the objects their fields reference, blank placeholder sprites, Buttons wired to the screen methods, and fixed
// labels as SetLabelText objects. What an animation event did in the original (the logo calling NextScreen) is an
// Animator event at the clip's time, so play goes on by itself. Only what the scripts read or a player taps.
// This file: the shared helpers and the menu scenes, plus "LevelInfo" and "Info" (six popups) for the two screens no script opens
// (opened with `load`); Scenes.Gameplay.cs, Scenes.Shop.cs and Scenes.Demos.cs add the others.
using System;
using System.Linq;
using GalleNo.FoodTruck;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace host
{
	public static partial class Scenes
	{
		/// <summary>Registers a builder for every scene (SceneManager.RegisterScene) and the prefabs (Resources.Register).</summary>
		public static void Register()
		{
			RegisterMenus();
			RegisterGameplay();
			RegisterShop();
			RegisterDemos();
		}

		/// <summary>
		/// Partial methods with no implementing body compile to nothing, so these calls vanish
		/// unless another part of Scenes supplies them.
		/// </summary>
		static partial void RegisterGameplay();
		static partial void RegisterShop();
		static partial void RegisterDemos();

		// ---------- shared helpers (also used by Scenes.Gameplay.cs and Scenes.Shop.cs) ----------

		/// <summary>A blank placeholder sprite (100 px = 1 unit).</summary>
		internal static Sprite Placeholder(string name, int w = 100, int h = 100) { return Sprite.Placeholder(name, w, h); }

		/// <summary>A UI object (RectTransform) under parent (null = root of the scene being built) with the components.</summary>
		internal static GameObject NewUI(string name, Transform parent, params Type[] components)
		{
			GameObject g = Engine.NewObject(name, parent, typeof(RectTransform));
			foreach (Type t in components) g.AddComponent(t);
			return g;
		}

		/// <summary>A screen: UI object with a CanvasGroup (what UIScreen enables/disables) and the screen component T.</summary>
		internal static T NewScreen<T>(string name, Transform parent = null) where T : Component
		{
			// CanvasGroup comes before T in the list, so it is already on the object when T is
			// added.
			return NewUI(name, parent, typeof(CanvasGroup), typeof(T)).GetComponent<T>();
		}

		/// <summary>A plain Text (set by code).</summary>
		internal static Text NewText(Transform parent, string name, string text = "")
		{
			Text t = NewUI(name, parent, typeof(Text)).GetComponent<Text>();
			t.text = text;
			return t;
		}

		/// <summary>A fixed label: Text + SetLabelText with that text id, so it follows the language.</summary>
		internal static Text NewLabel(Transform parent, string name, string textId)
		{
			GameObject g = NewUI(name, parent, typeof(Text), typeof(SetLabelText));
			g.GetComponent<SetLabelText>().stringID = textId;
			return g.GetComponent<Text>();
		}

		/// <summary>An Image with a placeholder sprite named after the object.</summary>
		internal static Image NewImage(Transform parent, string name)
		{
			Image i = NewUI(name, parent, typeof(Image)).GetComponent<Image>();
			i.sprite = Placeholder(name);
			return i;
		}

		/// <summary>A Button (with an Image) calling onClick; labelId (optional) adds a child label "Label".</summary>
		internal static Button NewButton(Transform parent, string name, UnityAction onClick, string labelId = null)
		{
			GameObject g = NewUI(name, parent, typeof(Image), typeof(Button));
			g.GetComponent<Image>().sprite = Placeholder(name);
			Button b = g.GetComponent<Button>();
			if (onClick != null) b.onClick.AddListener(onClick);
			if (labelId != null) NewLabel(g.transform, LabelName(name), labelId);
			return b;
		}

		/// <summary>A Toggle whose graphic is a child Image "Checkmark" (shown when on); onChange on value changes.
		/// isOn is set before the listener is added.</summary>
		internal static Toggle NewToggle(Transform parent, string name, bool isOn, UnityAction<bool> onChange = null, string labelId = null)
		{
			GameObject g = NewUI(name, parent, typeof(Image), typeof(Toggle));
			Toggle t = g.GetComponent<Toggle>();
			t.graphic = NewImage(g.transform, "Checkmark");
			// The checkmark starts hidden, as for an off toggle, before the starting isOn is
			// applied.
			t.graphic.enabled = false;
			t.isOn = isOn;
			// Because the listener is added only after isOn is set, the starting value never
			// invokes onChange.
			if (onChange != null) t.onValueChanged.AddListener(onChange);
			if (labelId != null) NewLabel(g.transform, LabelName(name), labelId);
			return t;
		}

		/// <summary>An Animator on g whose first state (played on enable) is `state` of `seconds`; optional event
		/// `function` sent to g's scripts at `eventTime` (an original animation event).</summary>
		internal static Animator NewAnimator(GameObject g, string state, float seconds, string function = null, float eventTime = -1f)
		{
			Animator a = g.AddComponent<Animator>();
			a.AddClip(state, seconds);
			// A negative eventTime (the default) puts the event at the clip's end. For example,
			// the logo's 2 s clip sends NextScreen at 2 s.
			if (function != null) a.AddEvent(state, eventTime < 0f ? seconds : eventTime, function);
			return a;
		}

		/// <summary>Label child name for a button/toggle: "PlayButton" → "PlayLabel", "Music" → "MusicLabel".</summary>
		static string LabelName(string name) { return (name.EndsWith("Button") ? name.Substring(0, name.Length - 6) : name) + "Label"; }

		// ---------- menu scenes ----------

		static readonly string[] languages = { "English", "German", "Spanish", "Italian", "French", "Portuguese", "Brazilian", "Turkish" };

		static void RegisterMenus()
		{
			// blank clips for every SoundsName, where SoundsManager's AudioSourceGenerator finds them
			foreach (var f in typeof(SoundsName).GetFields().Where(f => f.IsLiteral))
			{
				// IsLiteral keeps const fields only, and GetValue(null) works because consts are
				// static.
				string clip = (string)f.GetValue(null);
				// Music clips get 60 s and every other sound 1 s. Each is registered under
				// SoundsPath/<name>.
				Resources.Register(SoundsManager.SoundsPath + "/" + clip, new AudioClip(clip, clip.StartsWith("music_") ? 60f : 1f));
			}
			Resources.Register(SoundsManager.MixerPath, new UnityEngine.Audio.AudioMixer("Sound", "Music"));   // the mixer asset, its groups' volumes exposed
			SceneManager.RegisterScene(BMScenesList.Init, BuildInit);
			SceneManager.RegisterScene(BMScenesList.MainMenu, BuildMainMenu);
			SceneManager.RegisterScene(BMScenesList.MenuBar, BuildMenuBar);
			SceneManager.RegisterScene(BMScenesList.Settings, BuildSettings);
			SceneManager.RegisterScene(BMScenesList.YesNo, BuildYesNo);
			SceneManager.RegisterScene(BMScenesList.LevelSelect, BuildLevelSelect);
			SceneManager.RegisterScene(BMScenesList.Console, BuildConsole);
			SceneManager.RegisterScene(BMScenesList.Statistics, BuildStatistics);
			SceneManager.RegisterScene(BMScenesList.Achievements, BuildAchievements);
			SceneManager.RegisterScene(BMScenesList.Congratulations, BuildCongratulations);
			SceneManager.RegisterScene("LevelInfo", BuildLevelInfo);
			// The six info scenes differ only in the init passed to BuildInfo.
			SceneManager.RegisterScene("Info", () => BuildInfo(BMInfoScreen.InitOven));
			SceneManager.RegisterScene("InfoPlate", () => BuildInfo(BMInfoScreen.InitPlate));
			SceneManager.RegisterScene("InfoBeef", () => BuildInfo(BMInfoScreen.InitBeefBuy));
			SceneManager.RegisterScene("InfoRoll", () => BuildInfo(BMInfoScreen.InitRollBuy));
			SceneManager.RegisterScene("InfoCheese", () => BuildInfo(BMInfoScreen.InitCheeseBuy));
			SceneManager.RegisterScene("InfoDecoration", () => BuildInfo(BMInfoScreen.InitDecoration));
		}

		static void BuildInit()
		{
			new GameObject("ApplicationData").AddComponent<BMApplicationData>();

			var popup = NewUI("Achievement_popup", null, typeof(DontDestroy)).AddComponent<Achievement_popup>();
			popup.popup = NewUI("AchievementPopup", popup.transform);
			NewAnimator(popup.popup, "achi_popup", 3f);
			popup.achiName = NewText(popup.popup.transform, "AchievementName");

			var splash = NewScreen<BMSplashScreen>("Splash");
			Engine.Set(splash, "bg", NewImage(splash.transform, "SplashBackground").rectTransform);
			splash.txt = NewText(splash.transform, "Resolution");
			NewLabel(splash.transform, "Loading", "TID_LOADING");
			// The logo's nextScreen points at the splash, which starts inactive so that only the
			// logo shows first.
			splash.gameObject.SetActive(false);

			var logo = NewScreen<BMLogoQuamelix>("Logo");
			NewImage(logo.transform, "QuamelixLogo");
			logo.nextScreen = splash;
			NewAnimator(logo.gameObject, "logo", 2f, "NextScreen");
		}

		static void BuildMenuBar()
		{
			var bar = NewUI("MenuBar", null).AddComponent<BMMenuBar>();
			bar.moneyIcon = NewImage(bar.transform, "MoneyIcon").rectTransform;
			bar.moneyText = NewText(bar.transform, "Money");
			bar.backButton = NewButton(bar.transform, "BackButton", bar.BackButton).gameObject;
			bar.exitButton = NewButton(bar.transform, "ExitButton", bar.BackButton).gameObject;
			bar.settingsButton = NewButton(bar.transform, "SettingsButton", bar.BackButton).gameObject;
		}

		static void BuildMainMenu()
		{
			var menu = NewScreen<BMMainMenuScreen>("MainMenu");
			Transform t = menu.transform;
			NewButton(t, "PlayButton", menu.PlayButton, "TID_PLAY");
			NewButton(t, "KitchenButton", menu.KitchenButton, "TID_KITCHEN");
			NewButton(t, "DecorationButton", menu.DecorationButton, "TID_DECORATIONS");
			// Kept so the unclaimed-achievement counter can sit on this button, with its badge as
			// a child.
			Button achievements = NewButton(t, "AchievementsButton", menu.AchievementsButton, "TID_ACHIEVEMENTS");
			NewButton(t, "StatisticsButton", menu.StatisticsButton, "TID_STATISTICS");
			NewButton(t, "ConsoleButton", menu.Console);
			menu.kitchenUpgradeProgress = NewImage(t, "UpgradeProgress");
			menu.newIngredient = NewLabel(t, "NewIngredient", "TID_NEW").gameObject;

			var counter = achievements.gameObject.AddComponent<UnclaimedAchiCounter>();
			counter.content = NewImage(achievements.transform, "UnclaimedBadge").gameObject;
			counter.counterTxt = NewText(counter.content.transform, "UnclaimedCount");
		}

		static void BuildSettings()
		{
			var settings = NewScreen<BMSettingsScreen>("Settings");
			Transform t = settings.transform;
			NewLabel(t, "SettingsTitle", "TID_SETTINGS");
			Transform music = NewButton(t, "MusicButton", settings.Music, "TID_MUSIC").transform;
			settings.musicOn = NewLabel(music, "MusicOn", "TID_ON").gameObject;
			settings.musicOff = NewLabel(music, "MusicOff", "TID_OFF").gameObject;
			Transform sound = NewButton(t, "SoundButton", settings.Sound, "TID_SOUND").transform;
			settings.soundsOn = NewLabel(sound, "SoundOn", "TID_ON").gameObject;
			settings.soundsOff = NewLabel(sound, "SoundOff", "TID_OFF").gameObject;
			// The flag Image is a child of the language button, not of the screen.
			settings.languageImage = NewImage(NewButton(t, "LanguageButton", settings.LanguageAction, "TID_LANGUAGE").transform, "Flag");
			// There is one flag per entry of languages, in the same order as the language buttons'
			// ids below.
			settings.languageSprites = languages.Select(l => Placeholder("flag " + l)).ToArray();
			NewButton(t, "ResetButton", settings.ResetAction, "TID_RESET_GAME");
			NewButton(t, "CreditsButton", settings.CreditsAction, "TID_CREDITS");
			NewButton(t, "QuitButton", settings.QuitAction, "TID_QUIT");
			NewButton(t, "BackButton", settings.BackAction, "TID_BACK");

			var language = NewScreen<BMLanguageScreen>("Language");
			language.settingsScreen = settings;
			NewLabel(language.transform, "LanguageTitle", "TID_LANGUAGE");
			for (int i = 0; i < languages.Length; i++)
			{
				// Each lambda needs its own copy. Capturing i would give every button 8, past the
				// last index.
				int id = i;
				// Text ids run from TID_LANG_0 (English) to TID_LANG_7 (Turkish).
				NewButton(language.transform, languages[i], () => language.SelectLanguage(id), "TID_LANG_" + i);
			}
			NewButton(language.transform, "BackButton", language.BackAction, "TID_BACK");
			// The language and credits screens start inactive. Settings reaches them through
			// languageScreen and creditsScreen.
			language.gameObject.SetActive(false);
			settings.languageScreen = language;

			var credits = NewScreen<BMCreditsScreen>("Credits");
			credits.settingsScreen = settings;
			NewLabel(credits.transform, "CreditsTitle", "TID_CREDITS");
			GameObject scroll = NewUI("CreditsScroll", credits.transform);
			((RectTransform)scroll.transform).sizeDelta = new Vector2(800f, 400f);
			// ScrollText sits on the fixed 800×400 box. The text is its child and may run past the
			// box vertically.
			credits.scrollText = scroll.AddComponent<GalleNo.ScrollText>();
			credits.text = NewText(scroll.transform, "CreditsText");
			credits.text.fontSize = 30;
			credits.text.verticalOverflow = VerticalWrapMode.Overflow;
			NewButton(credits.transform, "BackButton", credits.BackAction, "TID_BACK");
			credits.gameObject.SetActive(false);
			settings.creditsScreen = credits;
		}

		static void BuildYesNo()
		{
			var yesNo = NewScreen<BMYesNoScreen>("YesNo");
			yesNo.windowText = NewText(yesNo.transform, "Question");
			// These button labels are plain Text that the screen fills in, not SetLabelText
			// labels.
			yesNo.yesText = NewText(NewButton(yesNo.transform, "YesButton", yesNo.YesButton).transform, "YesLabel");
			yesNo.noText = NewText(NewButton(yesNo.transform, "NoButton", yesNo.NoButton).transform, "NoLabel");
		}

		static void BuildLevelSelect()
		{
			var screen = NewScreen<BMSelectLevelScreen>("LevelSelect");
			// There are 15 levels, and card.items is sized from this value below.
			screen.levelsAmount = 15;
			screen.titleText = NewText(screen.transform, "Title");
			screen.availableLevelBG = Placeholder("level open");
			screen.unavailableLevelBG = Placeholder("level locked");
			// The index equals the star count: stars[0] is "0 stars" and stars[3] is "3 stars".
			screen.stars = Enumerable.Range(0, 4).Select(i => Placeholder(i + " stars")).ToArray();
			screen.arrowLeft = NewButton(screen.transform, "PrevArrow", screen.PrevCard).gameObject;
			screen.arrowRight = NewButton(screen.transform, "NextArrow", screen.NextCard).gameObject;

			GameObject cards = NewUI("Cards", screen.transform);
			var card = NewUI("LevelCard", cards.transform).AddComponent<LevelSelectCard>();
			card.background = NewImage(card.transform, "Environment");
			card.enviro = Enumerable.Range(1, 4).Select(i => Placeholder("environment " + i)).ToArray();
			card.dotsRoot = NewUI("Dots", card.transform);
			for (int i = 1; i <= 4; i++) NewImage(card.dotsRoot.transform, "Dot " + i);
			// Index 0 is the normal dot and index 1 the current one.
			card.dotSprites = new[] { Placeholder("dot"), Placeholder("dot current") };
			card.items = new BMSelectLevelItem[screen.levelsAmount];
			for (int i = 0; i < card.items.Length; i++)
			{
				// The button is made without a listener, since item.Play can only be wired once
				// the item component exists.
				Button b = NewButton(card.transform, "Level " + (i + 1), null);
				var item = b.gameObject.AddComponent<BMSelectLevelItem>();
				b.onClick.AddListener(item.Play);
				item.button = b;
				item.background = b.GetComponent<Image>();
				item.levelNumber = NewText(b.transform, "Number");
				item.stars = NewImage(b.transform, "Stars");
				// This keeps the button named "Level " plus its number text, e.g. "Level 7".
				var naming = b.gameObject.AddComponent<HostName>();
				naming.prefix = "Level ";
				naming.text = item.levelNumber;
				card.items[i] = item;
			}
			// the card's page-turn animations end with the EventHide animation event
			card.anim = card.gameObject.AddComponent<Animator>();
			card.anim.AddClip("Idle", 1f, true);
			foreach (string clip in new[] { "Next_1", "Next_2", "Next_3", "Prev_1", "Prev_2", "Prev_3" })
				card.anim.AddEvent(clip, 0.5f, "EventHide");
			screen.card = card;
		}

		static void BuildConsole()
		{
			var console = NewScreen<BMConsoleScreen>("Console");
			console.codeText = NewText(console.transform, "Code");
			// Digits run 0 to 9 inclusive, and each button is named after its digit.
			for (int i = 0; i <= 9; i++)
			{
				// Copied per iteration so each button adds its own digit rather than 10.
				int digit = i;
				NewButton(console.transform, i.ToString(), () => console.AddValue(digit));
			}
			console.diakryticScreen = NewUI("Diacritics", console.transform);
			NewText(console.diakryticScreen.transform, "DiacriticsText", "ÀÁÂÃÄÇÈÉÊÍÎÏÑÓÔÕÖÚÛÜßàáâãäçèéêíîïñóôõöúûüğĞıİşŞ");
			NewButton(console.diakryticScreen.transform, "CloseDiacritics", () => console.diakryticScreen.SetActive(false));
			// The diacritics panel starts hidden, and CloseDiacritics hides it again.
			console.diakryticScreen.SetActive(false);
		}

		static void BuildStatistics()
		{
			var screen = NewScreen<StatisticsScreen>("Statistics");
			NewLabel(screen.transform, "StatisticsTitle", "TID_STATISTICS");
			// Each entry of GetStatistics() gets one name label and one value. Row 0 shows as time
			// and all others as integers.
			for (int id = 0; id < StatisticsManager.GetStatistics().Count; id++)
			{
				// The used-ingredients heading goes just before row 10, so rows from 10 onward
				// fall under it.
				if (id == 10) NewLabel(screen.transform, "UsedIngredients", "TID_USED_INGREDIENTS");
				NewLabel(screen.transform, "StatName " + id, "TID_STAT_" + id);
				var value = NewUI("Stat " + id, screen.transform, typeof(Text)).AddComponent<StatisticsDetailScreen>();
				value.id = id;
				value.type = id == 0 ? StatisticsDetailScreen.Type.Time : StatisticsDetailScreen.Type.IntValue;
			}
		}

		static void BuildAchievements()
		{
			var screen = NewScreen<AchievementScreen>("Achievements");
			NewLabel(screen.transform, "AchievementsTitle", "TID_ACHIEVEMENTS");
			var scroll = NewUI("Scroll", screen.transform).AddComponent<ScrollRect>();
			screen.panel = NewUI("List", scroll.transform);
			// The list is the ScrollRect's content, and the VerticalLayout below is given the same
			// ScrollRect.
			scroll.content = (RectTransform)screen.panel.transform;
			screen.layout = screen.panel.AddComponent<VerticalLayout>();
			screen.layout.scrollRect = scroll;
			screen.layout.spacing = 10f;

			// prefab: child 0 holds Name/<title text> (AchievementScreen resizes that text for German)
			GameObject prefab = Engine.NewPrefab("AchievementDetail");
			prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(800f, 150f);
			var detail = prefab.AddComponent<AchievementDetailScreen>();
			GameObject panel = NewUI("Panel", prefab.transform);
			detail.title = NewText(NewUI("Name", panel.transform).transform, "Title");
			detail.desc = NewText(panel.transform, "Description");
			detail.iconAchieved = NewImage(panel.transform, "IconAchieved");
			detail.iconNormal = NewImage(panel.transform, "IconNormal");
			detail.rewardObject = NewUI("Reward", prefab.transform);
			NewLabel(detail.rewardObject.transform, "RewardLabel", "TID_REWARD");
			detail.rewardVal = NewText(detail.rewardObject.transform, "RewardValue");
			detail.claimButton = NewButton(detail.rewardObject.transform, "ClaimButton", detail.ClaimReward);
			detail.claimText = NewText(detail.claimButton.transform, "ClaimText");
			// This names the claim button "Claim " plus the detail's 1-based position among its
			// siblings, e.g. the third row becomes "Claim 3".
			var naming = detail.claimButton.gameObject.AddComponent<HostName>();
			naming.prefix = "Claim ";
			naming.numbered = prefab.transform;
			detail.completedObject = NewLabel(prefab.transform, "Completed", "TID_COMPLETED").gameObject;
			screen.achiDetailPrefab = prefab;
		}

		static void BuildCongratulations()
		{
			var screen = NewScreen<BMCongratulationsScreen>("Congratulations");
			Transform t = screen.transform;
			screen.title = NewText(t, "Title");
			screen.text1 = NewText(t, "FinishText");
			screen.text2 = NewText(t, "MoreInfo");
			NewLabel(t, "StarsLabel", "TID_STARS");
			screen.stars = NewText(t, "Stars");
			NewLabel(t, "KitchenLabel", "TID_KITCHEN");
			screen.kitchenUpgradeProgress = NewImage(t, "KitchenProgress");
			screen.shop1 = NewText(t, "KitchenPercent");
			NewLabel(t, "DecorationsLabel", "TID_DECORATIONS");
			screen.interiorUpgradeProgress = NewImage(t, "InteriorProgress");
			screen.shop2 = NewText(t, "InteriorPercent");
			NewButton(t, "HomeButton", screen.MainMenu, "TID_HOME");
		}

		// BMLevelInfoScreen: no script opens it; a scene of its own (`load LevelInfo`) for the current level.
		static void BuildLevelInfo()
		{
			var screen = NewScreen<BMLevelInfoScreen>("LevelInfo");
			Transform t = screen.transform;
			screen.titleText = NewText(t, "Title");
			NewLabel(t, "GoalLabel", "TID_GOAL");
			screen.goalMoneyText = NewText(t, "GoalMoney");
			screen.timeText = NewText(t, "TimeLabel");
			screen.timeValueText = NewText(t, "Time");
			screen.newIngredient = NewUI("NewIngredient", t);
			screen.newIngredientText = NewText(screen.newIngredient.transform, "NewLabel");
			for (int i = 0; i < 3; i++)
			{
				// The three arrays must already hold at least 3 slots, because they are indexed
				// here rather than created.
				screen.stars[i] = NewImage(t, "Star " + (i + 1)).gameObject;
				screen.starsEmpty[i] = NewImage(t, "EmptyStar " + (i + 1)).gameObject;
				screen.goalPointer[i] = NewImage(t, "GoalPointer " + (i + 1)).gameObject;
			}
			NewButton(t, "PlayButton", screen.Play, "TID_PLAY");
			NewButton(t, "HomeButton", screen.Home, "TID_HOME");
			NewButton(t, "KitchenButton", screen.KitchenUpgrades, "TID_KITCHEN");
		}

		// BMInfoScreen: no script opens it; a scene of its own for each of its six popups, set by `init`
		// (`load Info`: the oven, InitOven; InfoPlate, InfoBeef, InfoRoll, InfoCheese, InfoDecoration).
		static void BuildInfo(Action init)
		{
			// init runs before the screen component is created.
			init();
			var screen = NewScreen<BMInfoScreen>("Info");
			Transform t = screen.transform;
			screen.mainObject = screen.gameObject;
			screen.name = NewText(t, "Name");
			screen.description = NewText(t, "Description");
			screen.icon = NewImage(t, "Icon");
			// There are six icon sprites, matching the six info scenes in number.
			screen.spriteIcons = Enumerable.Range(0, 6).Select(i => Placeholder("info icon " + i)).ToArray();
			screen.buttonText = NewText(NewButton(t, "ShopButton", screen.GoToShop).transform, "ShopLabel");
			NewButton(t, "CloseButton", screen.onBack, "TID_OK");
		}
	}

	/// <summary>Host-side naming aid (not in the original scenes): keeps its object's name = prefix + the Text's text,
	/// or + the 1-based sibling number of `numbered`, so the host can tap reused or cloned items by what they show.</summary>
	internal class HostName : MonoBehaviour
	{
		public string prefix;
		public Text text;
		public Transform numbered;

		/// <summary>
		/// Awake names the object at once, and LateUpdate then follows text changes every frame.
		/// </summary>
		void Awake() { Rename(); }
		void LateUpdate() { Rename(); }
		void Rename()
		{
			// Text wins when both are set. If neither is set, the name stays as it was.
			if (text != null) name = prefix + text.text;
			else if (numbered != null) name = prefix + (numbered.GetSiblingIndex() + 1);
		}
	}
}
