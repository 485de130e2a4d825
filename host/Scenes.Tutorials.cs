// Tutorials in the Gameplay scene: each Tutorial script on "Tutorial <Type>" under "Tutorials", its hints (a panel
// at the top with a text, and a "…Hand" pointing at the device) and the devices from GameplayRefs; BMTutorialInfo fills
// the first level's texts, the others are SetLabelText labels.
using GalleNo.FoodTruck;
using UnityEngine;
using UnityEngine.UI;

namespace host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The object is named "Tutorial " plus the type, for example "Tutorial Milk", and the
		/// script's type field is set to match.
		/// </summary>
		static T Tut<T>(Transform root, Tutorial.Type type) where T : Tutorial
		{
			T t = NewUI("Tutorial " + type, root, typeof(T)).GetComponent<T>();
			t.type = type;
			return t;
		}

		/// <summary>A hint panel: child 0 = its text (label textId, or a Text set by code), child 1 = a hand at `at`.</summary>
		static GameObject Hint(Component parent, string name, Component at, string textId = null)
		{
			GameObject h = NewUI(name, parent.transform);
			h.transform.position = new Vector3(0f, 3.5f, 0f);          // above the customers: a tap there hits no device
			// The text has to be the first child, because TextOf reads child 0 and the hand and
			// any buttons are added after it.
			if (textId != null) NewLabel(h.transform, name + "Text", textId);
			else NewText(h.transform, name + "Text");
			// With no target there is no hand, so the hint has no child 1.
			if (at != null) NewImage(h.transform, name + "Hand").transform.position = at.transform.position;
			return h;
		}

		static Text TextOf(GameObject hint) { return hint.transform.GetChild(0).GetComponent<Text>(); }

		static TutorialInfo InfoTut(Transform root, Tutorial.Type type, Component at, string textId = null)
		{
			var t = Tut<TutorialInfo>(root, type);
			t.mainObject = Hint(t, type + "Hint", at, textId);
			NewButton(t.mainObject.transform, type + "OK", t.CloseButton, "TID_OK");
			return t;
		}

		static partial void BuildTutorials(GameplayRefs r)
		{
			Transform root = NewUI("Tutorials", null).transform;          // last root: wakes after the devices (the cloth's
			                                                              // Awake must not find the dirt tutorial yet)
			var info = root.gameObject.AddComponent<BMTutorialInfo>();

			// level 1: welcome → milk → take money → bowl → sausage → congratulations
			var welcome = Tut<TutorialWelcome>(root, Tutorial.Type.Welcome);
			welcome.mainObject = Hint(welcome, "WelcomeHint", null);
			welcome.pauseButton = r.pauseButton;
			info.welcomeText = TextOf(welcome.mainObject);
			// The continue and skip buttons are added after the text so that it stays child 0.
			info.continueTexts = new[] { NewText(NewButton(welcome.mainObject.transform, "TutorialContinue", welcome.ContinueButton).transform, "TutorialContinueLabel") };
			info.skipTexts = new[] { NewText(NewButton(welcome.mainObject.transform, "TutorialSkip", welcome.SkipButton).transform, "TutorialSkipLabel") };

			// The hints that serve the customer point at the third customer place.
			Transform place3 = r.customers.transform.GetChild(2);        // "Customer place 3": the tutorial's customer
			var milk = Tut<TutorialJuice>(root, Tutorial.Type.Milk);
			milk.juiceDispenser = new[] { r.milk };
			milk.tutorialClickJuiceDispenser = Hint(milk, "MilkHint", r.milk);
			milk.tutorialStopJuiceDispenser = Hint(milk, "MilkStopHint", r.milk);
			milk.tutorialPutJuiceToCustomer = Hint(milk, "MilkServeHint", place3);
			info.juicePour = TextOf(milk.tutorialClickJuiceDispenser);
			info.juiceWait = TextOf(milk.tutorialStopJuiceDispenser);
			info.giveJuice = TextOf(milk.tutorialPutJuiceToCustomer);

			var money = Tut<TutorialTakeMoney>(root, Tutorial.Type.TakeMoney);
			money.money = r.money;
			// The hand points at money spot 2, the third.
			money.tutorialTakeMoney = Hint(money, "MoneyHint", r.money[2]);
			info.takeMoney = TextOf(money.tutorialTakeMoney);

			var bowl = Tut<TutorialPlate>(root, Tutorial.Type.Bowl);
			bowl.platesCreator = r.bowls;
			bowl.tutorialPlate = Hint(bowl, "BowlHint", r.bowls);
			info.takeCake = TextOf(bowl.tutorialPlate);

			var sausage = Tut<TutorialSausage>(root, Tutorial.Type.Sausage);
			sausage.sausageFridge = r.sausageFridge;
			sausage.fryingPan = r.pans;
			sausage.plates = r.plates;
			sausage.tutorialToPan = Hint(sausage, "SausageHint", r.sausageFridge);
			sausage.tutorialToPlate = Hint(sausage, "SausagePlateHint", r.plates[0]);
			sausage.tutorialToClient = Hint(sausage, "SausageServeHint", place3);
			info.createPizza = TextOf(sausage.tutorialToPan);
			info.bakePizza = TextOf(sausage.tutorialToPlate);
			info.givePizza = TextOf(sausage.tutorialToClient);

			// The congratulations hint has no target, so it shows only the text and the OK button.
			info.tutorialCompleted = TextOf(InfoTut(root, Tutorial.Type.Gratulations, null).mainObject);

			// texts of hints no script shows (kept so BMTutorialInfo fills every field)
			GameObject spare = NewUI("SpareHints", root);
			// Because SpareHints is inactive, these texts exist so their fields are not null, but
			// they are never shown.
			spare.SetActive(false);
			info.waitOven = NewText(spare.transform, "WaitOvenText");
			info.burnPizza = NewText(spare.transform, "BurnText");
			info.upgradeNagScreen = NewText(spare.transform, "UpgradeText");
			info.giveCandy = NewText(spare.transform, "CandyText");

			// any level: a customer about to leave, the level's last seconds
			info.customerTime = TextOf(InfoTut(root, Tutorial.Type.CustomerTime, place3).mainObject);
			// If the HUD has no TimeLeft child, Find returns null and this hint gets no hand.
			InfoTut(root, Tutorial.Type.LevelTime, r.hud.transform.Find("TimeLeft"), "TID_TUTORIAL_28");

			// a device's first use
			var toaster = Tut<TutorialFryer>(root, Tutorial.Type.Toaster);
			toaster.fryers = new[] { r.toaster };
			toaster.tutorialStart = Hint(toaster, "ToasterHint", r.toaster, "TID_TUTORIAL_17");
			toaster.tutorialStop = Hint(toaster, "ToasterStopHint", r.toaster, "TID_TUTORIAL_18");

			var corndog = Tut<TutorialCorndog>(root, Tutorial.Type.Fish);
			corndog.corndogFridge = r.fishFridge;
			corndog.dough = new[] { r.dough };
			corndog.pans = r.fishPans;
			corndog.tutorialToDough = Hint(corndog, "DoughHint", r.dough, "TID_TUTORIAL_19");
			corndog.tutorialToPan = Hint(corndog, "FishPanHint", r.fishPans[0], "TID_TUTORIAL_20");
			// it starts once the fish fridge is there (level 8), but the dough it teaches comes with the fish cakes
			if (!r.dough.gameObject.activeSelf) corndog.gameObject.SetActive(false);

			var sauce = Tut<TutorialSauce>(root, Tutorial.Type.Fodder);
			sauce.sauce = r.sauces;
			sauce.tutorialSouce = Hint(sauce, "KibbleHint", r.sauces[0], "TID_TUTORIAL_21");
			// Child 1 is the hand only because a device was passed to Hint; without one,
			// GetChild(1) would not exist.
			sauce.hand = sauce.tutorialSouce.transform.GetChild(1);

			var salad = Tut<TutorialSalad>(root, Tutorial.Type.Salad);
			salad.salad = new[] { r.salad };
			salad.tutorialSalad = Hint(salad, "SaladHint", r.salad, "TID_TUTORIAL_22");

			var dessert = Tut<TutorialDessert>(root, Tutorial.Type.Dessert);
			dessert.dessert = new[] { r.dessert };
			dessert.tutorialDessert = Hint(dessert, "IceCreamHint", r.dessert, "TID_TUTORIAL_23");

			var warmer = Tut<TutorialWarmer>(root, Tutorial.Type.Warmer);
			warmer.tutorialWarmer = Hint(warmer, "WarmerHint", r.warmers[0], "TID_TUTORIAL_27");

			var dirt = Tut<TutorialDirt>(root, Tutorial.Type.Dirt);
			dirt.cleaningCloth = r.cloth;
			dirt.tutorialDirt = Hint(dirt, "DirtHint", r.cloth, "TID_TUTORIAL_15");

			var trash = Tut<TutorialTrash>(root, Tutorial.Type.Trash);
			trash.tutorialTrash = Hint(trash, "TrashHint", r.trash);
			// The trash hint's text, child 0, doubles as the script's description.
			trash.description = TextOf(trash.tutorialTrash);
		}
	}
}
