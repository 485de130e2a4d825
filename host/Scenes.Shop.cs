// Stand-in for the shop scenes: FoodUpgrade (kitchen equipment, the old decoration list, candies, the oven tutorial)
// and Decoration (decoration card with its levels and previews). A kitchen row is one object holding the KitchenItem
// (toggle of BMEquipmentScreen's list) and the BMEquipmentItem of BMEquipmentScroll; its toggle selects the row in the
// scroll (Active), whose item the upgrade button (BuyUpgradeBtn) buys.
using System;
using System.Linq;
using GalleNo.FoodTruck;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace host
{
	static partial class Scenes
	{
		/// <summary>
		/// Ties each of the two shop scene ids to the builder below that creates that scene's
		/// objects in code.
		/// </summary>
		static partial void RegisterShop()
		{
			SceneManager.RegisterScene(BMScenesList.FoodUpgrade, BuildFoodUpgrade);
			SceneManager.RegisterScene(BMScenesList.Decoration, BuildDecoration);
		}

		/// <summary>
		/// Returns count placeholder sprites named prefix plus index, so ShopSprites("Level", 5)
		/// yields Level0 to Level4, and each sprite's array slot equals its suffix.
		/// </summary>
		static Sprite[] ShopSprites(string prefix, int count)
		{
			var s = new Sprite[count];
			for (int i = 0; i < count; i++) s[i] = Placeholder(prefix + i);
			return s;
		}

		// A row of the list (BMEquipmentItem or BMUpgradeItem): its name ("<row>Name"), marks (arrow, shadow, right shadow), level and icons.
		static void ShopRow(Transform row, int index, out Text name, out Image[] marks, out Image level, out RectTransform icon, out RectTransform iconBG)
		{
			// Rows are 110 units tall and stacked downward by index, so index 3 sits at y = -330;
			// callers pass a running index so later lists continue below earlier ones.
			row.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -110f * index);
			row.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 110f);
			name = NewText(row, row.name + "Name");
			// The order is a contract: callers read [0] as the arrow, [1] as the shadow and [2] as
			// the right shadow.
			marks = new[] { NewImage(row, "Arrow"), NewImage(row, "Shadow"), NewImage(row, "RightShadow") };
			level = NewImage(row, "Level");
			icon = NewImage(row, "Icon").rectTransform;
			iconBG = NewImage(row, "IconBG").rectTransform;
			// The chained assignment gives the icon and its background the same 80 by 80 size.
			icon.sizeDelta = iconBG.sizeDelta = new Vector2(80f, 80f);
		}

		/// <summary>
		/// The order matters. Both scrolls exist before the rows so the row listeners can capture
		/// them, and the equipment rows are filled before the tutorial reads the frying pan's row
		/// from equipmentScroll.items.
		/// </summary>
		static void BuildFoodUpgrade()
		{
			BMEquipmentScreen screen = NewScreen<BMEquipmentScreen>("FoodUpgrade");
			Transform root = screen.transform;
			root.gameObject.AddComponent<UpgradeMenu>();
			BMTutorialEquipment tutorial = NewUI("EquipmentTutorial", root, typeof(BMTutorialEquipment)).GetComponent<BMTutorialEquipment>();
			screen.foodUpgradesText = NewText(root, "FoodUpgradesTitle");
			screen.equipmentUpgradeProgress = NewImage(root, "KitchenProgress");
			NewButton(root, "PlayButton", screen.PlayButton, "TID_PLAY");

			// list: equipment rows (VerticalLayout content), then the decoration rows of the old one-list shop
			ScrollRect scrollRect = NewUI("KitchenScroll", root, typeof(ScrollRect)).GetComponent<ScrollRect>();
			scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 440f);
			Scrollbar scrollbar = NewUI("KitchenScrollbar", root, typeof(Scrollbar)).GetComponent<Scrollbar>();
			// The fake slider and the real scrollbar are linked both ways: slider changes call
			// SendValue, and scrollbar changes call GetValue.
			FakeScrollBar fake = NewUI("ScrollSlider", root, typeof(Slider), typeof(FakeScrollBar)).GetComponent<FakeScrollBar>();
			fake.scBar = scrollbar;
			fake.GetComponent<Slider>().onValueChanged.AddListener(v => fake.SendValue());
			scrollbar.onValueChanged.AddListener(v => fake.GetValue());
			GameObject foodInfo = NewUI("FoodInfo", root);
			GameObject decorationInfo = NewUI("DecorationInfo", root);
			NewLabel(decorationInfo.transform, "DecorationInfoLabel", "TID_DECORATIONS");
			BMDecorationScroll decorationScroll = NewUI("DecorationScroll", root, typeof(BMDecorationScroll)).GetComponent<BMDecorationScroll>();
			BMEquipmentScroll equipmentScroll = NewUI("EquipmentScroll", root, typeof(BMEquipmentScroll)).GetComponent<BMEquipmentScroll>();

			VerticalLayout layout = NewUI("KitchenList", scrollRect.transform, typeof(VerticalLayout)).GetComponent<VerticalLayout>();
			layout.scrollRect = scrollRect;
			scrollRect.content = layout.GetComponent<RectTransform>();
			// The content height is 110 per equipment row, matching the step ShopRow uses: eMax
			// rows of 110 each.
			layout.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 110f * BMEquipmentParam.eMax);
			Sprite[] levels = ShopSprites("Level", 5), icons = ShopSprites("Icon", 6);
			equipmentScroll.items = new BMEquipmentItem[BMEquipmentParam.eMax];
			for (int i = 0; i < BMEquipmentParam.eMax; i++)
			{
				// A per-iteration copy, because a lambda capturing the loop variable i would see
				// its final value eMax when the toggle fires.
				int id = i;
				// Only switching a toggle on selects its row in the scroll; switching it off does
				// nothing.
				Toggle toggle = NewToggle(layout.transform, BMEquipmentParam.nameXML[i], false, on => { if (on) equipmentScroll.Active(id); });
				KitchenItem kitchenItem = toggle.gameObject.AddComponent<KitchenItem>();
				kitchenItem.equipmentId = i;
				// The KitchenItem and the BMEquipmentItem share one GameObject, and items[i] holds
				// equipment id i, so the scroll index and the equipment id agree.
				BMEquipmentItem item = equipmentScroll.items[i] = toggle.gameObject.AddComponent<BMEquipmentItem>();
				item.equipmentParamID = i;
				// The out arguments write straight into the item's fields. Only the marks array
				// stays local and is spread over three fields on the next line.
				ShopRow(toggle.transform, i, out item.name, out Image[] marks, out item.upgradeLevel, out item.icon, out item.iconBG);
				item.activeArrow = marks[0]; item.activeShadow = marks[1]; item.rightShadow = marks[2];
				item.upgradeLevelSprite = levels;
				item.upgradeIcon = icons;
				item.icon.GetComponent<Image>().sprite = icons[1];
				item.newEquipment = NewLabel(toggle.transform, "New", "TID_NEW").gameObject;
				// Row 0 serves as both the screen's first item and its tutorial item.
				if (i == 0) screen.firstItem = screen.tutorialItem = kitchenItem;
			}
			screen.verticalLayout = layout;

			Transform decorationList = NewUI("DecorationList", scrollRect.transform).transform;
			Sprite[] decorationLevels = ShopSprites("Level", 4), decorationIcons = ShopSprites("DecorationIcon", 4);
			decorationScroll.items = new BMUpgradeItem[BMDecorationParam.eMax];
			for (int i = 0; i < BMDecorationParam.eMax; i++)
			{
				int id = i;
				// Decoration rows are plain buttons, so every click calls Active again. The
				// equipment toggles call it only when switched on.
				Button button = NewButton(decorationList, "Decoration" + BMDecorationParam.nameXML[i], () => decorationScroll.Active(id));
				BMUpgradeItem item = decorationScroll.items[i] = button.gameObject.AddComponent<BMUpgradeItem>();
				item.decorationParamID = i;
				// Offsetting the index by eMax places these rows directly below the equipment rows
				// in the same scroll content.
				ShopRow(button.transform, BMEquipmentParam.eMax + i, out item.name, out Image[] marks, out item.upgradeLevel, out RectTransform icon, out RectTransform iconBG);
				item.activeArrow = marks[0]; item.activeShadow = marks[1]; item.rightShadow = marks[2];
				// The item expects arrays, so the single icon and background from ShopRow are
				// wrapped as one-element arrays.
				item.icon = new[] { icon };
				item.iconBG = new[] { iconBG };
				item.upgradeLevelSprite = decorationLevels;
				item.upgradeIcon = decorationIcons;
				// An empty array, not null, so the item has no available-level icons.
				item.availableIcon = new Image[0];
			}

			// Both scrolls share one pair of info panels, one scroll rect and one scrollbar. The
			// two lines after these wire each scroll to the other, so either one can reach its
			// counterpart.
			equipmentScroll.infoBG_food = decorationScroll.infoBG_food = foodInfo;
			equipmentScroll.infoBG_decoration = decorationScroll.infoBG_decoration = decorationInfo;
			equipmentScroll.scrollRect = decorationScroll.scrollRect = scrollRect;
			equipmentScroll.scrollBar = decorationScroll.scrollBar = scrollbar;
			equipmentScroll.decorationScroll = decorationScroll;
			decorationScroll.equipmentScroll = equipmentScroll;

			// the kitchen's upgrade button and the candies
			Button upgrade = NewButton(foodInfo.transform, "UpgradeButton", null, "TID_UPGRADE");
			// The button is created without an action. BuyUpgrade is attached only after the
			// BuyUpgradeBtn component exists, because its method must be on a live instance.
			BuyUpgradeBtn buy = upgrade.gameObject.AddComponent<BuyUpgradeBtn>();
			// The upgrade button buys from the equipment scroll that the kitchen toggles select.
			buy.scroll = equipmentScroll;
			buy.priceText = NewText(upgrade.transform, "UpgradePrice");
			upgrade.onClick.AddListener(buy.BuyUpgrade);
			Button candy = NewButton(root, "BuyCandy", null, "TID_BUY");
			BuyCandyBtn candyBtn = candy.gameObject.AddComponent<BuyCandyBtn>();
			candy.onClick.AddListener(candyBtn.BuyCandy);
			candyBtn.priceText = NewText(candy.transform, "CandyPrice");
			// The upgrade button keeps a reference to the candy button, linking the two purchase
			// controls.
			buy.candyButton = candyBtn;
			candyBtn.fillBar = NewUI("CandyBar", candy.transform).transform;
			// One image per candy slot, named from Candy1 up to Candy followed by candyMaxNum.
			for (int i = 0; i < BMUserCareer.candyMaxNum; i++) NewImage(candyBtn.fillBar, "Candy" + (i + 1));

			// first visit's hint, and the frying pan ("oven") tutorial that BMInfoScreen starts
			screen.tutorialInfo = NewButton(root, "TutorialInfo", screen.CloseTutorialInfo, "TID_TUTORIAL_SHOP_2").gameObject;
			tutorial.scrollbar = scrollbar;
			tutorial.scrollRect = scrollRect;
			tutorial.upgradeButton = upgrade;
			// The tutorial targets the frying pan. Its transform comes from the row built in the
			// equipment loop, so that loop must run first.
			tutorial.selectOvenID = BMEquipmentParam.FryingPan;
			tutorial.matT = equipmentScroll.items[BMEquipmentParam.FryingPan].transform;
			tutorial.ovenSelectCard = NewUI("OvenSelectCard", root);
			tutorial.ovenSelectCardText = NewText(tutorial.ovenSelectCard.transform, "OvenSelectCardText");
			tutorial.handT = NewImage(tutorial.ovenSelectCard.transform, "TutorialHand").transform;
			tutorial.tapT = NewImage(tutorial.ovenSelectCard.transform, "TutorialTap").transform;
			tutorial.ovenUpgrade = NewUI("OvenUpgrade", root);
			tutorial.ovenUpgradeText = NewText(tutorial.ovenUpgrade.transform, "OvenUpgradeText");
			tutorial.congratulationScreen = NewButton(root, "EquipmentCongratulation", tutorial.HideCongratulation).gameObject;
			tutorial.congratulationBuyText = NewText(tutorial.congratulationScreen.transform, "EquipmentCongratulationText");
		}

		/// <summary>
		/// Builds the decoration screen: a title, a progress image, a play button, one card with
		/// its level icons and previews, a toggle list of decorations sharing that card, and the
		/// tutorial's hint and congratulation screens.
		/// </summary>
		static void BuildDecoration()
		{
			BMDecorationScreen screen = NewScreen<BMDecorationScreen>("Decoration");
			Transform root = screen.transform;
			BMTutorialDecoration tutorial = NewUI("DecorationTutorial", root, typeof(BMTutorialDecoration)).GetComponent<BMTutorialDecoration>();
			NewLabel(root, "DecorationsTitle", "TID_DECORATIONS");
			screen.decorationUpgradeProgress = NewImage(root, "InteriorProgress");
			NewButton(root, "PlayButton", screen.PlayButton, "TID_PLAY");

			// the card: one icon a level (tap = preview, or choose an owned one), upgrade button with the price, previews
			DecorationCard card = NewUI("DecorationCard", root, typeof(DecorationCard)).GetComponent<DecorationCard>();
			card.upgradeButton = NewButton(card.transform, "UpgradeButton", card.UpgradeAction, "TID_UPGRADE");
			// A second listener also reports every upgrade press to the static
			// BMTutorialDecoration.UpgradeButton.
			card.upgradeButton.onClick.AddListener(BMTutorialDecoration.UpgradeButton);
			card.price = NewText(card.upgradeButton.transform, "UpgradePrice");
			card.coins = NewImage(card.upgradeButton.transform, "Coins");
			card.upgrades = new System.Collections.Generic.List<DecorationUpgradeIcon>();
			// Four levels are hard-coded here, matching the four previews per category made below.
			for (int i = 0; i < 4; i++)
			{
				// A per-iteration copy, so each icon's lambda passes its own level (0 to 3) rather
				// than the loop's final value.
				int level = i;
				Button b = NewButton(card.transform, "Upgrade" + i, () => card.SelectUpgrade(level));
				DecorationUpgradeIcon icon = b.gameObject.AddComponent<DecorationUpgradeIcon>();
				icon.activeMark = NewImage(b.transform, "InUse").gameObject;
				card.upgrades.Add(icon);
			}
			Transform preview = NewUI("Preview", card.transform).transform;
			// A small factory that makes four preview images named n0 to n3 under Preview. For
			// example, "WallPreview" yields WallPreview0 to WallPreview3.
			Func<string, GameObject[]> previews = n => new[] { 0, 1, 2, 3 }.Select(i => NewImage(preview, n + i).gameObject).ToArray();
			card.environmentUpgrades = previews("WallPreview");
			card.chairsUpgrades = previews("ChairsPreview");
			card.umbrellasUpgrades = previews("UmbrellasPreview");
			card.fenceUpgrades = previews("FencePreview");
			card.plantsUpgrades = previews("FlowersPreview");

			Transform list = NewUI("DecorationList", root).transform;
			for (int i = 0; i < BMDecorationParam.eMax; i++)
			{
				// The toggle has no callback of its own. Its DecorationItem carries the decoration
				// id and the shared card instead.
				Toggle toggle = NewToggle(list, "Decoration" + BMDecorationParam.nameXML[i], false, null, BMDecorationParam.name[i]);
				DecorationItem item = toggle.gameObject.AddComponent<DecorationItem>();
				item.decorationId = i;
				item.card = card;
				// The first decoration row is stored as the screen's first item.
				if (i == 0) screen.firstItem = item;
			}

			screen.tutorialInfo = NewButton(root, "TutorialInfo", screen.CloseTutorialInfo, "TID_TUTORIAL_SHOP_2").gameObject;
			// The congratulation screen is itself a button whose press calls HideCongratulation.
			tutorial.congratulationScreen = NewButton(root, "DecorationCongratulation", tutorial.HideCongratulation).gameObject;
			tutorial.congratulationBuyText = NewText(tutorial.congratulationScreen.transform, "DecorationCongratulationText");
		}
	}
}
