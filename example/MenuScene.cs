/*
 * Builds the main-menu scene in code and wires every control to TemplateMenuUI, the store managers
 * and the reward panel. Build runs in a fixed order: the persistent level data and long-lived
 * objects first, then the event system and template root, then the header, screens, location and
 * mission cards, weapon list, settings, store and rewarded videos. The order matters because
 * HasMission reads the BHLevelInfo that AddLevelData creates. The animal achievements in
 * Persistent read LevelScene's static prefab fields, so LevelScene.MakePrefabs must already have
 * run, as GameScenes.Register does.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneParts;

/// <summary>
/// The main-menu scene "MainMenu" as the Unity editor would hold it: the screens of TemplateMenuUI
/// (locations, missions, weapons, settings, store, energy, statistics), the store, energy and coins,
/// and the objects that live on into the level (level data, sound player, achievements, store).
/// Clickable buttons (click NAME):
///   header: LocationButton, LocationBackButton, SettingsButton, SettingsBackButton, WeaponButton,
///           WeaponBackButton, InAppButton, InAppBackButton, EnergyButton, EnergyBackButton,
///           StatisticButton, StatisticBackButton, SpecialOfferButton
///   locations: Location0Button, Location1Button (choose the map), Location0BuyButton, Location1BuyButton
///   missions: Location{0,1}Mission{0,1,2}Button, Location0PlayButton, Location1PlayButton
///   weapons: WeaponBuyButton, WeaponSelectButton (the list scrolls by dragging the mouse)
///   settings: SoundOffButton, SoundOnButton, MusicOffButton, MusicOnButton (and MusicVolumeSlider, a Slider)
///   store: Coins0BuyButton, Coins1BuyButton, Coins2BuyButton, UnlimitedEnergyBuyButton, FullBuyButton,
///          NoAdsButton, RestoreButton, SpecialOfferBuyButton, SpecialOfferCloseButton, NoConnectCloseButton,
///          GoldVideoButton (a video for coins)
///   energy: EnergyVideoButton (a video for energy)
///   after a video: RewardTakeButton (takes the coins or energy)
/// </summary>
public static class MenuScene
{
	public static void Build()
	{
		// Must come before the mission loop. HasMission finds the BHLevelInfo created here;
		// without it every mission would get null money and time labels.
		LevelScene.AddLevelData();
		Persistent();

		new GameObject("EventSystem").AddComponent<EventSystem>();

		// The menu template around the game's own screens (custom UI): loading, localizer, banner
		GameObject templateRoot = new GameObject("UIRoot");
		templateRoot.AddComponent<UIRoot>();
		// Both widgets hang under the UIRoot, so the template sees them as its children.
		new GameObject("TemplateWidget").AddComponent<UIWidget>().transform.SetParent(templateRoot.transform);
		new GameObject("UserWidget").AddComponent<UIWidget>().transform.SetParent(templateRoot.transform);
		var template = new GameObject("NMenu").AddComponent<NMenu>();
		// Tells the template that this scene supplies its own screens instead of the template's
		// built-in ones.
		template.CustomUI = true;
		template.BannerSetter = template.gameObject.AddComponent<BannerSetup>();
		template.BannerSetter.menuWidget = UI("BannerWidget", UI("BannerArea", templateRoot.transform).transform).transform;
		// The third argument of UI is the object's initial active state, so this back button
		// starts hidden.
		template.backButton = UI("TemplateBackButton", templateRoot.transform, false);

		var menu = new GameObject("MenuUI").AddComponent<TemplateMenuUI>();
		var store = new GameObject("InAppStoreManager").AddComponent<BHInAppStoreManager>();
		// A null parent makes this canvas a scene root; every menu screen and panel below is built
		// under it.
		Transform root = NewCanvas("MenuCanvas", null).transform;

		// Header: screen buttons, coins, energy, new-item badge
		GameObject up = UI("UpPanel", root);
		menu.upPanel = up;
		// Each header button has a matching back button, and every back button calls the same
		// OnBackButton_Click.
		menu.locationButton = Btn("LocationButton", up.transform, menu.OnNormalButton_Click).gameObject;
		menu.locationBackButton = Btn("LocationBackButton", up.transform, menu.OnBackButton_Click).gameObject;
		menu.settingButton = Btn("SettingsButton", up.transform, menu.OnSettingsButton_Click).gameObject;
		menu.settingBackButton = Btn("SettingsBackButton", up.transform, menu.OnBackButton_Click).gameObject;
		menu.weaponButton = Btn("WeaponButton", up.transform, menu.OnWeaponButton_Click).gameObject;
		menu.weaponBackButton = Btn("WeaponBackButton", up.transform, menu.OnBackButton_Click).gameObject;
		menu.inappButton = Btn("InAppButton", up.transform, menu.OnInAppButton_Click).gameObject;
		menu.inappBackButton = Btn("InAppBackButton", up.transform, menu.OnBackButton_Click).gameObject;
		menu.energyButton = Btn("EnergyButton", up.transform, menu.OnEnergyButton_Click).gameObject;
		menu.energyBackButton = Btn("EnergyBackButton", up.transform, menu.OnBackButton_Click).gameObject;
		menu.statisticButton = Btn("StatisticButton", up.transform, menu.OnStatisticButton_Click).gameObject;
		menu.statisticBackButton = Btn("StatisticBackButton", up.transform, menu.OnBackButton_Click).gameObject;

		var notification = up.AddComponent<Notification>();
		// The badge sits on the weapon button and starts hidden; its text starts at "0".
		notification.numberMessage = UI("NotificationBadge", menu.weaponButton.transform, false);
		notification.numberText = Label("NotificationText", notification.numberMessage.transform, "0");

		var coins = UI("CoinLabel", up.transform).AddComponent<BHCoinLabel>();
		coins.moneyLabel = new[] { Label("CoinText", coins.transform, "0") };
		// The coin label pulses to 1.25× over 0.2 s. The tween is disabled, so it plays only when
		// something enables it.
		coins.scale = coins.gameObject.AddComponent<TweenScale>();
		coins.scale.to = new Vector3(1.25f, 1.25f, 1f);
		coins.scale.duration = 0.2f;
		coins.scale.enabled = false;

		var energy = UI("EnergyLabel", up.transform).AddComponent<EnergyControll>();
		energy.energyLabel = Label("EnergyText", energy.transform, "5");

		// Screens: the tweened ones slide in from off screen, the plain ones are switched on
		menu.locationPanel = Panel("LocationPanel", menu.locationCanvas = NewCanvas("LocationCanvas", root), true);
		// Each call also stores the new canvas in the menu field and passes it in as the panel's
		// parent. The first four screens get a slide tween, and the rest are plain objects that
		// start inactive.
		menu.missionPanel = Panel("MissionPanel", menu.missionCanvas = NewCanvas("MissionCanvas", root), true);
		menu.weaponPanel = Panel("WeaponPanel", menu.weaponCanvas = NewCanvas("WeaponCanvas", root), true);
		menu.settingPanel = Panel("SettingsPanel", menu.settingCanvas = NewCanvas("SettingsCanvas", root), true);
		menu.statisticPanel = Panel("StatisticPanel", menu.statisticCanvas = NewCanvas("StatisticCanvas", root), false);
		menu.inappPanel = Panel("InAppPanel", menu.coinPlusCanvas = NewCanvas("CoinPlusCanvas", root), false);
		menu.energyPanel = Panel("EnergyPanel", menu.energyPlusCanvas = NewCanvas("EnergyPlusCanvas", root), false);
		// Win and loss panels sit directly on the root canvas and have no canvas of their own.
		menu.winPanel = Panel("WinPanel", root, false);
		menu.lossPanel = Panel("LossPanel", root, false);
		// Both locations load the same scene; they differ only in their level data and star keys.
		menu.Levels = new[] { GameScenes.Level, GameScenes.Level };
		menu.achievScript = new AchivementsUnlock[0];

		// Locations and their mission panels
		var levels = menu.locationPanel.AddComponent<LevelSelectionPanel>();
		var missionChoice = menu.missionPanel.AddComponent<BHMissionSelectionPanel>();
		levels.locationName = Label("LocationNameLabel", menu.missionPanel.transform, "");
		var energyCost = new List<GameObject>();
		string[] names = { "Forest", "Winter" };
		// Stars needed per location and mission. For example, starPrices[1][2] = 6 means the third
		// Winter mission needs 6 stars; the first Forest mission needs none.
		int[][] starPrices = { new[] { 0, 0, 3 }, new[] { 0, 3, 6 } };
		levels.location = new LevelSelectionPanel.Location[2];
		missionChoice.missionPanel = new BHMissionSelectionPanel.MissionPanel[2];
		missionChoice.allMissionsPanel = new GameObject[2];
		for (int l = 0; l < 2; l++)
		{
			// The loop variable is copied so that each button's lambda keeps its own location;
			// capturing l itself would give the lambdas the value it holds after the loop.
			int index = l;
			string n = "Location" + l;
			GameObject card = UI(n, menu.locationPanel.transform);
			Btn(n + "Button", card.transform, () => levels.OnMissionSelectionButton_Click(index));
			Button buy = Btn(n + "BuyButton", card.transform, () => levels.OnBuyMapButton_Click(index));
			var panel = UI(n + "Missions", menu.missionPanel.transform).AddComponent<BHMissionPanelControll>();
			panel.locationNumber = l;
			panel.nextButton = Btn(n + "PlayButton", panel.transform, menu.OnPlayButton_Click).gameObject;
			// One energy-cost marker per play button, collected here and handed to the store as
			// energyCost further down.
			energyCost.Add(UI(n + "EnergyCost", panel.nextButton.transform));
			panel.mission = new BHMissionPanelControll.Mission[3];
			for (int m = 0; m < 3; m++)
			{
				string mn = n + "Mission" + m;
				Button button = Btn(mn + "Button", panel.transform, null);
				bool known = HasMission(l, m);
				// Location 0 uses LevelScene.StarKeys[m], and location 1 builds "winter_stars_" +
				// (m + 1). These match what StarKeysOf("Winter") returns, which the level reads
				// back. Each mission gets five hidden star objects, and money and time labels only
				// when HasMission finds it.
				panel.mission[m] = new BHMissionPanelControll.Mission
				{
					missionNumber = m, button = button.gameObject, starsPrice = starPrices[l][m],
					lockPanel = UI(mn + "Lock", button.transform, false),
					starPriceLabel = Label(mn + "StarPrice", button.transform, ""),
					starsImage = Enumerable.Range(1, 5).Select(k => UI(mn + "Star" + k, button.transform, false)).ToArray(),
					playerPref = l == 0 ? LevelScene.StarKeys[m] : "winter_stars_" + (m + 1), key = names[l] + "_" + m,
					money = known ? Label(mn + "Money", button.transform, "") : null,
					time = known ? Label(mn + "Time", button.transform, "") : null,
					infoButton = UI(mn + "Info", button.transform, false),
				};
			}
			// Location 0 is free and unlocked from the start; location 1 costs 1000. Their prefs
			// keys are "map0"/"open0" and "map1"/"open1".
			levels.location[l] = new LevelSelectionPanel.Location
			{
				buyButton = buy.gameObject, price = l == 0 ? 0 : 1000, pliceLabel = Label(n + "Price", buy.transform, ""),
				stars = Label(n + "Stars", card.transform, "0"), progress = Label(n + "Progress", card.transform, "0%"),
				keyPlefsMap = "map" + l, keyBuyMap = "open" + l, unlockItem = l == 0,
				winterMissionPanelControll = panel, key = names[l],
			};
			missionChoice.missionPanel[l] = new BHMissionSelectionPanel.MissionPanel { name = names[l], panel = panel.gameObject };
			missionChoice.allMissionsPanel[l] = panel.gameObject;
		}

		// Weapons: a snapping list of five pages (WeaponName order) and the shop for the one shown
		var weapons = menu.weaponPanel.AddComponent<WeaponSelectionController>();
		Transform w = weapons.transform;
		// The order of this array sets the page order in the scroll list below. The rifle alone is
		// owned and free.
		weapons.weaponSelection = new[]
		{
			Gun("Rifle", 0, 60, 5, 70, "slow", true),
			Gun("Glock", 500, 35, 8, 50, "fast", false),
			Gun("Ak_47", 1500, 70, 10, 60, "fast", false),
			Gun("Mp5", 2500, 55, 9, 65, "fast", false),
			Gun("M16", 4000, 75, 7, 85, "medium", false),
		};
		weapons.name = Label("WeaponNameLabel", w, "");
		weapons.rechargeRateText = Label("WeaponRechargeLabel", w, "");
		weapons.powerFill = Img("PowerFill", w);
		weapons.powerValue = Label("PowerValue", w, "0");
		weapons.capacityFill = Img("CapacityFill", w);
		weapons.capacityValue = Label("CapacityValue", w, "0");
		weapons.accuracyFill = Img("AccuracyFill", w);
		weapons.accuracyValue = Label("AccuracyValue", w, "0");
		weapons.buyButton = Btn("WeaponBuyButton", w, null);
		weapons.priceLabel = Label("WeaponPriceLabel", weapons.buyButton.transform, "");
		weapons.selectButton = Btn("WeaponSelectButton", w, null);
		weapons.selectWeapon = UI("WeaponSelectedMark", w);
		var scroll = UI("WeaponScroll", w).AddComponent<ScrollSnapRect>();
		menu.viewPort = UI("WeaponViewport", scroll.transform);
		scroll.content = (RectTransform)UI("WeaponContent", menu.viewPort.transform).transform;
		// Pages are spaced one pageWidth apart along x. For example, the third gun (Ak_47, i = 2)
		// sits at 2 × pageWidth.
		for (int i = 0; i < weapons.weaponSelection.Length; i++)
			UI(weapons.weaponSelection[i].name + "Page", scroll.content).transform.localPosition = new Vector3(i * scroll.pageWidth, 0f, 0f);

		// Settings
		Transform s = menu.settingPanel.transform;
		Btn("SoundOffButton", s, menu.OnSoundEnabledButton_Click);
		Btn("SoundOnButton", s, menu.OnSoundDisabledButton_Click);
		Btn("MusicOffButton", s, menu.OnMusicEnabledButton_Click);
		Btn("MusicOnButton", s, menu.OnMusicDisabledButton_Click);
		// The slider and BHMusicValueBar share one object, so the bar can find the slider on
		// itself.
		UI("MusicVolumeSlider", s).AddComponent<Slider>().gameObject.AddComponent<BHMusicValueBar>();

		// Store: coin packs, one-time items, restore, special offer, no-connection notes
		Transform shop = menu.inappPanel.transform;
		store.consumablesElements = new BHInAppStoreManager.consumables[3];
		// Three coin packs, each with a buy button and a price label.
		for (int i = 0; i < 3; i++)
		{
			Button pack = Btn("Coins" + i + "BuyButton", shop, null);
			store.consumablesElements[i] = new BHInAppStoreManager.consumables { consumablesButtons = pack.gameObject, price = Label("Coins" + i + "Price", pack.transform, "") };
		}
		store.nonconsumablesElements = new BHInAppStoreManager.nonconsumables[2];
		string[] oneTime = { "UnlimitedEnergy", "Full" };
		for (int i = 0; i < 2; i++)
		{
			Button item = Btn(oneTime[i] + "BuyButton", shop, null);
			// UnlimitedEnergy gets index 1 and Full gets index 2. These are the positions of
			// unlimited_energy and full in the nonconsumables that Persistent creates; slot 0,
			// noads, has its own NoAdsButton. The Offer object starts visible and the Owned object
			// starts hidden.
			store.nonconsumablesElements[i] = new BHInAppStoreManager.nonconsumables
			{
				index = i + 1, nonconsumablesButtons = item.gameObject, price = Label(oneTime[i] + "Price", item.transform, ""),
				additionalElementsDisable = UI(oneTime[i] + "Offer", shop), additionalElementsEnable = UI(oneTime[i] + "Owned", shop, false),
			};
		}
		store.restoreButton = Btn("RestoreButton", shop, null).gameObject;
		// This button and SpecialOfferBuyButton both call store.Noads.
		store.removeADSButton = Btn("NoAdsButton", shop, store.Noads).gameObject;
		store.NoConnect = UI("StoreNoConnect", shop);
		store.energyCost = energyCost.ToArray();
		GameObject energyVideoOffer = UI("EnergyVideoOffer", menu.energyPanel.transform);
		// The energy video offer is handed to the store in needActivateAfterBuyInapp.
		store.needActivateAfterBuyInapp = new[] { energyVideoOffer };
		store.specialOfferButton = Btn("SpecialOfferButton", up.transform, store.OpenPanel).gameObject;
		store.specialOfferPanel = UI("SpecialOfferPanel", root, false);
		store.specialOfferPrice = Label("SpecialOfferPrice", store.specialOfferPanel.transform, "");
		Btn("SpecialOfferBuyButton", store.specialOfferPanel.transform, store.Noads);
		Btn("SpecialOfferCloseButton", store.specialOfferPanel.transform, store.ClosePanel);
		var noConnect = UI("NoConnect", root).AddComponent<NoConnectPanel>();
		noConnect.noConnectPanel = UI("NoConnectWindow", noConnect.transform, false);
		// The close button calls TreatmentNoConnect with false.
		Btn("NoConnectCloseButton", noConnect.noConnectPanel.transform, () => noConnect.TreatmentNoConnect(false));

		// Rewarded videos: the energy offer (Space presses it too) and the gold offer in the store; the ad
		// controllers hand a watched video to NotificationReward, whose panel gives the reward.
		var reward = UI("Rewards", root).AddComponent<NotificationReward>();
		reward.RC = reward.gameObject.AddComponent<RewardController>();
		reward.RCG = reward.gameObject.AddComponent<RewardControllerGold>();
		// A chained assignment gives both ad controllers the same 1.5 s pauseShow.
		reward.RC.pauseShow = reward.RCG.pauseShow = 1.5f;
		// A finished energy video raises eventDone on RC, which calls SetEnergy; a gold video goes
		// through RCG to SetGold.
		reward.RC.eventDone.AddListener(reward.SetEnergy);
		reward.RCG.eventDone.AddListener(reward.SetGold);
		reward.energyControll = energy;
		reward.RewatdGoldCount = 50;
		reward.rewardButton = Btn("EnergyVideoButton", energyVideoOffer.transform, reward.StartEnergy);
		reward.rewardButton.gameObject.AddComponent<TestEnergyButton>();
		Btn("GoldVideoButton", shop, reward.StartGold);
		reward.panel = UI("RewardPanel", root).AddComponent<CanvasGroup>();
		// Each nested assignment stores the hidden reward object in its field and adds its
		// position tween in one step. The scale tweens are added to the same two objects next.
		reward.goldTween = (reward.goldG = UI("GoldReward", reward.panel.transform, false)).AddComponent<TweenTransform>();
		reward.energyTween = (reward.evergyG = UI("EnergyReward", reward.panel.transform, false)).AddComponent<TweenTransform>();
		reward.goldTweenS = reward.goldG.AddComponent<TweenScale>();
		reward.energyTweenS = reward.evergyG.AddComponent<TweenScale>();
		Btn("RewardTakeButton", reward.panel.transform, reward.GetReward);
	}

	/// <summary>The store, the sound player and the achievements: each keeps itself alive into the level.</summary>
	static void Persistent()
	{
		var store = new GameObject("StoreManager").AddComponent<DDDStoreManager>();
		// Three coin packs worth 500, 1500 and 5000. The one-time items follow in the order noads,
		// unlimited_energy, full, the order the InApp elements' indices follow.
		store.consumables = new[] { Coins("coins_small", 500), Coins("coins_medium", 1500), Coins("coins_large", 5000) };
		store.nonconsumables = new[] { OneTime("noads"), OneTime("unlimited_energy"), OneTime("full") };

		var sound = new GameObject("SoundPlayer").AddComponent<SoundPlayer>();
		sound.gameObject.AddComponent<AudioSource>();
		string[] clips = { "click", "no", "win", "lose", "bonus", "reload_rifle" };
		sound.clips = new AudioClip[clips.Length];
		// Each clip is 4410 samples, mono, at 44100 Hz, which is 0.1 s long.
		for (int i = 0; i < clips.Length; i++) sound.clips[i] = AudioClip.Create(clips[i], 4410, 1, 44100, false);

		// The achievements canvas has a null parent, so it is a scene root of its own.
		var achievements = NewCanvas("AchivementsControll", null).gameObject.AddComponent<AchivementsControll>();
		achievements.massageObject = UI("AchivementMessage", achievements.transform);
		// The achievement message sits 100 units above its canvas centre.
		achievements.massageObject.transform.localPosition = new Vector3(0f, 100f, 0f);
		achievements.icon = Img("AchivementIcon", achievements.massageObject.transform);
		achievements.title = Label("AchivementTitle", achievements.massageObject.transform, "");
		achievements.disctiption = Label("AchivementDescription", achievements.massageObject.transform, "");
		// Four fixed achievements with their thresholds. The loop then scans LevelScene's public
		// static fields. The `is GameObject` test skips the int, string and string[] members, and
		// the implicit bool test skips fields that are still null or already destroyed. Only
		// prefabs with a BHAnimalsLogic component get an achievement, with a threshold of 10.
		var list = new List<AchivementsControll.Achivements>
		{
			Achivement("openLocation", 3), Achivement("danger", 5), Achivement("accuracy", 5), Achivement("shotall", 100),
		};
		// One per animal: a killed animal raises its own name (the spawned copy keeps the prefab's name)
		foreach (FieldInfo f in typeof(LevelScene).GetFields(BindingFlags.Public | BindingFlags.Static))
			if (f.GetValue(null) is GameObject prefab && prefab && prefab.GetComponent<BHAnimalsLogic>() != null)
				list.Add(Achivement(prefab.name, 10));
		achievements.achivements = list.ToArray();
	}

	/// <summary>Whether the level data holds this mission (its reward and time are shown on the button).</summary>
	static bool HasMission(int location, int mission)
	{
		// The method returns true as soon as any BHLevelInfo holds both indices in range, and
		// false when none exists. With AddLevelData's two locations of five missions, every call
		// made from Build (locations 0–1, missions 0–2) returns true.
		foreach (BHLevelInfo info in Object.FindObjectsOfType<BHLevelInfo>())
			if (info.location != null && location < info.location.Length && info.location[location].mission != null && mission < info.location[location].mission.Length)
				return true;
		return false;
	}

	static WeaponSelectionController.WeaponSelection Gun(string name, int price, float power, float capacity, float accuracy, string recharge, bool owned)
	{
		// Every gun uses "weapon_" + name as its prefs key and shares the buy key "bought". Its
		// description key is name + "_description".
		return new WeaponSelectionController.WeaponSelection
		{
			name = name, price = price, keyPlefsGun = "weapon_" + name, keyBuyGun = "bought", powerValue = power,
			capacityValue = capacity, accuracyValue = accuracy, unlockItem = owned, description = name + "_description", rechargeRate = recharge,
		};
	}

	static DDDItemConsumable Coins(string id, int value)
	{
		// The same id is used for the generic, Amazon and Google Play product ids.
		return new DDDItemConsumable { id = id, idAmazon = id, idGooglePlay = id, value = value };
	}

	static DDDItemNonconsumable OneTime(string id)
	{
		return new DDDItemNonconsumable { id = id, idAmazon = id, idGooglePlay = id };
	}

	static AchivementsControll.Achivements Achivement(string key, float count)
	{
		// Title and description are keys built from the achievement key. The icon is a 1×1 sprite
		// cut from a new blank texture with a centred pivot.
		return new AchivementsControll.Achivements
		{
			key = key, count = count, title = key + "_title", description = key + "_description",
			icon = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f)),
		};
	}

	static Canvas NewCanvas(string name, Transform parent)
	{
		// The canvas is added to a fresh UI object, so callers get the Canvas and reach the object
		// through it.
		return UI(name, parent).AddComponent<Canvas>();
	}

	/// <summary>A screen: with a tween it waits off screen and slides in; without, it waits switched off.</summary>
	static GameObject Panel(string name, Component parent, bool tween)
	{
		// The tween flag also sets the initial active state. Tweened screens stay active but are
		// parked 2000 units below centre, and the disabled tween slides them to zero only once
		// enabled. Plain screens start inactive instead.
		GameObject panel = UI(name, parent.transform, tween);
		if (tween)
		{
			var slide = panel.AddComponent<TweenPosition>();
			slide.from = panel.transform.localPosition = new Vector3(0f, -2000f, 0f);
			slide.to = Vector3.zero;
			slide.duration = 0.3f;
			slide.enabled = false;
		}
		return panel;
	}

	static Image Img(string name, Transform parent)
	{
		// This Image is created without a sprite.
		return UI(name, parent).AddComponent<Image>();
	}
}
