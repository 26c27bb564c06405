/*
 * Covers the location and mission menus: buying maps with coins, star locks on missions, choosing
 * a map or mission, and the mission info shown before play. Each test either loads the menu scene
 * or builds a small UI by hand with the SceneParts helpers UI, Btn and Label inside Host.Build. It
 * then clicks, steps or runs time, and checks money, PlayerPrefs, label text, played sounds and
 * which objects are active. LevelInfo supplies two maps of two missions for the info panels.
 * TextOf, LastSounds and Sprite read and make the values these checks compare.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneParts;
using Xunit;

/// <summary>Locations and missions: buying maps, star locks, choosing a mission, the mission's info before play.</summary>
public class LocationTests : GameTest
{
	[Fact]
	public void BuyingALockedMapSpendsItsPriceHidesItsBuyButtonAndKeepsItOpen()
	{
		// 1000 coins equals the 1000 shown for location 1, so the purchase leaves exactly 0 and
		// records openLocation as 3.
		BraviLinetting.SetMoney(1000);
		Load(GameScenes.Menu);
		Assert.Equal("1000", TextOf("Location1Price"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("openLocation"));
		Click("Location1BuyButton");
		Assert.Equal(0, BraviLinetting.Money);
		Assert.False(GameObject.Find("Location1BuyButton"));
		Assert.Equal(3f, PlayerPrefs.GetFloat("openLocation"));

		// After a restart and a fresh menu load, the purchase and the spent coins must still hold,
		// so both are read back from saved data.
		Restart();
		Load(GameScenes.Menu);
		Assert.False(GameObject.Find("Location1BuyButton"));
		Assert.Equal(0, BraviLinetting.Money);
	}

	[Fact]
	public void BuyingAMapWithTooFewCoinsPlaysNoTweensTheCoinsAndAsksForTheStore()
	{
		// One coin short of the 1000 price: nothing is spent, the buy button stays, the "no" sound
		// plays, the coin label is scaled to 1.25, and the menu moves to the InApp state.
		BraviLinetting.SetMoney(999);
		Load(GameScenes.Menu);
		Click("Location1BuyButton");
		Assert.Equal(999, BraviLinetting.Money);
		Assert.True(Find("Location1BuyButton"));
		Assert.Equal("no", LastSounds(1));
		Assert.Equal(new Vector3(1.25f, 1.25f, 1f), Find("CoinLabel").transform.localScale);
		Assert.Equal(TemplateMenuUI.NMenuState.InApp, TemplateMenuUI.Instance.State);
	}

	[Fact]
	public void MapPanelBuysWithItsCastleAndShowsOnlyTheChosenMapsNextButton()
	{
		// Two locations priced at 700 with 500 coins. Location 0 has unlockItem set, so its castle
		// and buy button are hidden from the start; location 1 stays locked.
		BraviLinetting.SetMoney(500);
		Load(GameScenes.Menu);
		TemplateSelectionUI selection = null;
		Host.Build(() =>
		{
			Transform c = UI("MapCanvas").AddComponent<Canvas>().transform;
			selection = c.gameObject.AddComponent<TemplateSelectionUI>();
			selection.LevelSelectionPanel = UI("LevelGroup", c).AddComponent<CanvasGroup>();
			selection.MissionSelectionPanel = UI("MissionGroup", c).AddComponent<CanvasGroup>();
			selection.WeaponSelectionPanel = UI("WeaponGroup", c).AddComponent<CanvasGroup>();
			selection.backButton = Btn("Back", c).gameObject;
			selection.playButton = Btn("Play", c).gameObject;
			selection.SelectLocationButtons = selection.SelectMissionButtons = new GameObject[0];
			c.gameObject.AddComponent<BHLevelSelectionPanel>().location = Enumerable.Range(0, 2).Select(i => new BHLevelSelectionPanel.Location
			{
				nextButton = Btn("Next" + i, c).gameObject, next = Btn("Photo" + i, c).gameObject, buyButton = Btn("Buy" + i, c).gameObject, castle = UI("Castle" + i, c),
				price = 700, pliceLabel = Label("Price" + i, c), keyPlefsMap = "bhmap" + i, keyBuyMap = "v2", unlockItem = i == 0,
			}).ToArray();
		});
		// Two tenths of a second let the panel start and apply the chosen map, which is 0 by
		// default, so only Next0 and Photo0 show.
		Host.Run(0.2f);
		Assert.Equal("700", TextOf("Price1"));
		Assert.True(Find("Castle1") && Find("Next0") && Find("Photo0"));
		Assert.False(GameObject.Find("Castle0") || GameObject.Find("Buy0") || GameObject.Find("Next1"));

		// Unlike the menu's own buy button, a failed buy here plays "no" but leaves the menu in
		// Normal.
		Click("Buy1");
		Assert.Equal((500, "no"), (BraviLinetting.Money, LastSounds(1)));
		Assert.True(Find("Castle1"));
		Assert.Equal(TemplateMenuUI.NMenuState.Normal, TemplateMenuUI.Instance.State);

		BraviLinetting.SetMoney(700);
		Click("Buy1");
		// With exactly 700 coins the buy succeeds, spends all of them and plays two sounds, oldest
		// first.
		Assert.Equal((0, "reload_rifle win"), (BraviLinetting.Money, LastSounds(2)));
		Assert.False(GameObject.Find("Castle1") || GameObject.Find("Buy1"));
		Assert.Equal(3f, PlayerPrefs.GetFloat("openLocation"));

		// Choosing map 1 hides map 0's buttons; Next1 then moves the selection to missions.
		BraviLinetting.SetMap(1);
		Assert.False(GameObject.Find("Next0") || GameObject.Find("Photo0"));
		Click("Next1");
		Assert.Equal(TemplateSelectionUI.UITemplateSelectionState.MissionSelection, selection.State);
	}

	[Fact]
	public void LocationStarsAndProgressComeFromItsMissionsWith25StarsAsFull()
	{
		// Location 0 shows 8 stars, the 3 + 3 + 2 of the first three keys, and 8 of 25 is 32%. In
		// the level, all five keys count: 3 + 3 + 2 + 9 + 8 = 25, shown as 100%.
		int[] stars = { 3, 3, 2, 9, 8 };
		for (int i = 0; i < stars.Length; i++) BraviLinetting.SetStars(LevelScene.StarKeys[i], stars[i]);
		Load(GameScenes.Menu);
		Assert.Equal(("8", "32%", "0%"), (TextOf("Location0Stars"), TextOf("Location0Progress"), TextOf("Location1Progress")));
		Assert.Equal(8, PlayerPrefs.GetInt("AllStart0"));

		PlayLevel();
		ProgressLocation progress = Progress();
		Assert.Equal(("25", "100%"), (progress.progressStars.text, progress.progressText.text));
	}

	/// <summary>The level's location progress: its stars and percentage labels.</summary>
	static ProgressLocation Progress()
	{
		// Builds the progress labels and steps one frame so the component fills them before they
		// are read.
		ProgressLocation progress = null;
		Host.Build(() =>
		{
			progress = UI("Progress").AddComponent<ProgressLocation>();
			progress.progressText = Label("ProgressText", progress.transform);
			progress.progressStars = Label("ProgressStars", progress.transform);
		});
		Host.Step();
		return progress;
	}

	[Fact]
	public void LocationProgressShownAgainCountsTheStarsOnce()
	{
		// 5 stars are 20% of 25. Invoking the update again must keep 5, not add the stars a second
		// time to make 10.
		BraviLinetting.SetStars(LevelScene.StarKeys[0], 5);
		PlayLevel();
		ProgressLocation progress = Progress();
		progress.Invoke();
		Assert.Equal(("5", "20%"), (progress.progressStars.text, progress.progressText.text));
	}

	[Fact]
	public void ChoosingAMapSavesItAndShowsOnlyItsMissionsAndPlayButton()
	{
		Load(GameScenes.Menu);
		// No mission list shows before a location is chosen; afterwards only the chosen location's
		// list and play button do.
		Assert.False(GameObject.Find("Location0Missions") || GameObject.Find("Location1Missions"));
		Click("Location1Button");
		Assert.Equal(1, PlayerPrefs.GetInt("map"));
		Assert.Equal(TemplateMenuUI.NMenuState.Select, TemplateMenuUI.Instance.State);
		Assert.Equal("Winter", TextOf("LocationNameLabel"));
		Assert.True(Find("Location1Missions") && Find("Location1PlayButton"));
		Assert.False(GameObject.Find("Location0Missions") || GameObject.Find("Location0PlayButton"));
	}

	[Fact]
	public void LocationArrowsKeepTheIndexWithinTheMapsAndSaveIt()
	{
		// Map 1 is saved, so the panel starts at position index 1, -800. Two Right presses from 1
		// stop at 2 (-1600), and Right hides at the last map. Three Left presses from 2 stop at 0,
		// and Left hides there.
		BraviLinetting.SetMap(1);
		ChooseLocation choose = null;
		Host.Build(() =>
		{
			new GameObject("EventSystem").AddComponent<EventSystem>();
			Transform c = UI("ChooseCanvas").AddComponent<Canvas>().transform;
			choose = c.gameObject.AddComponent<ChooseLocation>();
			choose.mapCount = 2;
			choose.scrollSpeed = 1f;
			choose.Left = Btn("Left", c);
			choose.Right = Btn("Right", c);
			choose.panel = UI("Maps", c).transform;
			choose.dot = UI("Dot", c).transform;
			choose.position = new[] { Vector3.zero, new Vector3(-800f, 0f, 0f), new Vector3(-1600f, 0f, 0f) };
			choose.dots = choose.position.Select(p => UI("DotPlace", c).transform).ToArray();
		});
		Host.Step();
		Assert.Equal(new Vector3(-800f, 0f, 0f), choose.panel.localPosition);
		Assert.True(Host.Click(Find("Right")) && Host.Click(Find("Right")));
		Host.Run(0.2f);
		Assert.Equal((2, new Vector3(-1600f, 0f, 0f)), (PlayerPrefs.GetInt("map"), choose.panel.localPosition));
		Assert.False(GameObject.Find("Right"));

		Click("Left");
		Assert.True(Host.Click(Find("Left")) && Host.Click(Find("Left")));
		Host.Run(0.2f);
		Assert.Equal((0, 0), (BraviLinetting.Map, PlayerPrefs.GetInt("map")));
		Assert.False(GameObject.Find("Left"));
	}

	[Fact]
	public void MissionPanelLocksMissionsAboveItsStarsAndChoosingOneSavesItAndShowsPlayOnlyWhenOpen()
	{
		// The saved stars sum to 2 + 1 = 3, so mission 2, with its price label at 6, stays locked.
		// The star images show 2 of 3 stars for mission 0 and 1 of 3 for mission 1. The star key
		// names count from 1, so mission index 0 uses winter_stars_1.
		BraviLinetting.SetStars("winter_stars_1", 2);
		BraviLinetting.SetStars("winter_stars_2", 1);
		Load(GameScenes.Menu);
		Click("Location1Button");
		BHMissionPanelControll panel = Find("Location1Missions").GetComponent<BHMissionPanelControll>();
		Assert.Equal(3, panel.stars);
		Assert.Equal(new[] { false, false, true }, panel.mission.Select(m => m.lockPanel.activeSelf));
		Assert.Equal("6", panel.mission[2].starPriceLabel.text);
		Assert.Equal(new[] { true, true, false, true, false, false }, panel.mission.Take(2).SelectMany(m => m.starsImage.Take(3)).Select(s => s.activeSelf));
		Assert.Equal(("150", "5"), (TextOf("Location1Mission1Money"), TextOf("Location1Mission1Time")));

		// Choosing the locked mission still saves it as the level with its star key, but shows its
		// info instead of the play button.
		Click("Location1Mission2Button");
		Assert.Equal((2, "winter_stars_3"), (PlayerPrefs.GetInt("thisLevel"), BraviLinetting.GetStarsName()));
		Assert.False(GameObject.Find("Location1PlayButton"));
		Assert.True(Find("Location1Mission2Info"));

		Click("Location1Mission1Button");
		Assert.Equal((1, "winter_stars_2"), (BraviLinetting.ThisLevel, BraviLinetting.GetStarsName()));
		Assert.True(Find("Location1PlayButton"));
		Assert.False(GameObject.Find("Location1Mission2Info"));
	}

	[Fact]
	public void AMissionTapAfterTheLocationWasOpenedChoosesTheMissionOnce()
	{
		Load(GameScenes.Menu);
		Click("Location0Button");
		int chosen = 0;
		// Counts ThisChanged events around one tap, to catch the location's own handlers choosing
		// the mission a second time.
		BraviLinetting.ChangeGameSettingsEvent count = () => chosen++;
		BraviLinetting.ThisChanged += count;
		Click("Location0Mission1Button");
		BraviLinetting.ThisChanged -= count;
		Assert.Equal(1, chosen);
	}

	[Fact]
	public void LoadingInfoShowsTheMissionsNumberGoalsRewardHintAndBackground()
	{
		BraviLinetting.SetMap(1);
		BraviLinetting.SetThisLevel(1);
		BHLoadingInfoControl info = null;
		Host.Build(() =>
		{
			BHLevelInfo.Missions mission = LevelInfo().location[1].mission[1];
			// Goal counts go into five of the fifteen task slots. Only animal goals 0 and 2 are
			// shown, matching the counts set in slots 0 and 2.
			foreach (var (task, count) in new[] { (0, 2), (2, 3), (7, 4), (8, 1), (12, 1) }) mission.mission.task[task].count = count;
			mission.parametersLevel.skin = 2;
			mission.trophyObject.trophyObject = new GameObject("Trophy");
			info = UI("Loading").AddComponent<BHLoadingInfoControl>();
			Transform t = info.transform;
			info.capTitle = Label("Cap", t); info.award = Label("Award", t); info.hintText = Label("Hint", t); info.nextButtonText = Label("Tap", t);
			info.background = UI("Background", t).AddComponent<Image>();
			info.locSprite = new[] { Sprite(), Sprite() };
			info.animalsQuest = new[] { UI("Animal0", t), UI("Animal1", t), UI("Animal2", t) };
			info.animalsText = info.animalsQuest.Select(q => Label("Count", q.transform)).ToArray();
			info.skinQuest = UI("Skin", t); info.skinText = Label("Count", info.skinQuest.transform);
			info.headshotQuest = UI("Headshot", t); info.headshotText = Label("Count", info.headshotQuest.transform);
			info.missQuest = UI("Miss", t); info.trophyQuest = UI("TrophyQuest", t);
			info.gunQuest = UI("Gun", t).AddComponent<Image>();
			info.gunSprite = Enumerable.Range(0, 5).Select(i => Sprite()).ToArray();
		});
		Host.Step();
		// level number, goal counts (animals 0 and 2, skins, headshots), reward, hint
		Assert.Equal("2 2 3 2 4 201G hint 1 1", string.Join(" ", new[] { info.capTitle, info.animalsText[0], info.animalsText[2], info.skinText, info.headshotText, info.award, info.hintText }.Select(x => x.text)));
		Assert.Equal(new[] { true, false, true }, info.animalsQuest.Select(q => q.activeSelf));
		Assert.True(info.skinQuest.activeSelf && info.headshotQuest.activeSelf && info.missQuest.activeSelf && info.trophyQuest.activeSelf && info.gunQuest.gameObject.activeSelf);
		Assert.Same(info.gunSprite[2], info.gunQuest.sprite);
		// The background uses map 1's sprite, and the gun sprite follows the skin value of 2.
		Assert.Same(info.locSprite[1], info.background.sprite);
		Assert.Equal("Tap the screen to start the game", info.nextButtonText.text);
	}

	[Fact]
	public void InfoPanelHintAndTitleFollowTheMapAndLevel()
	{
		BraviLinetting.SetMap(0);
		BraviLinetting.SetThisLevel(0);
		BHInfoPanel panel = null;
		Host.Build(() =>
		{
			LevelInfo();
			new GameObject("EventSystem").AddComponent<EventSystem>();
			Transform c = UI("InfoCanvas").AddComponent<Canvas>().transform;
			panel = c.gameObject.AddComponent<BHInfoPanel>();
			panel.hintText = Label("Hint", c);
			panel.infoPanel = UI("InfoWindow", c, false).AddComponent<CanvasGroup>();
			panel.infoPanel.alpha = 0f;
			panel.cap = UI("Cap", panel.infoPanel.transform).AddComponent<Image>();
			panel.cap.sprite = Sprite();
			panel.caps = new[] { Sprite(), Sprite() };
			panel.capTitle = Label("CapTitle", panel.infoPanel.transform);
			panel.backButton = new[] { Btn("InfoBack", panel.infoPanel.transform) };
		});
		Host.Step();
		Assert.Equal("hint 0 0", panel.hintText.text);
		// The hint changes as soon as the map or level is set, with no frame step, so the panel
		// follows the change events directly.
		BraviLinetting.SetMap(1);
		Assert.Equal("hint 1 0", panel.hintText.text);
		BraviLinetting.SetThisLevel(1);
		Assert.Equal("hint 1 1", panel.hintText.text);

		panel.ShowInfoPanel();
		// Three tenths of a second let the fade finish at full alpha; the title shows level index
		// 1 as Mission 2, with map 1's cap sprite.
		Host.Run(0.3f);
		Assert.Equal((1f, "Mission 2"), (panel.infoPanel.alpha, panel.capTitle.text));
		Assert.Same(panel.caps[1], panel.cap.sprite);
		Click("InfoBack", 0.3f);
		Assert.False(panel.infoPanel.gameObject.activeSelf);
	}

	[Fact]
	public void StarsLevelRevealsTheMissionsSavedStarsOneByOne()
	{
		// The star key and its count are both saved before the build, so StarsLevel reads 2 stars
		// for winter_stars_2.
		BraviLinetting.SetStarsName("winter_stars_2");
		BraviLinetting.SetStars("winter_stars_2", 2);
		TweenScale[] stars = null;
		Host.Build(() =>
		{
			var level = UI("Stars").AddComponent<StarsLevel>();
			level.stars = stars = Enumerable.Range(0, 3).Select(i => UI("Star", level.transform, false).AddComponent<TweenScale>()).ToArray();
			foreach (TweenScale s in stars) { s.from = Vector3.zero; s.duration = 0.1f; s.enabled = false; }
		});
		// The stars appear one at a time: the first by 0.3 s and the second by 0.55 s. The third
		// never shows because only 2 stars are saved, and the tween from zero leaves each star at
		// unit scale.
		Host.Run(0.3f);
		Assert.Equal(new[] { true, false, false }, stars.Select(s => s.gameObject.activeSelf));
		Host.Run(0.25f);
		Assert.Equal(new[] { true, true, false }, stars.Select(s => s.gameObject.activeSelf));
		Host.Run(1f);
		Assert.False(stars[2].gameObject.activeSelf);
		Assert.Equal(Vector3.one, stars[1].transform.localScale);
	}

	/// <summary>Level data: two maps of two missions, fifteen empty task slots each.</summary>
	static BHLevelInfo LevelInfo()
	{
		// Money is 100 * (map + 1) + mission, giving 100, 101, 200 and 201. Hints read "hint map
		// mission", so checks can tell which entry a panel used.
		var info = new GameObject("LevelInfo").AddComponent<BHLevelInfo>();
		info.location = Enumerable.Range(0, 2).Select(l => new BHLevelInfo.Location
		{
			mission = Enumerable.Range(0, 2).Select(m => new BHLevelInfo.Missions
			{
				mission = new Mission { task = Enumerable.Range(0, 15).Select(i => new Task()).ToList() },
				info = new BHLevelInfo.Info { hint = "hint " + l + " " + m },
				parametersLevel = new BHLevelInfo.ParametersLevel { money = 100 * (l + 1) + m },
				trophyObject = new BHLevelInfo.TrophyObject(),
			}).ToArray()
		}).ToArray();
		return info;
	}

	static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }

	static string LastSounds(int count)
	{
		// Joins the names of the last count clips played, oldest first, with spaces between them.
		return string.Join(" ", SoundPlayer.Instance.GetComponent<AudioSource>().Played.TakeLast(count).Select(c => c.name));
	}

	/// <summary>
	/// Each call makes a new 1x1 sprite, so Assert.Same can tell the sprites apart.
	/// </summary>
	static Sprite Sprite() { return UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero); }
}
