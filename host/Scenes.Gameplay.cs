// Stand-in for the scenes where a level is played: Loading, Gameplay (kitchen devices, customers, HUD), Goal, Pause,
// Score and Encyklopedia, and the prefabs they use: the menu card's dishes, the
// customers (Resources "Customers/…", "BigCustomers/…"), the order bubble, "MoneyChangeEffect" and
// "EncyklopediaDescription". The goal popup's animation events (HideEvent, CloseEvent) come at its clip's times.
// Sprites are blank, so a View component writes what a device, a customer place or a money container shows into a
// Text on it, for `show`.
using System;
using System.Collections.Generic;
using System.Linq;
using GalleNo.FoodTruck;
using GalleNo.TimeManagers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace host
{
	/// <summary>The Gameplay scene's objects that tutorials point at (handed to BuildTutorials).</summary>
	internal sealed class GameplayRefs
	{
		/// <summary>
		/// Filled in stages as the Gameplay scene is built: BuildGameplay sets canvas and kitchen,
		/// BuildKitchen the device fields, BuildCustomers the manager and BuildHud the HUD and
		/// pause button. BuildTutorials gets it last, so all of these are set by then. A device
		/// whose equipment is not owned is still built and referenced, only inactive.
		/// </summary>
		public Transform kitchen, canvas;
		public BMHudScreen hud;
		public GameObject pauseButton;
		public BMCustomerManager customers;
		/// <summary>
		/// One container per placeX entry, in the same left-to-right order as the customer places.
		/// </summary>
		public MoneyContainer[] money;
		public JuiceDispenser milk;
		public Creator bowls, sausageFridge, fishFridge, meatFridge, carrotFridge;
		public Plate[] plates;
		/// <summary>
		/// Each array's length is the equipment's Portions (at least 1); the frying pans and the
		/// fish pans are built by Pans.
		/// </summary>
		public FryingPan[] pans, fishPans;
		public Fryer toaster;
		public BonePlate[] bonePlates;
		public CornCake dough;
		public SauceCreator[] sauces;
		public Salad salad;
		public Dessert dessert;
		public Warmer[] warmers;
		public Candies candies;
		public Trash trash;
		public CleaningCloth cloth;
	}

	/// <summary>Host display (the sprites are blank): writes into the Text on its object what a player sees there.</summary>
	public class View : MonoBehaviour
	{
		/// <summary>
		/// The component to describe; Describe switches on its runtime type to pick the format.
		/// </summary>
		public Component target;
		/// <summary>
		/// Only read when target is the BMCustomerManager: the index into its customer list, set to
		/// 0–3 by BuildCustomers.
		/// </summary>
		public int place = -1;
		/// <summary>
		/// Cached in Awake; on an object without a Text, LateUpdate writes nothing.
		/// </summary>
		Text text;

		void Awake() { text = GetComponent<Text>(); }
		/// <summary>
		/// Rewrites the text every frame, so `show` reads the state as of the last frame stepped.
		/// </summary>
		void LateUpdate() { if (text != null) text.text = Describe(); }

		/// <summary>
		/// Instantiated prefabs carry a "(Clone)" suffix; stripping it shows the prefab name, e.g.
		/// "Cat 1(Clone)" gives "Cat 1". A null component gives "".
		/// </summary>
		static string Name(Component c) { return c == null ? "" : c.name.Replace("(Clone)", ""); }

		/// <summary>
		/// The first case whose type matches wins, so a type listed earlier takes precedence over a
		/// base type listed further down. A target matching no case shows "".
		/// </summary>
		string Describe()
		{
			switch (target)
			{
				case BMCustomerManager m: return Customer(m);
				// Rounded to whole units, e.g. 12.6 shows "13 $"; zero or less shows nothing.
				case MoneyContainer mc: return mc.GetMoney() > 0f ? Mathf.Round(mc.GetMoney()) + " $" : "";
				case JuiceDispenser j:
					// One entry per slot: "empty", "filling" while the slot holds the in-progress
					// Juice, otherwise the dish name plus "(stopped)" when the slot is waiting.
					// For example, two slots give "empty, Milk".
					return string.Join(", ", j.slots.Select(s => s.foodContainer == null ? "empty" : s.foodContainer is Juice ? "filling"
						: Name(s.foodContainer) + (s.IsWaiting() ? " (stopped)" : "")));
				case Fryer f:
					// Read from the animator's state names set in BuildKitchen. "Close", "Close 1"
					// and "Close 2" are toasting, "Finish" is ready, and both "Overdone" states
					// are burnt. "Inactive" or no state shows nothing.
					string st = f.anim.currentState ?? "";
					return st.StartsWith("Close") ? "toasting" : st == "Finish" ? "ready" : st.StartsWith("Overdone") ? "burnt" : "";
				case Dessert d:
					// Below 0.5 the fill is shown as percent of the mixing half, e.g. 0.25 × 200 =
					// "mixing 50%". From 0.5 up to 1 it is ready, and from 1 on it is melted.
					return d.FillAmount <= 0f ? "" : d.FillAmount < 0.5f ? "mixing " + (int)(d.FillAmount * 200f) + "%" : d.FillAmount < 1f ? "ready" : "melted";
				case CornCake cc:
					// The current sprite's index in conrdogSprite plus one. A sprite not in the
					// array gives IndexOf -1, so 0, which shows nothing. Index 0 shows "1 roll",
					// index 2 "3 rolls".
					int rolls = Array.IndexOf(cc.conrdogSprite, cc.corndogRenderer.sprite) + 1;
					return rolls > 0 ? rolls + (rolls > 1 ? " rolls" : " roll") : "";
				// Amount floored, e.g. 2.7 with a max of 3 shows "2 of 3".
				case CreatorLimited cl: return Mathf.FloorToInt(cl.GetAmount()) + " of " + cl.maxAmount;
				// The career-wide dirt fraction as a percent, e.g. 0.456 shows "dirt 46%"; no dirt
				// shows nothing.
				case CleaningCloth _: return BMUserCareer.Dirt > 0f ? "dirt " + (int)Math.Round(BMUserCareer.Dirt * 100f) + "%" : "";
				// For any other container, the name of the food it holds, or "" when empty.
				case Container c: return Name(c.foodContainer);
				// Seconds left, rounded up and never below 0. For example, a 60 s level at 12.3 s
				// leaves 47.7, shown as "48 s".
				case BMHudScreen _: return (int)Math.Ceiling(Math.Max(0f, BMGameplayManager.GetLevelMaxTime() - BMGameplayManager.GetLevelTime())) + " s";
				case EncyklopediaContentDescription e:
					var parts = new List<string>();
					// ingredientImages and ingredientLocks are filled in the same loop in
					// DescriptionPrefab, so index i of both belongs to one slot. Hidden slots are
					// skipped.
					for (int i = 0; i < e.ingredientImages.Count; i++)
						if (e.ingredientImages[i].enabled) parts.Add(e.ingredientImages[i].sprite.name + (e.ingredientLocks[i].enabled ? " (locked)" : ""));
					return e.dishImage.sprite.name + (e.dishLock.enabled ? " (locked)" : "") + " = " + string.Join(" + ", parts);
			}
			return "";
		}

		/// <summary>
		/// An index past the list's end, or an empty entry there, shows nothing.
		/// </summary>
		string Customer(BMCustomerManager m)
		{
			BMCustomer[] list = m.GetCustomerList();
			BMCustomer c = list != null && place < list.Length ? list[place] : null;
			if (c == null) return "";
			List<BMFoodContainer> orders = c.customerContainer.GetOrders().Where(o => o != null).ToList();
			// A customer not waiting is walking. It counts as leaving once its patience is used
			// up, its orders are all served, or the level's time has run out; otherwise it is
			// still coming in.
			if (!c.IsWaiting())
				return Name(c) + (c.waitingTime <= 0f || orders.Count == 0 || BMGameplayManager.GetTimeProgress() >= 1f ? " leaving" : " coming");
			// Remaining wait as a share of the start time, clamped to 0–100; e.g. 15 of 20 seconds
			// is 75%.
			int patience = Mathf.Clamp((int)Math.Round(100f * c.waitingTime / c.startTime), 0, 100);
			return Name(c) + " wants " + string.Join(", ", orders.Select(o => Name(o))) + " (patience " + patience + "%)";
		}
	}

	public static partial class Scenes
	{
		/// <summary>Tutorials (Scenes.Tutorials.cs) add their objects to the Gameplay scene here.</summary>
		static partial void BuildTutorials(GameplayRefs refs);

		// Menu card (index = dish id): name, ingredients "Type[/State]" (Normal if no state).
		static readonly (string name, string parts)[] DishTable =
		{
			("Bowl", "Bowl"), ("Milk", "Milk"), ("Sausage bowl", "Bowl Sausage/Fried"), ("Sausage", "Sausage"),
			("Fried sausage", "Sausage/Fried"), ("Burnt sausage", "Sausage/Burnt"), ("Spilled milk", "Milk/Overdone"),
			("Bone", "Bone/Fried"), ("Burnt bone", "Bone/Burnt"), ("Yellow kibble", "YellowFodder"),
			("Yellow kibble bowl", "Bowl YellowFodder"), ("Sausage with yellow kibble", "Bowl Sausage/Fried YellowFodder"),
			("Fish", "Fish"), ("Fish bowl", "Bowl Fish"), ("Fish with yellow kibble", "Bowl Fish YellowFodder"),
			("Bone bowl", "Bowl Bone/Fried"), ("Green kibble", "GreenFodder"), ("Green kibble bowl", "Bowl GreenFodder"),
			("Sausage with green kibble", "Bowl Sausage/Fried GreenFodder"), ("Fish with green kibble", "Bowl Fish GreenFodder"),
			("Red kibble", "RedFodder"), ("Red kibble bowl", "Bowl RedFodder"), ("Sausage with red kibble", "Bowl Sausage/Fried RedFodder"),
			("Bone with red kibble", "Bowl Bone/Fried RedFodder"), ("Ice cream", "Dessert/Done"), ("Melted ice cream", "Dessert/Overdone"),
			("Fish roll", "Fish/Cooked"), ("Fish cake", "Fish/Fried"), ("Burnt fish cake", "Fish/Burnt"),
			("Fish cake bowl", "Bowl Fish/Fried"), ("Fish cake with green kibble", "Bowl Fish/Fried GreenFodder"),
			("Meat", "Meat"), ("Fried meat", "Meat/Fried"), ("Burnt meat", "Meat/Burnt"), ("Meat bowl", "Bowl Meat/Fried"),
			("Meat with red kibble", "Bowl Meat/Fried RedFodder"), ("Carrot", "Carrot"), ("Carrot bowl", "Bowl Carrot"),
			("Meat with carrot", "Bowl Meat/Fried Carrot"), ("Carrot with green kibble", "Bowl Carrot GreenFodder"),
		};

		// prefabs made once per Register (Engine.Reset drops them)
		static BMFoodContainer[] dishes;
		/// <summary>
		/// The milk while it fills, shown by the dispenser slot until it is done. It has its own
		/// "Fill" animator.
		/// </summary>
		static Juice milkFilling;
		/// <summary>
		/// The food handed to a Creator built with a negative food index; only the candies use it.
		/// </summary>
		static BMFoodContainer candy;
		/// <summary>
		/// Made once in RegisterGameplay and shared by every build of the Gameplay scene.
		/// </summary>
		static GameObject orderBubble, customerTimer, coins, coinsAndTip, towel, growEffect;

		/// <summary>
		/// The four customer places. Their count also sets how many money containers and customer
		/// place labels are built.
		/// </summary>
		static readonly float[] placeX = { -4.5f, -1.5f, 1.5f, 4.5f };
		/// <summary>
		/// Customers walk and wait at waitY. Each place's label sits bodyHeight above it, and
		/// bodyHeight is also copied into each customer prefab.
		/// </summary>
		const float waitY = 0.8f, bodyHeight = 1.2f;

		/// <summary>
		/// The scene builders run later, on each load of their scene. The prefabs below are made
		/// here, once per Register.
		/// </summary>
		static partial void RegisterGameplay()
		{
			SceneManager.RegisterScene(BMScenesList.Loading, BuildLoading);
			SceneManager.RegisterScene(BMScenesList.Gameplay, BuildGameplay);
			SceneManager.RegisterScene(BMScenesList.Goal, BuildGoal);
			SceneManager.RegisterScene(BMScenesList.Pause, BuildPause);
			SceneManager.RegisterScene(BMScenesList.Score, BuildScore);
			SceneManager.RegisterScene(BMScenesList.Encyklopedia, BuildEncyklopedia);

			// Must come before the kitchen is built, since devices and holders pick their foods
			// and accepted dishes by index into this array.
			dishes = BuildDishes();
			milkFilling = SingleDish<Juice>("Milk filling", "Milk/Cooked");
			milkFilling.anim = NewAnimator(milkFilling.gameObject, "Fill", 1f);
			candy = SingleDish<BMFoodContainer>("Candy", "Gadget");

			// The bubble an order is drawn in, with an "OrderFill" child that has its own
			// material.
			orderBubble = Engine.NewPrefab("OrderBubble");
			orderBubble.AddComponent<SpriteRenderer>().sprite = Placeholder("order bubble");
			var orders = orderBubble.AddComponent<BMOrderList>();
			orders.orderFill = NewSprite(orderBubble.transform, "OrderFill");
			orders.orderFill.sharedMaterial = new Material("OrderFill");
			customerTimer = Engine.NewPrefab("CustomerTimer");
			customerTimer.AddComponent<BMCustomerTimer>().timeProgress = NewImage(customerTimer.transform, "TimeProgress");
			coins = Engine.NewPrefab("Coins");
			coins.AddComponent<SpriteRenderer>().sprite = Placeholder("coins");
			coinsAndTip = Engine.NewPrefab("CoinsAndTip");
			coinsAndTip.AddComponent<SpriteRenderer>().sprite = Placeholder("coins and tip");
			towel = Engine.NewPrefab("Towel");
			NewSprite(towel.transform, "TowelHand");
			NewSprite(towel.transform, "TowelWipe");
			growEffect = Engine.NewPrefab("GrowEffect");
			growEffect.AddComponent<ParticleSystem>();
			NewAnimator(growEffect, "Grow", 1f);
			growEffect.AddComponent<AnimationAutoDestroy>();

			string[] customers = { "Cat 1", "Cat 2", "Dog 1", "Dog 2", "Bear 1" };
			// Cats (indices 0–1) get type 1, dogs (2–3) type 2 and the bear type 3. The
			// "Customers/" prefix matches the customersPath set in BuildCustomers.
			for (int i = 0; i < customers.Length; i++) Resources.Register("Customers/" + customers[i], CustomerPrefab(customers[i], i < 2 ? 1 : i < 4 ? 2 : 3, false));
			// A big customer is type 3 with the wide collider; it is registered under the
			// bigCustomersPath prefix.
			Resources.Register("BigCustomers/Big bear", CustomerPrefab("Big bear", 3, true));

			// A floating text in gain or loss colour, with an animator and an AnimationAutoDestroy
			// next to it.
			GameObject effect = Engine.NewPrefab("MoneyChangeEffect");
			var change = effect.AddComponent<MoneyChangeEffect>();
			change.changeTxt = NewText(effect.transform, "MoneyChange");
			change.gainColor = Color.green;
			change.loseColor = Color.red;
			NewAnimator(effect, "MoneyChange", 1f);
			effect.AddComponent<AnimationAutoDestroy>();
			Resources.Register("MoneyChangeEffect", effect);

			Resources.Register("EncyklopediaDescription", DescriptionPrefab());
		}

		// ---------- prefabs ----------

		static SpriteRenderer NewSprite(Transform parent, string name)
		{
			// A child with a SpriteRenderer and a placeholder sprite named after the object; some
			// callers then replace the sprite.
			SpriteRenderer s = Engine.NewObject(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			s.sprite = Placeholder(name);
			return s;
		}

		/// <summary>A one-ingredient dish: BMFoodContainer with the dish sprite and one child "Ingredient" (child 0 "Sprite").</summary>
		static T SingleDish<T>(string name, string part) where T : BMFoodContainer
		{
			// The prefab's own sprite is named after the dish, while its ingredient's sprite gets
			// the dish name plus " sprite".
			GameObject p = Engine.NewPrefab(name);
			p.AddComponent<SpriteRenderer>().sprite = Placeholder(name);
			T dish = p.AddComponent<T>();
			// "Sausage/Fried" splits into type Sausage and state Fried, while "Bowl" has no state
			// and gets Normal. Enum.Parse throws on a name that is not an enum member, so table
			// entries must spell the members exactly.
			string[] ts = part.Split('/');
			BMIngredient ing = Engine.NewObject("Ingredient", p.transform, typeof(BMIngredient)).GetComponent<BMIngredient>();
			ing.type = Enum.Parse<BMIngredient.Type>(ts[0]);
			ing.state = ts.Length > 1 ? Enum.Parse<BMIngredient.State>(ts[1]) : BMIngredient.State.Normal;
			NewSprite(ing.transform, "Sprite").sprite = Placeholder(name + " sprite");
			return dish;
		}

		/// <summary>
		/// Works in two passes. First every one-part dish is made and its ingredient recorded by
		/// part string. Then every multi-part dish is made from those ingredients, so the order of
		/// the table does not matter.
		/// </summary>
		static BMFoodContainer[] BuildDishes()
		{
			var result = new BMFoodContainer[DishTable.Length];
			var singles = new Dictionary<string, BMIngredient>();
			for (int i = 0; i < DishTable.Length; i++)
			{
				string[] parts = DishTable[i].parts.Split(' ');
				if (parts.Length > 1) continue;
				result[i] = SingleDish<BMFoodContainer>(DishTable[i].name, parts[0]);
				// Keyed by the part text, e.g. "Sausage/Fried" maps to the ingredient of dish 4,
				// "Fried sausage".
				singles[parts[0]] = result[i].transform.GetChild(0).GetComponent<BMIngredient>();
			}
			for (int i = 0; i < DishTable.Length; i++)
			{
				string[] parts = DishTable[i].parts.Split(' ');
				if (parts.Length == 1) continue;
				GameObject p = Engine.NewPrefab(DishTable[i].name);
				p.AddComponent<SpriteRenderer>().sprite = Placeholder(DishTable[i].name);
				var dish = p.AddComponent<BMFoodCreator>();
				// Each part of a multi-part dish must also be a one-part dish in the table;
				// otherwise the dictionary lookup throws.
				dish.ingredients = parts.Select(x => singles[x]).ToList();
				// The first part sits at the origin and part k at x = 0.3k − 0.45, y = 0.15. For
				// "Bowl Sausage/Fried YellowFodder": bowl (0, 0), sausage (−0.15, 0.15), kibble
				// (0.15, 0.15).
				dish.rendPos = parts.Select((x, k) => new Vector2(k == 0 ? 0f : 0.3f * k - 0.45f, k == 0 ? 0f : 0.15f)).ToList();
				dish.rendScale = new List<Vector2>();
				dish.rendRotZ = new List<float>();
				// Parts are drawn in table order: 0, 1, 2 …
				dish.orders = parts.Select((x, k) => k).ToList();
				result[i] = dish;
			}
			// Both passes fill result at the table's own index, so every slot is set and each
			// dish's id equals its table index.
			for (int i = 0; i < result.Length; i++) result[i].id = i;
			return result;
		}

		static GameObject CustomerPrefab(string name, int type, bool big)
		{
			GameObject p = Engine.NewPrefab(name);
			// Each customer prefab gets a collider, so a tap on it goes through the mouse path in
			// Tap rather than a button click.
			var c = p.AddComponent<BMCustomer>();
			p.AddComponent<CustomerPlate>();
			var box = p.AddComponent<BoxCollider2D>();
			box.size = big ? new Vector2(5.6f, 2.6f) : new Vector2(2.6f, 2.4f);
			box.offset = big ? new Vector2(2.5f, 0f) : Vector2.zero;       // a big one stands 1 left of its place and covers the next
			c.moveSpeed = 6f;
			c.bodyHeight = bodyHeight;
			c.customerType = type;
			c.bodySprite = NewSprite(p.transform, name + " body");
			c.headSprite = NewSprite(p.transform, name + " head");
			c.eyes = NewSprite(p.transform, "Eyes").gameObject;
			// "Idle" loops; the two looks are one-shot clips given "Idle" as their last argument.
			Animator eyes = NewAnimator(c.eyes, "Idle", 1f);
			eyes.AddClip("Idle", 1f, true);
			eyes.AddClip("Look left", 1f, false, "Idle");
			eyes.AddClip("Look right", 1f, false, "Idle");
			// The same three clip names as added to the eyes animator above.
			c.animationsName = new[] { "Idle", "Look left", "Look right" };
			c.eyesClsed = NewSprite(p.transform, "EyesClosed").gameObject;
			NewAnimator(c.eyesClsed, "Open", 1f).AddClip("Open", 1f, true);
			c.faceSprite = NewSprite(p.transform, "Face");
			// Four face sprites, always in this order: happy, calm, impatient, angry.
			c.faces = new[] { "happy", "calm", "impatient", "angry" }.Select(f => Placeholder(name + " " + f)).ToArray();
			return p;
		}

		/// <summary>
		/// Three ingredient slots, each a background, an image and a lock at the same list index.
		/// The root's Text and View print the description for `show`.
		/// </summary>
		static GameObject DescriptionPrefab()
		{
			GameObject p = Engine.NewPrefab("EncyklopediaDescription");
			p.AddComponent<RectTransform>();
			var d = p.AddComponent<EncyklopediaContentDescription>();
			Transform t = p.transform;
			d.ingredientBG = new List<Image>(); d.ingredientImages = new List<Image>(); d.ingredientLocks = new List<Image>(); d.plusSigns = new List<Text>();
			for (int i = 1; i <= 3; i++)
			{
				d.ingredientBG.Add(NewImage(t, "IngredientBG " + i));
				d.ingredientImages.Add(NewImage(t, "Ingredient " + i));
				d.ingredientLocks.Add(NewImage(t, "IngredientLock " + i));
				// Plus signs go only between slots: two for three slots.
				if (i < 3) d.plusSigns.Add(NewText(t, "Plus " + i, "+"));
			}
			d.dishImage = NewImage(t, "DishImage");
			d.dishLock = NewImage(t, "DishLock");
			d.newRibbon = NewLabel(t, "NewRibbon", "TID_NEW").gameObject;
			p.AddComponent<Text>();
			p.AddComponent<View>().target = d;
			return p;
		}

		// ---------- Loading, Goal, Pause ----------

		static void BuildLoading()
		{
			// Only a screen and its label; the loading logic is in BMLoadingScreen.
			NewLabel(NewScreen<BMLoadingScreen>("Loading").transform, "LoadingLabel", "TID_LOADING");
		}

		static void BuildGoal()
		{
			var goal = NewScreen<BMGoalScreen>("Goal");
			Transform t = goal.transform;
			goal.titleText = NewText(t, "GoalTitle");
			NewLabel(t, "GoalLabel", "TID_GOAL");
			goal.goalText = NewText(t, "GoalMoney");
			// Rests in the looping "Idle" until the popup is played.
			goal.anim = NewAnimator(goal.gameObject, "Idle", 1f);
			goal.anim.AddClip("Idle", 1f, true);
			goal.anim.AddClip("In", 2.5f);                 // the popup comes in, stays, goes out
			// HideEvent fires 0.5 s before CloseEvent, which comes at the end of the 2.5 s clip.
			goal.anim.AddEvent("In", 2f, "HideEvent");
			goal.anim.AddEvent("In", 2.5f, "CloseEvent");
		}

		static void BuildPause()
		{
			var pause = NewScreen<BMPauseScreen>("Pause");
			Transform t = pause.transform;
			NewLabel(t, "PauseTitle", "TID_PAUSE");
			NewButton(t, "ResumeButton", pause.BackButton, "TID_RESUME");
			NewButton(t, "RestartButton", pause.RestartButton, "TID_RESTART");
			NewButton(t, "HomeButton", pause.HomeButton, "TID_HOME");
			// The on and off labels are children of their buttons. Tapping a label such as
			// "MusicOn" finds the Button in its parent, so it presses the music button.
			Transform music = NewButton(t, "MusicButton", pause.MusicButton, "TID_MUSIC").transform;
			pause.musicOn = NewLabel(music, "MusicOn", "TID_ON").gameObject;
			pause.musicOff = NewLabel(music, "MusicOff", "TID_OFF").gameObject;
			Transform sound = NewButton(t, "SoundButton", pause.SoundButton, "TID_SOUND").transform;
			pause.soundsOn = NewLabel(sound, "SoundOn", "TID_ON").gameObject;
			pause.soundsOff = NewLabel(sound, "SoundOff", "TID_OFF").gameObject;
		}

		// ---------- Score, Encyklopedia ----------

		static void BuildScore()
		{
			var score = NewScreen<BMScoreScreen>("Score");
			Transform t = score.transform;
			score.titleText = NewText(t, "ScoreTitle");
			NewLabel(t, "ScoreMoneyLabel", "TID_MONEY");
			score.moneyText = NewText(t, "ScoreMoney");
			NewLabel(t, "ScoreTipLabel", "TID_TIP");
			score.tipText = NewText(t, "ScoreTip");
			NewLabel(t, "ScoreTimeBonusLabel", "TID_TIME_BONUS");
			score.timeBonusTxt = NewText(t, "ScoreTimeBonus");
			NewLabel(t, "ScoreStarsLabel", "TID_STARS");
			// Three empty-star images and three "*" texts, paired by index.
			score.starsEmpty = new GameObject[3];
			score.stars = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				score.starsEmpty[i] = NewImage(t, "ScoreStarEmpty " + (i + 1)).gameObject;
				score.stars[i] = NewText(t, "ScoreStar " + (i + 1), "*").gameObject;
			}
			score.newDish = NewUI("NewDish", t);
			score.newDishImage = NewImage(score.newDish.transform, "NewDishImage");
			// Hidden when built.
			score.newDish.SetActive(false);
			score.newIngredient = NewUI("NewIngredient", t);
			Transform newIngredient = score.newIngredient.transform;
			score.newIngredientText = NewText(newIngredient, "NewIngredientTitle");
			score.ingredientPanel = NewUI("IngredientPanel", newIngredient).GetComponent<RectTransform>();
			score.ingredientIcon = NewImage(score.ingredientPanel, "IngredientIcon");
			score.ingredientName = NewText(score.ingredientPanel, "IngredientName");
			score.ingredientInfoText = NewText(newIngredient, "IngredientInfo");
			NewButton(newIngredient, "ShopButton", score.Shop, "TID_SHOP");
			// One placeholder sprite per nameXML entry, in the same order.
			score.ingredientsSprites = BMEquipmentParam.nameXML.Select(x => Placeholder(x)).ToArray();
			score.playButton = NewButton(t, "NextButton", score.Play, "TID_NEXT").gameObject;
			score.restartButton = NewButton(t, "RestartButton", score.Restart, "TID_RESTART").gameObject;
			score.homeButton = NewButton(t, "HomeButton", score.Home, "TID_HOME").gameObject;
			// Built with no handler; the click goes to a ScoreScreenGoToEncyklopedia component
			// added to the button itself.
			Button encyklopedia = NewButton(t, "EncyclopediaButton", null, "TID_ENCYCLOPEDIA");
			encyklopedia.onClick.AddListener(encyklopedia.gameObject.AddComponent<ScoreScreenGoToEncyklopedia>().Click);
			// One-shot sounds; playOnAwake is off in Audio, so they play only when the score
			// screen starts them.
			score.applause = Audio(score.gameObject, "applause", false);
			score.loseAudio = Audio(score.gameObject, "level_lost", false);
		}

		static AudioSource Audio(GameObject g, string clip, bool loop)
		{
			AudioSource a = g.AddComponent<AudioSource>();
			// Each source gets its own 1-second clip named after the sound; that name is what
			// `show` lists while it plays.
			a.clip = new AudioClip(clip, 1f);
			a.loop = loop;
			a.playOnAwake = false;
			a.outputAudioMixerGroup = SoundsManager.GetSoundSource(SoundsName.menu1).outputAudioMixerGroup; // the Sound group, as every sound
			return a;
		}

		static void BuildEncyklopedia()
		{
			// This scene has its own MenuCard with the shared dish prefabs, just as the Gameplay
			// scene has its own.
			new GameObject("MenuCard").AddComponent<BMMenuCard>().dishes = dishes;
			var screen = NewScreen<EncyklopediaScreen>("Encyklopedia");
			Transform t = screen.transform;
			Text title = NewLabel(t, "EncyklopediaTitle", "TID_ENCYCLOPEDIA");
			NewLabel(t, "DishesLabel", "TID_DISHES");
			NewLabel(t, "IngredientsLabel", "TID_INGREDIENTS");
			var builder = screen.gameObject.AddComponent<EncyklopediaContentBuilder>();
			builder.viewPort = NewUI("Viewport", t).GetComponent<RectTransform>();
			// The visible list area is 600 × 400.
			builder.viewPort.sizeDelta = new Vector2(600f, 400f);
			builder.content = NewUI("Content", builder.viewPort);
			builder.verticalScroll = NewUI("EncyklopediaScrollbar", t, typeof(Scrollbar)).GetComponent<Scrollbar>();
			// the list's ScrollRect: the content hangs from the view's top; the title stands above the list
			// (`drag Viewport EncyklopediaTitle` moves the list up by that distance)
			ScrollRect list = builder.viewPort.gameObject.AddComponent<ScrollRect>();
			list.content = builder.content.GetComponent<RectTransform>();
			// Anchored across the top with a top pivot, so anchoredPosition.y is how far the
			// content has moved up from the view's top edge.
			list.content.anchorMin = new Vector2(0f, 1f);
			list.content.anchorMax = new Vector2(1f, 1f);
			list.content.pivot = new Vector2(0.5f, 1f);
			// Starts with zero size at the top, before the builder adds entries.
			list.content.sizeDelta = Vector2.zero;
			list.content.anchoredPosition = Vector2.zero;
			// Scrolls only vertically, and the scrollbar follows the list.
			list.horizontal = false;
			list.verticalScrollbar = builder.verticalScroll;
			// Every scroll change calls the builder, which ignores the new value.
			list.onValueChanged.AddListener(v => builder.OnScrollingContent());
			((RectTransform)title.transform).anchoredPosition = new Vector2(0f, 400f);
		}

		// ---------- Gameplay ----------

		static void BuildGameplay()
		{
			// Tagged MainCamera so Camera.main finds it; ScreenPos uses it to turn object
			// positions into tap points. It sits at z −10, behind the z 0 plane the devices are
			// placed on.
			var camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 0f, -10f);
			camera.AddComponent<Camera>();
			camera.AddComponent<BMAdjustCameraSizeToResolution>();

			// The Gameplay scene's own menu card, with the dish prefabs made in RegisterGameplay.
			new GameObject("MenuCard").AddComponent<BMMenuCard>().dishes = dishes;
			var r = new GameplayRefs();
			// Made first, because the customer manager and the HUD both attach to it.
			r.canvas = NewUI("Canvas", null).transform;
			// Order matters: the kitchen sets r.money, which BuildCustomers hands to the manager.
			// BuildCustomers sets r.customers, which BuildHud and the GameplayManager use.
			BuildSurroundings();
			r.kitchen = new GameObject("Kitchen").transform;
			BuildKitchen(r.kitchen, r);
			BuildCustomers(r);
			BuildHud(r);

			var manager = new GameObject("GameplayManager").AddComponent<BMGameplayManager>();
			manager.customerManager = r.customers;
			manager.fireworks = new GameObject("Fireworks");
			// Five particle children, named "Firework 1" to "Firework 5".
			for (int i = 1; i <= 5; i++) Engine.NewObject("Firework " + i, manager.fireworks.transform, typeof(ParticleSystem));
			// Last, so every reference in r is set.
			BuildTutorials(r);
		}

		/// <summary>Decorations by the bought levels and the environment, the truck's blurred interior, the table glow.</summary>
		static void BuildSurroundings()
		{
			var deco = new GameObject("Decorations").AddComponent<BMKitchenDecorationManager>();
			// Group wraps one new renderer as an array. Levels makes n placeholders, e.g. "chairs
			// 0" to "chairs 3".
			SpriteRenderer[] Group(string name) { return new[] { NewSprite(deco.transform, name) }; }
			Sprite[] Levels(string name, int n) { return Enumerable.Range(0, n).Select(i => Placeholder(name + " " + i)).ToArray(); }
			deco.environmentRenderer = Group("Environment");
			// Four environments, one sprite each.
			deco.environmentSprite = new[] { "mountains", "amusement park", "beach", "forest" }.Select(x => Placeholder(x)).ToArray();
			deco.chairsRenderer = Group("Chairs"); deco.chairsSprite = Levels("chairs", 4);
			deco.umbrellasRenderer = Group("Umbrellas"); deco.umbrellasSprite = Levels("umbrellas", 4);
			deco.fenceRenderer = Group("Fence"); deco.fenceSprite = Levels("fence", 4);
			deco.plantsRenderer = Group("Flowers"); deco.plantsSprite = Levels("flowers", 4);

			var interior = new GameObject("InteriorCreator").AddComponent<BMInteriorTextureCreator>();
			interior.kitchen = NewSprite(interior.transform, "TruckFront").gameObject;
			interior.interior = NewSprite(interior.transform, "TruckInterior").gameObject;
			interior.interiorRenderer = NewSprite(interior.transform, "BlurredInterior").gameObject;

			var glow = new GameObject("TableGlow").AddComponent<FullTableGlow>();
			// Placed under the table line at y −1, like the table dirt.
			glow.transform.position = new Vector3(0f, -1f, 0f);
			glow.leftGlow = NewSprite(glow.transform, "GlowLeft").gameObject;
			glow.rightGlow = NewSprite(glow.transform, "GlowRight").gameObject;
		}

		// ----- kitchen devices -----

		static BMEquipmentParam Eq(int id) { return BMUserCareer.equipment[id]; }
		/// <summary>
		/// A current level of 0 or more counts as owned.
		/// </summary>
		static bool Has(int id) { return Eq(id).GetCurrentLevel() >= 0; }
		/// <summary>
		/// Truncated, never below 1: 0.5 portions gives 1 device, 2.9 gives 2.
		/// </summary>
		static int Portions(int id) { return Mathf.Max(1, (int)Eq(id).GetPortions()); }
		/// <summary>
		/// The equipment's time when positive, else the given default.
		/// </summary>
		static float PrepareTime(int id, float def) { return Eq(id).GetPrepareTime() > 0f ? Eq(id).GetPrepareTime() : def; }

		/// <summary>A device at (x, y): sprite, 1.1×1.1 collider, the component, a Text with its View; off if its
		/// equipment (eq ≥ 0) is not owned; a new one (unlocked by this level) grows in after the goal popup.</summary>
		static T Device<T>(Transform parent, string name, float x, float y, int eq = -1, BMIngredient.Type? version = null) where T : Component
		{
			// Every device has a 1.1 × 1.1 collider, so taps, drags and rubs land on its centre
			// through the mouse path.
			GameObject g = Engine.NewObject(name, parent, typeof(SpriteRenderer), typeof(BoxCollider2D));
			g.transform.position = new Vector3(x, y, 0f);
			g.GetComponent<SpriteRenderer>().sprite = Placeholder(name);
			g.GetComponent<BoxCollider2D>().size = new Vector2(1.1f, 1.1f);
			T t = g.AddComponent<T>();
			g.AddComponent<Text>();
			// The View writes the device's state into the Text each frame.
			g.AddComponent<View>().target = t;
			if (version != null)
			{
				var v = g.AddComponent<BMIngredientVersion>();              // sprite by the equipment's upgrade
				v.spriteRenderer = g.GetComponent<SpriteRenderer>();
				v.types = new[] { version.Value, version.Value };
				v.sprites = new Sprite[25];
				// Placeholder sprites for upgrades 0–4.
				for (int i = 0; i < 5; i++) v.sprites[i] = Placeholder(name + " upgrade " + i);
			}
			// An unowned device is made inactive, so Find skips it and `tap` reports no active
			// object; it is still returned and kept in the refs.
			if (eq >= 0 && !Has(eq)) g.SetActive(false);
			else if (eq >= 0 && Eq(eq).GetUnlockLevel() == BMUserCareer.currentLevel)
				g.AddComponent<BMKitchenUpgrade>().Init(0.15f * growing++, growEffect);
			return t;
		}
		/// <summary>
		/// Counts growing devices within one kitchen build; BuildKitchen resets it to 0.
		/// </summary>
		static int growing;

		static T[] Row<T>(Transform parent, string name, int count, float x, float y, float dx, int eq) where T : Component
		{
			// Devices named "NAME 1", "NAME 2" …, dx apart along x, all tied to the same
			// equipment.
			return Enumerable.Range(0, count).Select(i => Device<T>(parent, name + " " + (i + 1), x + dx * i, y, eq)).ToArray();
		}

		static Animator Anim(GameObject g, params string[] states)
		{
			// Every listed state becomes a looping 1-second clip.
			Animator a = g.AddComponent<Animator>();
			foreach (string s in states) a.AddClip(s, 1f, true);
			return a;
		}

		static ParticleSystem Smoke(Transform parent, string name)
		{
			return Engine.NewObject(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		}

		static T Creator<T>(Transform parent, string name, float x, float y, int eq, int food, BMIngredient.Type? version = null) where T : Creator
		{
			T c = Device<T>(parent, name, x, y, eq, version);
			// food indexes the dish table; a negative index gives the candy.
			c.food = food >= 0 ? dishes[food] : candy;
			// No tap destinations by default; the bowls and the toaster replace this with their
			// plates.
			c.onClickDestination = new Container[0];
			return c;
		}

		static T Limited<T>(Transform parent, string name, float x, float y, int eq, int food, int max, BMIngredient.Type version) where T : CreatorLimited
		{
			T c = Creator<T>(parent, name, x, y, eq, food, version);
			c.maxAmount = max;
			// The limited creators use the "Fill" and "Empty" states.
			c.anim = Anim(c.gameObject, "Fill", "Empty");
			return c;
		}

		static T Holder<T>(T p, string containerName, params int[] required) where T : Plate
		{
			p.containerName = containerName;
			// The accepted foods, given as dish ids.
			p.requiredDishes = required.Select(d => dishes[d]).ToList();
			// Only a plain "Plate" takes mixed foods; every other holder accepts only identical
			// ones.
			p.onlyIdentical = containerName != "Plate";
			p.layer = 10;
			return p;
		}

		static FryingPan[] Pans(Transform parent, string name, int eq, float x, float y, float dx, string containerName, params int[] raw)
		{
			// One pan per portion. Frying takes the equipment's prepare time (6 s by default), and
			// burning then takes 8 s.
			FryingPan[] pans = Row<FryingPan>(parent, name, Portions(eq), x, y, dx, eq);
			foreach (FryingPan p in pans)
			{
				Holder(p, containerName, raw);
				p.fryingTime = PrepareTime(eq, 6f);
				p.burningTime = 8f;
				p.smokeWhite = Smoke(p.transform, "SmokeWhite");
				p.smokeDark = Smoke(p.transform, "SmokeDark");
			}
			return pans;
		}

		/// <summary>The kitchen: devices of owned equipment, counts and times by their upgrades (portions, prepare
		/// time); the trash, the cleaning cloth, the candies and the money containers are always there.</summary>
		static void BuildKitchen(Transform k, GameplayRefs r)
		{
			// Resets the stagger so growth delays start from 0 in each new Gameplay build.
			growing = 0;
			// counter: money containers, cloth, trash
			r.money = Enumerable.Range(0, placeX.Length).Select(i => Device<MoneyContainer>(k, "MoneyContainer " + (i + 1), placeX[i], -0.4f)).ToArray();
			foreach (MoneyContainer m in r.money) m.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.8f);
			r.cloth = Device<CleaningCloth>(k, "Cloth", -8.5f, -0.5f);
			r.cloth.towelRenderer = r.cloth.GetComponent<SpriteRenderer>();
			r.cloth.towelPrefab = towel;
			// Two dirt spots on the table at x −6.5 and 6.5. Each has looping "Normal" and "Fill"
			// states and a one-shot "Clean" clip that is given "Normal" as its last argument.
			r.cloth.anim = new[] { -6.5f, 6.5f }.Select((x, i) =>
			{
				SpriteRenderer dirt = NewSprite(k, "TableDirt " + (i + 1));
				dirt.transform.position = new Vector3(x, -1f, 0f);
				Animator a = Anim(dirt.gameObject, "Normal", "Fill");
				a.AddClip("Clean", 1f, false, "Normal");
				return a;
			}).ToArray();
			r.trash = Device<Trash>(k, "Trash", 8.5f, -0.5f);
			r.trash.anim = Anim(r.trash.gameObject, "Closed");

			// row 1: plates (bowls go on them)
			r.plates = Row<Plate>(k, "Plate", Portions(BMEquipmentParam.Bowls), -7.5f, -1.7f, 2.5f, BMEquipmentParam.Bowls);
			// Plates accept dish 0 (Bowl), and other foods can be added on top.
			foreach (Plate p in r.plates) Holder(p, "Plate", 0);

			// row 2: milk, bowls, kibbles, frying pans, warmer
			r.milk = Device<JuiceDispenser>(k, "MilkDispenser", -9.2f, -3f, BMEquipmentParam.MilkDispenser, BMIngredient.Type.Milk);
			// Fills in the equipment's time (4 s by default) and turns to spilled milk after 6 s.
			r.milk.prepareTime = PrepareTime(BMEquipmentParam.MilkDispenser, 4f);
			r.milk.overdoneTime = 6f;
			// Fills by itself from equipment level 3 up.
			r.milk.autoPrepare = Eq(BMEquipmentParam.MilkDispenser).GetCurrentLevel() >= 3;
			r.milk.juiceFill = milkFilling;
			// Dish 1 is Milk; dish 6 is Spilled milk.
			r.milk.juiceDone = dishes[1];
			r.milk.juiceOverdone = dishes[6];
			r.milk.layer = 10;
			r.milk.slots = Enumerable.Range(0, Portions(BMEquipmentParam.MilkDispenser)).Select(i =>
			{
				var slot = Engine.NewObject("MilkSlot " + (i + 1), r.milk.transform, typeof(JuiceDispenserSlot)).GetComponent<JuiceDispenserSlot>();
				// Slots sit 0.3 apart around the dispenser's centre, e.g. x −0.3, 0 and 0.3 for
				// three portions.
				slot.transform.localPosition = new Vector3(-0.3f + 0.3f * i, -0.3f, 0f);
				slot.anim = Anim(slot.gameObject, "Inactive", "Active");
				slot.anim.AddClip("Finish", 1f, true);
				// The beep comes half a second into "Finish".
				slot.anim.AddEvent("Finish", 0.5f, "SoundBeep");
				slot.layer = 10;
				return slot;
			}).ToArray();

			// Gives out dish 0 (Bowl), and a tap sends it to the plates.
			r.bowls = Creator<Creator>(k, "Plates", -7.4f, -3f, BMEquipmentParam.Bowls, 0, BMIngredient.Type.Bowl);
			r.bowls.containerName = "Plates";
			r.bowls.onClickDestination = r.plates.Cast<Container>().ToArray();
			r.sauces = new[]
			{
				Limited<SauceCreator>(k, "YellowKibble", -6f, -3f, BMEquipmentParam.YellowFodder, 9, Portions(BMEquipmentParam.YellowFodder), BMIngredient.Type.YellowFodder),
				Limited<SauceCreator>(k, "RedKibble", -3.2f, -3f, BMEquipmentParam.RedFodder, 20, Portions(BMEquipmentParam.RedFodder), BMIngredient.Type.RedFodder),
			};
			foreach (SauceCreator s in r.sauces) s.indicator = NewSprite(s.transform, "RefillIndicator").gameObject;
			// Green kibble is dish 16; the knife indicator loops a "Chop" state.
			r.salad = Limited<Salad>(k, "Salad", -4.6f, -3f, BMEquipmentParam.GreenFodder, 16, Portions(BMEquipmentParam.GreenFodder), BMIngredient.Type.GreenFodder);
			r.salad.knifeIndicator = NewSprite(r.salad.transform, "Knife").gameObject;
			r.salad.knifeIndicatorAnim = Anim(r.salad.knifeIndicator, "Chop");
			// Frying pans accept dish 3 (Sausage) and dish 31 (Meat).
			r.pans = Pans(k, "FryingPan", BMEquipmentParam.FryingPan, -1.6f, -3f, 1.6f, "SausagePan", 3, 31);
			r.warmers = Row<Warmer>(k, "Warmer", Portions(BMEquipmentParam.Warmer), 3.2f, -3f, 1.2f, BMEquipmentParam.Warmer);
			foreach (Warmer w in r.warmers)
			{
				// Warmers accept dish 4 (Fried sausage), 27 (Fish cake) and 32 (Fried meat).
				Holder(w, "Warmer", 4, 27, 32);
				w.anim = Anim(w.gameObject, "Inactive", "Active");
				w.smokeWhite = Smoke(w.transform, "SmokeWhite");
				w.glowEffect = NewSprite(w.transform, "Glow").gameObject;
			}

			// row 3: fridges, toaster and its bone plates, dough and fish pans, ice cream, candies
			r.sausageFridge = Creator<Creator>(k, "SausageFridge", -9.2f, -4.5f, BMEquipmentParam.SausageFridge, 3, BMIngredient.Type.Sausage);
			r.fishFridge = Creator<Creator>(k, "FishFridge", -7.9f, -4.5f, BMEquipmentParam.FishFridge, 12, BMIngredient.Type.Fish);
			r.meatFridge = Creator<Bread>(k, "MeatFridge", -6.6f, -4.5f, BMEquipmentParam.Meat, 31, BMIngredient.Type.Meat);
			r.carrotFridge = Creator<Carrot>(k, "CarrotFridge", -5.3f, -4.5f, BMEquipmentParam.Carrot, 36, BMIngredient.Type.Carrot);
			// One bone plate per toaster portion; each accepts dish 7 (Bone).
			r.bonePlates = Row<BonePlate>(k, "BonePlate", Portions(BMEquipmentParam.Toaster), -2.6f, -4.5f, 1.2f, BMEquipmentParam.Toaster);
			foreach (BonePlate b in r.bonePlates) Holder(b, "BonePlate", 7);
			// Makes dish 7 (Bone) in the equipment's time (8 s by default); after 8 more seconds
			// it becomes dish 8 (Burnt bone).
			r.toaster = Creator<Fryer>(k, "Toaster", -3.8f, -4.5f, BMEquipmentParam.Toaster, 7, BMIngredient.Type.Bone);
			r.toaster.burntFood = dishes[8];
			r.toaster.fryingTime = PrepareTime(BMEquipmentParam.Toaster, 8f);
			r.toaster.burningTime = 8f;
			r.toaster.onClickDestination = r.bonePlates.Cast<Container>().ToArray();
			// These state names are what View reads to print toasting, ready or burnt.
			r.toaster.anim = Anim(r.toaster.gameObject, "Inactive", "Close", "Close 1", "Close 2", "Finish", "Overdone", "Overdone draging");
			r.toaster.smokeWhite = Smoke(r.toaster.transform, "SmokeWhite");
			r.toaster.smokeDark = Smoke(r.toaster.transform, "SmokeDark");
			// Turns dish 12 (Fish) into dish 26 (Fish roll); it has no upgrade sprite.
			r.dough = Creator<CornCake>(k, "Dough", 2.4f, -4.5f, BMEquipmentParam.FishCake, 26);
			r.dough.requiredDishes = dishes[12];
			r.dough.corndogRenderer = NewSprite(r.dough.transform, "Rolls");
			// One sprite per roll count, "1 rolls in dough" upward; View counts rolls by the index
			// of the current sprite.
			r.dough.conrdogSprite = Enumerable.Range(1, Portions(BMEquipmentParam.FishCake)).Select(i => Placeholder(i + " rolls in dough")).ToArray();
			// Fish pans accept dish 26 (Fish roll).
			r.fishPans = Pans(k, "FishPan", BMEquipmentParam.FryingPanFish, 3.8f, -4.5f, 1.4f, "CorndogPan", 26);
			// Makes dish 24 (Ice cream), which becomes dish 25 (Melted ice cream) when overdone.
			r.dessert = Creator<Dessert>(k, "IceCream", 8f, -4.5f, BMEquipmentParam.Dessert, 24, BMIngredient.Type.Dessert);
			r.dessert.overdone = dishes[25];
			r.dessert.anim = Anim(r.dessert.gameObject, "Fill");
			r.dessert.dessert = NewSprite(r.dessert.transform, "IceCreamCup").gameObject;
			r.dessert.spoon = NewSprite(r.dessert.transform, "Spoon").gameObject;
			r.dessert.spoonIndicator = NewSprite(r.dessert.transform, "SpoonIndicator").gameObject;
			r.dessert.spoonIndicatorAnim = Anim(r.dessert.spoonIndicator, "Mix");
			// Equipment −1 keeps the candies active at every level, and food −1 gives the candy.
			r.candies = Limited<Candies>(k, "Candies", 9.3f, -4.5f, -1, -1, BMUserCareer.candyMaxNum, BMIngredient.Type.Gadget);
			GameObject jar = Engine.NewObject("CandyJar", r.candies.transform, typeof(CandyUpgradeManager));
			// One sprite per candy the jar can hold.
			for (int i = 1; i <= BMUserCareer.candyMaxNum; i++) NewSprite(jar.transform, "Candy " + i);
		}

		// ----- customers -----

		static void BuildCustomers(GameplayRefs r)
		{
			var m = new GameObject("CustomerManager").AddComponent<BMCustomerManager>();
			r.customers = m;
			m.moneyContainers = r.money;
			// Customers wait at the four places, enter at x −12 and leave at x 12, all at waitY.
			m.waitPosition = placeX.Select(x => new Vector2(x, waitY)).ToArray();
			m.startPosition = new[] { new Vector2(-12f, waitY) };
			m.endPosition = new[] { new Vector2(12f, waitY) };
			// Match the prefixes under which the customer prefabs are registered in Resources.
			m.customersPath = "Customers";
			m.bigCustomersPath = "BigCustomers";
			// Plain coins first, coins with a tip second.
			m.moneyPrefab = new[] { coins, coinsAndTip };
			m.orderBackground = orderBubble;
			m.gameplayCanvas = r.canvas.gameObject;
			m.customerTimerPrefab = customerTimer;
			// Two non-looping variants per animal and mood.
			AudioSource[] Voices(string name) { return new[] { Audio(m.gameObject, name + " 1", false), Audio(m.gameObject, name + " 2", false) }; }
			m.catVoiceAngry = Voices("cat angry"); m.catVoiceHappy = Voices("cat happy");
			m.dogVoiceAngry = Voices("dog angry"); m.dogVoiceHappy = Voices("dog happy");
			m.bearVoiceAngry = Voices("bear angry"); m.bearVoiceHappy = Voices("bear happy");
			for (int i = 0; i < placeX.Length; i++)
			{
				// Labels float above each waiting place at y waitY + bodyHeight = 2.0. Each shows
				// the customer in its list slot.
				GameObject place = Engine.NewObject("Customer place " + (i + 1), m.transform, typeof(Text));
				place.transform.position = new Vector3(placeX[i], waitY + bodyHeight, 0f);
				var view = place.AddComponent<View>();
				view.target = m;
				view.place = i;
			}
		}

		// ----- HUD -----

		static void BuildHud(GameplayRefs r)
		{
			// Starts hidden; the HUD gets it as its background effect.
			var dim = NewImage(r.canvas, "Dim").gameObject.AddComponent<BackgroundEffect>();   // behind popups
			dim.gameObject.SetActive(false);
			var hud = NewScreen<BMHudScreen>("HUD", r.canvas);
			r.hud = hud;
			Transform t = hud.transform;
			NewLabel(t, "MoneyLabel", "TID_MONEY");
			// Money and customer counts start at "0".
			hud.moneyText = NewText(t, "LevelMoney", "0");
			NewLabel(t, "CustomersLabel", "TID_CUSTOMERS");
			hud.customerText = NewText(t, "Customers", "0");
			hud.progressScore = NewImage(t, "ScoreBar");
			hud.progressTime = NewImage(t, "TimeBar");
			hud.timeIcon = NewImage(t, "TimeIcon").gameObject;
			// Shows the seconds left through View.
			NewText(t, "TimeLeft").gameObject.AddComponent<View>().target = hud;
			for (int i = 0; i < 3; i++)
			{
				hud.starsEmpty[i] = NewImage(t, "StarEmpty " + (i + 1)).gameObject;
				hud.stars[i] = NewText(t, "Star " + (i + 1), "*").gameObject;
			}
			// The only looping sound made here; `show` marks it "(loop)" while it plays.
			hud.moneySound = Audio(hud.gameObject, "coins_counting", true);
			// Kept in the refs for the tutorials.
			r.pauseButton = NewButton(t, "PauseButton", hud.Pause).gameObject;
			NewButton(t, "NextCustomerButton", hud.CallNextCustomer);
			hud.CustomerManager = r.customers;
			hud.backgroundEffect = dim;
			// The frame counter sits on its own Text.
			NewText(t, "FPS").gameObject.AddComponent<HUDFPS>();
		}
	}
}
