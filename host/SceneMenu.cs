// The MenuScene builder: the menu, its windows and the children that their scripts look up.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Kit.Obj gives every object a RectTransform, so the Transform returned here can be cast to
	/// RectTransform, as the window fields below do. Passing active false makes the object start
	/// hidden, and its children with it.
	/// </summary>
	static Transform UI(string name, Transform parent, bool active = true) => Kit.Obj(name, parent, active).transform;
	/// <summary>
	/// Like every builder here, it goes through Kit. Kit.Wire later looks in Kit's list of made
	/// objects for the scene's one component of a field's type.
	/// </summary>
	static Image Img(string name, Transform parent) => Kit.Add<Image>(name, parent);
	static Text Txt(string name, Transform parent) => Kit.Add<Text>(name, parent);

	/// <summary>An image with a press handler, a level bar under child 0 and a lock at child 1 (a skill slot).</summary>
	static Image Skill(string name, Transform parent)
	{
		var img = Img(name, parent);
		img.gameObject.AddComponent<ButtonStateManager>();
		// Because of this creation order, levelFrame is child 0 and lock is child 1, with the
		// state text as child 2. Adding a child ahead of them shifts the indexes the summary
		// names.
		Img("level", UI("levelFrame", img.transform));
		UI("lock", img.transform);
		Txt("state", img.transform);
		return img;
	}

	/// <summary>A holder of a drone's four images: base, body, core, propeller.</summary>
	static Transform DroneImages(string name, Transform parent)
	{
		var slot = UI(name, parent);
		slot.gameObject.AddComponent<LayoutElement>();
		// The images become children 0 to 3 in this order, base first and propeller last.
		foreach (var part in new[] { "base", "body", "core", "propeller" }) Img(part, slot);
		return slot;
	}

	/// <summary>A pager: a ScrollRect with its snap and a content holding one screen per item.</summary>
	static ScrollerSnap Pager(string name, Transform parent, int screens, Func<int, Transform, Transform> screen)
	{
		var go = Kit.Obj(name, parent);
		go.AddComponent<ScrollRect>();
		var snap = go.AddComponent<ScrollerSnap>();
		// The screen count matches the children built below. droneShopPager, for one, gets 16
		// screens and 16 drone_i children under content.
		snap.Screens = screens;
		snap.ScreenWidth = 600;
		// MainScrollRect holds the content object itself, not the ScrollRect component added
		// above. Each screen is built under its transform, and the value the screen callback
		// returns is not used.
		snap.MainScrollRect = Kit.Obj("content", go.transform);
		for (int i = 0; i < screens; i++) screen(i, snap.MainScrollRect.transform);
		return snap;
	}

	static Camera MainCamera()
	{
		var cam = Kit.Add<Camera>("Main Camera");
		// Camera.main looks for this tag. Commands' tap, and touch on an object, place their
		// screen points through Camera.main, so without the tag those commands fail.
		cam.tag = "MainCamera";
		// At z = -10 the camera stands in front of the objects built at z = 0.
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	static void Menu()
	{
		// Drops entries of destroyed objects from Kit's list so it does not grow from one scene
		// build to the next. Kit.Existing skips such entries anyway.
		Kit.Clear();
		Singletons();
		MainCamera();
		// Everything but the camera is built under this object, so the WireAll and Buttons calls
		// at the end reach every component made here.
		var menu = Kit.Add<MenuSceneScript>("Menu");
		var root = menu.transform;
		menu.isUsingRealPayments = true;

		var splash = UI("splashScreen", root);
		var splashImages = UI("images", splash);
		UI("ipad", splashImages); UI("phone", splashImages);
		menu.splashScreen = splash.gameObject;
		menu.fadeScript = Kit.Add<FadeOutScript>("fade", root, false);
		menu.fadeScript.time = 1;
		menu.fadeScript.gameObject.AddComponent<Image>();
		menu.fadeScript.gameObject.AddComponent<CanvasGroup>();
		menu.mapEnvironmentParent = UI("environments", root);
		for (int i = 0; i < 5; i++) UI("environment_" + i, menu.mapEnvironmentParent);

		// The main window's buttons: 3 is the training battle, 4 to 8 the menu's other buttons.
		var main = UI("mainWindow", root);
		menu.mainWindow = (RectTransform)main;
		// Built in order, main's child k is mainButton_k. The button animations further down take
		// children 4 to 7 by index.
		for (int i = 0; i < 9; i++) { var b = Kit.Add<Button>("mainButton_" + i, main); b.gameObject.AddComponent<Image>(); Img("icon", b.transform); }

		// The header: the name sits on a button beside the shop button.
		var header = UI("header", root);
		var nameButton = Kit.Add<Button>("btnName", header);
		menu.txtHeaderName = Txt("txtHeaderName", nameButton.transform);
		// No menu field holds the shop button. Kit.Buttons later gives it an Image and a caption,
		// while the name button already has a Text child and gets an Image only.
		Kit.Add<Button>("btnShop", header);
		foreach (var field in new[] { "txtHeaderRank", "txtHeaderPoints", "txtHeaderWins", "txtHeaderLosses", "txtPlayerBolts", "txtPlayerNuts", "txtPlayerPropellers" })
		{
			var txt = Txt(field, header);
			txt.gameObject.AddComponent<RollingNumberEffect>();
			// The field is looked up by name among MenuSceneScript's public fields. A name with no
			// such field makes GetField return null, and the build stops on SetValue.
			typeof(MenuSceneScript).GetField(field).SetValue(menu, txt);
		}

		menu.registerWindow = (RectTransform)UI("registerWindow", root, false);
		// Commands' set types into these. For example, set
		// MenuSceneScript.txtRegisterNickname.text pilot resolves the field to this InputField,
		// then its text property, and assigns pilot. This works even while registerWindow is
		// hidden, since Resolve reads fields, not active objects.
		menu.txtRegisterNickname = Kit.Add<InputField>("txtRegisterNickname", menu.registerWindow);
		menu.txtRegisterPassword = Kit.Add<InputField>("txtRegisterPassword", menu.registerWindow);
		menu.txtStatus = Txt("txtStatus", menu.registerWindow);
		menu.btnRegister = Kit.Add<Button>("btnRegister", menu.registerWindow);
		menu.txtRegisterButtonText = Txt("txtRegisterButtonText", menu.btnRegister.transform);

		menu.multiplayerWindow = (RectTransform)UI("multiplayerWindow", root, false);
		menu.txtMultiplayerStatus = Txt("txtMultiplayerStatus", menu.multiplayerWindow);
		menu.txtMultiplayerEstimatedTime = Txt("txtMultiplayerEstimatedTime", menu.multiplayerWindow);
		// The four opponent texts sit under this object, so hiding it hides them together.
		menu.multiplayerOpponentInfoParent = UI("opponentInfo", menu.multiplayerWindow).gameObject;
		menu.txtMultiplayerOpponentName = Txt("txtMultiplayerOpponentName", menu.multiplayerOpponentInfoParent.transform);
		menu.txtMultiplayerOpponentRank = Txt("txtMultiplayerOpponentRank", menu.multiplayerOpponentInfoParent.transform);
		menu.txtMultiplayerOpponentWins = Txt("txtMultiplayerOpponentWins", menu.multiplayerOpponentInfoParent.transform);
		menu.txtMultiplayerOpponentLosses = Txt("txtMultiplayerOpponentLosses", menu.multiplayerOpponentInfoParent.transform);
		menu.multiplayerDroneImagesParent = DroneImages("opponentDrone", UI("opponentDroneFrame", menu.multiplayerWindow));

		// Leaderboards: a scroll view whose first child holds the rows.
		menu.leaderBoardWindow = (RectTransform)UI("leaderBoardWindow", root, false);
		menu.leaderBoardScrollview = Rows("leaderBoardScrollview", menu.leaderBoardWindow, 50, menu).gameObject;
		menu.dailyLeaderBoardWindow = (RectTransform)UI("dailyLeaderBoardWindow", root, false);
		var daily = Rows("dailyLeaderBoardScrollview", menu.dailyLeaderBoardWindow, 50, menu);
		menu.dailyLeaderBoardScrollview = daily.gameObject;
		// Rows builds box as the view's first child, so GetChild(0) is the object holding the 50
		// daily rows.
		var box = daily.GetChild(0);
		box.gameObject.AddComponent<VerticalLayoutGroup>();
		box.gameObject.AddComponent<ContentSizeFitter>();
		menu.dailyScrollerOptimization = box.gameObject.AddComponent<ScrollerOptimization>();
		menu.dailyScrollerOptimization.scrollViewRect = (RectTransform)daily;
		menu.dailyRanklistPrizes = Enumerable.Range(0, 3).Select(i => Txt("prize_" + i, menu.dailyLeaderBoardWindow)).ToArray();

		// Maps: four arenas with progress bars under a text, thresholds beside a marker.
		menu.mapsWindow = (RectTransform)UI("mapsWindow", root, false);
		menu.allMapsProgressImages = new Image[4]; menu.txtsMapsThresholds = new Text[4]; menu.txtsMapsUnlockBonuses = new Text[4];
		menu.mapPowerUpsParents = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			// Each map is a Text whose children are progressFrame, thresholds, bonus and powerUps,
			// in that order. Inside thresholds, the current marker comes before the threshold
			// text.
			var map = Txt("map_" + i, menu.mapsWindow);
			menu.allMapsProgressImages[i] = Img("progress", UI("progressFrame", map.transform));
			var thresholds = UI("thresholds", map.transform);
			UI("current", thresholds);
			menu.txtsMapsThresholds[i] = Txt("threshold", thresholds);
			menu.txtsMapsUnlockBonuses[i] = Txt("bonus", map.transform);
			menu.mapPowerUpsParents[i] = UI("powerUps", map.transform);
			for (int j = 0; j < 16; j++) Img("powerUp_" + j, menu.mapPowerUpsParents[i]).gameObject.SetActive(false);
		}
		menu.mapsScrollerSnap = Pager("mapsPager", menu.mapsWindow, 5, (i, content) => UI("arena_" + i, content));
		menu.mapsDroneItems = Enumerable.Range(0, 16).Select(i =>
		{
			var item = Kit.Add<ArenaDroneItemScript>("arenaDrone_" + i, menu.mapsWindow);
			item.droneImagesParent = DroneImages("images", item.transform);
			item.powerUpsParent = UI("powerUps", item.transform);
			for (int j = 0; j < 6; j++) { var p = Img("powerUp_" + j, item.powerUpsParent); UI("custom", p.transform); }
			return item;
		}).ToArray();

		menu.txtCratesChestText = Txt("txtCratesChestText", root);
		menu.txtCratesChestText.gameObject.AddComponent<RollingNumberEffect>();
		// These are sixteen sprites named after PowerUpType values 0 to 15. For a value the enum
		// has no member for, ToString gives the number itself.
		menu.allPowerUpsSprites = Enumerable.Range(0, 16).Select(i => new Sprite { name = ((PowerUpType)i).ToString() }).ToArray();
		// Children 4 to 7 of main, that is mainButton_4 to mainButton_7, each get an Animator;
		// mainButton_8 gets none.
		menu.mainButtonAnimations = Enumerable.Range(0, 4).Select(i => main.GetChild(4 + i).gameObject.AddComponent<Animator>()).ToArray();

		// Drone shop and garage: a pager screen per drone, each holding the drone's four images.
		menu.dronesShopWindow = UI("dronesShopWindow", root, false).gameObject;
		menu.droneShopScrollerSnap = Pager("droneShopPager", menu.dronesShopWindow.transform, 16, (i, content) => DroneImages("drone_" + i, content));
		menu.imgDroneShopSkills = Enumerable.Range(0, 6).Select(i => Skill("skill_" + i, menu.dronesShopWindow.transform)).ToArray();
		menu.btnDroneShopSelect = Kit.Add<Button>("btnDroneShopSelect", menu.dronesShopWindow.transform);
		Txt("text", menu.btnDroneShopSelect.transform);
		menu.dronesGarageWindow = UI("dronesGarageWindow", root, false).gameObject;
		var garage = menu.dronesGarageWindow.transform;
		menu.droneGarageScrollerSnap = Pager("droneGaragePager", garage, 16, (i, content) => DroneImages("drone_" + i, content));
		menu.imgDroneGarageSkills = Enumerable.Range(0, 6).Select(i => Skill("skill_" + i, garage)).ToArray();
		// Bodies and bases get 21 screens each, every screen a LayoutElement holder with one
		// image.
		menu.smallBodiesScrollerSnap = Pager("bodiesPager", garage, 21, (i, content) => { var s = UI("body_" + i, content); s.gameObject.AddComponent<LayoutElement>(); Img("image", s); return s; });
		menu.smallBasesScrollerSnap = Pager("basesPager", garage, 21, (i, content) => { var s = UI("base_" + i, content); s.gameObject.AddComponent<LayoutElement>(); Img("image", s); return s; });
		// A part's buy panel: its price, then its buy button.
		menu.smallBaseBuyParent = UI("smallBaseBuy", garage).gameObject;
		// Under each buy panel, priceFrame with its price text is child 0, and the buy button with
		// its text is child 1.
		Txt("price", UI("priceFrame", menu.smallBaseBuyParent.transform)); Txt("text", Kit.Add<Button>("buy", menu.smallBaseBuyParent.transform).transform);
		menu.smallBodyBuyParent = UI("smallBodyBuy", garage).gameObject;
		Txt("price", UI("priceFrame", menu.smallBodyBuyParent.transform)); Txt("text", Kit.Add<Button>("buy", menu.smallBodyBuyParent.transform).transform);
		menu.txtDroneGarageSelectButton = Txt("txtDroneGarageSelectButton", Kit.Add<Button>("btnDroneGarageSelect", garage).transform);
		foreach (var kind in new[] { "Power", "Speed" })
		{
			var panel = UI("upgrade" + kind, garage);
			var buttonFrame = UI("buttonFrame", panel);
			UI("full", panel);
			// The field name is built from the kind, e.g. txtUpgradePowerLevelNextBtn for Power.
			// The text sits in buttonFrame, child 0 of the panel, with full as child 1.
			typeof(MenuSceneScript).GetField("txtUpgrade" + kind + "LevelNextBtn").SetValue(menu, Txt("txtUpgrade" + kind + "LevelNextBtn", buttonFrame));
		}
		menu.customPowerUpsWindow = (RectTransform)UI("customPowerUpsWindow", root, false);
		menu.customPowerUpsParent = UI("customPowerUps", menu.customPowerUpsWindow);
		// These seventeen slots get the same children as Skill's (levelFrame, lock, state). Here,
		// though, the ButtonStateManager is added before the Image.
		for (int i = 0; i < 17; i++)
		{
			var b = Kit.Add<ButtonStateManager>("custom_" + i, menu.customPowerUpsParent);
			b.gameObject.AddComponent<Image>();
			Img("level", UI("levelFrame", b.transform)); UI("lock", b.transform); Txt("state", b.transform);
		}

		menu.powerUpsWindow = (RectTransform)UI("powerUpsWindow", root, false);
		menu.powerUpItems = Enumerable.Range(0, 16).Select(i => Kit.Add<PowerUpItem>("powerUpItem_" + i, menu.powerUpsWindow)).ToArray();
		menu.powerUpButtons = Enumerable.Range(0, 16).Select(i => { var b = Kit.Add<ButtonStateManager>("powerUpButton_" + i, menu.powerUpsWindow); b.gameObject.AddComponent<Image>(); return b; }).ToArray();
		menu.helpPopups = Enumerable.Range(0, 4).Select(i => UI("help_" + i, menu.powerUpsWindow, false).gameObject).ToArray();

		menu.shopWindow = UI("shopWindow", root, false).gameObject;
		menu.shopWindow.AddComponent<ScrollRect>();
		// A toolbox's price sits two levels under its button.
		menu.shopToolboxes = Enumerable.Range(0, 2).Select(i =>
		{
			var item = Kit.Add<ShopItemsScript>("toolbox_" + i, menu.shopWindow.transform);
			var button = Kit.Add<Button>("button", item.transform);
			button.gameObject.AddComponent<Image>();
			// The price text is two levels down: button, then priceFrame. Kit.Buttons still finds
			// it among the button's children and adds no caption.
			item.txtPrice = Txt("txtPrice", UI("priceFrame", button.transform));
			return item;
		}).ToArray();
		// Battery packs get no children here; any unset fields of the game's component types are
		// left to WireAll at the end.
		menu.shopBatteryPacks = Enumerable.Range(0, 6).Select(i => Kit.Add<ShopItemsScript>("batteryPack_" + i, menu.shopWindow.transform)).ToArray();
		// ToolboxWindow, shared with the arena builders, makes each one a hidden window with four
		// rolling numbers under items.
		foreach (var field in new[] { "freeTimerToolboxWindow", "cratesToolboxWindow", "doubleToolboxWindow" })
			typeof(MenuSceneScript).GetField(field).SetValue(menu, ToolboxWindow(field, root));

		menu.achievementsWindow = (RectTransform)UI("achievementsWindow", root, false);
		menu.achievementsWindow.gameObject.AddComponent<ScrollRect>();
		for (int i = 0; i < 8; i++) Kit.Add<AchievementUIItem>("achievement_" + i, menu.achievementsWindow);

		menu.friendsWindow = (RectTransform)UI("friendsWindow", root, false);
		menu.facebookItems = Enumerable.Range(0, 20).Select(i =>
		{
			// Friend items start hidden. Each battle button calls its own item's OnBattleClicked
			// when clicked, bound here as the scene would bind it.
			var item = Kit.Add<UIFacebookFriendItem>("friend_" + i, menu.friendsWindow, false);
			item.btnBattle = Kit.Add<Button>("btnBattle", item.transform);
			item.btnBattle.gameObject.AddComponent<Image>();
			item.txtBattleButton = Txt("txtBattleButton", item.btnBattle.transform);
			item.btnBattle.onClick.AddListener(item.OnBattleClicked);
			return item;
		}).ToArray();

		menu.challengedPopup = Kit.Add<Animator>("challengedPopup", root, false);
		menu.noFriendsText = UI("noFriendsText", menu.friendsWindow, false).gameObject;
		menu.friendsScroller = UI("friendsScroller", menu.friendsWindow, false).gameObject;

		menu.settingsWindow = (RectTransform)UI("settingsWindow", root, false);
		foreach (var field in new[] { "txtSettingsFacebookButton", "txtSettingsVibrationsButton" })
		{
			var button = Kit.Add<Button>(field + "Frame", menu.settingsWindow);
			button.gameObject.AddComponent<Image>();
			// Each button is named after its text field plus Frame, with the text as its child, so
			// Kit.Buttons adds no caption.
			typeof(MenuSceneScript).GetField(field).SetValue(menu, Txt(field, button.transform));
		}

		var profile = Kit.Add<PlayerProfileWindow>("profileWindow", root, false);
		menu.profileWindow = profile;
		profile.imgStatus = Img("imgStatus", profile.transform).transform;
		UI("online", profile.imgStatus);
		profile.imgSupportedPowerUps = Enumerable.Range(0, 6).Select(i => Skill("skill_" + i, profile.transform)).ToArray();
		profile.droneParent = DroneImages("drone", profile.transform);
		// Its close button's click hides the window, as the scene binds it.
		Kit.Add<Button>("btnClose", profile.transform).onClick.AddListener(() => profile.gameObject.SetActive(false));

		var purchaser = Kit.Add<Purchaser>("Purchaser", root);
		purchaser.menuScript = menu;
		// Popups and dialogs start hidden; the sliders call the menu as the scene binds them.
		Kit.Hidden(menu, root, "noAddScreen", "sellDroneDialog", "versionMissmatchDialog", "serverMaintenanceScreen", "dailyRewardLeaderboardWonWindow",
			"newMapRewardWindow", "customizationScreen", "friendsHintScreen", "multiplayerHand", "tutorialPowerUpHandOne", "tutorialPowerUpHandTwo",
			"tutorialPowerUpHandThree", "menuNamesHints", "tutorialPopups", "chooseServer", "unclaimedAchievement", "newMapUnlockedNotification");
		// The reward windows' amounts, the custom power-up's confirm button and the garage's tabs (stats, wings, bases, upgrades).
		menu.rlnDailyRewardLeaderboard = Txt("rlnDailyRewardLeaderboard", menu.dailyRewardLeaderboardWonWindow.transform).gameObject.AddComponent<RollingNumberEffect>();
		// This text is created under newMapRewardWindow, which the Kit.Hidden call above has just
		// made, so that call must come first.
		menu.rlnNewMapRewardRollingText = Txt("rlnNewMapRewardRollingText", menu.newMapRewardWindow.transform).gameObject.AddComponent<RollingNumberEffect>();
		menu.btnSelectCustomPowerUp = Img("btnSelectCustomPowerUp", menu.customPowerUpsWindow).gameObject.AddComponent<ButtonStateManager>();
		var tabs = Enumerable.Range(0, 4).Select(i =>
		{
			var tab = Img("tab_" + i, garage).gameObject.AddComponent<ButtonStateManager>();
			tab.OnClickDown = new UnityEngine.Events.UnityEvent();
			// Each lambda has its own i from Select, so tab_2's press calls
			// OnDroneGarageChangeTab(2). OnClickDown gets a new UnityEvent first, so the listener
			// has an event to join.
			tab.OnClickDown.AddListener(() => menu.OnDroneGarageChangeTab(i));
			return tab;
		}).ToArray();
		// Only tabs 0 and 1 go into fields; tabs 2 and 3 are reached through their listeners
		// alone.
		menu.btnDroneGarageStatsTab = tabs[0];
		menu.wingsTabButton = tabs[1];
		// WireAll runs after every field above is set, so it skips those and fills only the empty
		// fields of the game's own component types. A field whose type has exactly one live
		// component in Kit's list gets that one. Otherwise it gets a new child holding a fresh
		// component, which is itself wired in turn.
		Kit.WireAll(root);
		// This runs after WireAll, so components WireAll created also get their empty Button
		// fields filled. It then gives every Button under root an Image and, if no Text lies below
		// it, a caption.
		Kit.Buttons(root);
		menu.soundsSlider = Kit.Add<Slider>("soundsSlider", menu.settingsWindow);
		// Commands' set moves this slider: set MenuSceneScript.soundsSlider.value 0.5 assigns 0.5,
		// and the change event passes it to OnVolumeSliderChange.
		menu.soundsSlider.onValueChanged.AddListener(menu.OnVolumeSliderChange);
		menu.musicSlider = Kit.Add<Slider>("musicSlider", menu.settingsWindow);
		menu.musicSlider.onValueChanged.AddListener(menu.OnMusicSliderChange);
	}

	/// <summary>A leaderboard scroll view: its first child holds the rows, each with an online mark.</summary>
	static Transform Rows(string name, Transform parent, int count, MenuSceneScript menu)
	{
		// The view starts hidden. box, made first, is its child 0, which the daily leaderboard's
		// setup takes by index.
		var view = UI(name, parent, false);
		view.gameObject.AddComponent<ScrollRect>();
		var box = UI("box", view);
		for (int i = 0; i < count; i++)
		{
			var row = Kit.Add<LeaderboardItem>("row_" + i, box);
			// Each row carries an online-status image with an online child; count is 50 at both
			// call sites.
			row.imgOnlineStatus = Img("imgOnlineStatus", row.transform);
			UI("online", row.imgOnlineStatus.transform);
		}
		return view;
	}
}
