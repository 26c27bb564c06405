/*
 * Tests for the menu controllers and settings screens. Each test builds or loads a menu, drives it
 * through the `Host` harness with clicks, key presses and frame runs, then checks which screens,
 * buttons and settings result. Several helpers build a controller in code, wire its fields and
 * buttons, and step the frame loop before the test acts. `UserSettings` and `PlayerPrefs` are
 * shared across tests, so the constructor and `Dispose` reload or wipe them around every test.
 */
using System.Linq;
using ELBELIA.Menu;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using MenuState = TemplateMenuUI.NMenuState;
using SelectionState = TemplateSelectionUI.UITemplateSelectionState;

/// <summary>Menus and settings: every menu controller switches its screens; sound, music and controls apply.</summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// Loads the stored preferences into `UserSettings` so each test starts from what `PlayerPrefs`
	/// holds.
	/// </summary>
	public MenuTests() { UserSettings.ReadPrefs(); }

	public override void Dispose()
	{
		// `NextLevelName` is static, so a value set by one test would otherwise decide the scene
		// that a later test's Play button loads.
		NMenu.NextLevelName = string.Empty;
		// Wipes every saved preference and then re-reads them, so sound, music, money and other
		// saved values cannot leak into the next test.
		PlayerPrefs.DeleteAll();
		UserSettings.ReadPrefs();
		base.Dispose();
	}

	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		// Unity's bool conversion skips a null parent; `false` keeps the new object's local
		// position rather than its world position.
		if (parent) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	static GameObject Btn(string name, Transform parent, UnityAction onClick = null)
	{
		GameObject go = Obj(name, parent);
		var button = go.AddComponent<Button>();
		if (onClick != null) button.onClick.AddListener(onClick);
		return go;
	}

	/// <summary>
	/// The 0.2 s run lets the frame loop see the press before the test checks its effect.
	/// </summary>
	static void Key(KeyCode key) { Host.Press(key); Host.Run(0.2f); }

	static string Scene() { return SceneManager.GetActiveScene().name; }

	/// <summary>A screen shows when it has slid in (tweened) or is switched on.</summary>
	static bool Shows(GameObject panel)
	{
		// A panel with a `TweenPosition` counts as shown only once it has slid home to the local
		// origin; a panel without one counts as shown whenever it is active in the hierarchy.
		return panel.activeInHierarchy && (!panel.GetComponent<TweenPosition>() || panel.transform.localPosition == Vector3.zero);
	}

	[Fact]
	public void EachHeaderButtonShowsItsScreenAndTheHeaderButtonsItNames()
	{
		Load(GameScenes.Menu);
		TemplateMenuUI m = TemplateMenuUI.Instance;
		// The six screens, each with its panel, the header button that opens it and its back
		// button, in the order the test clicks them.
		var screens = new[]
		{
			("Settings", m.settingPanel, m.settingButton, m.settingBackButton),
			("Weapon", m.weaponPanel, m.weaponButton, m.weaponBackButton),
			("InApp", m.inappPanel, m.inappButton, m.inappBackButton),
			("Energy", m.energyPanel, m.energyButton, m.energyBackButton),
			("Statistic", m.statisticPanel, m.statisticButton, m.statisticBackButton),
			("Location", m.locationPanel, m.locationButton, m.locationBackButton),
		};
		foreach (var (name, _, _, _) in screens)
		{
			Click(name + "Button", 0.5f);
			// After each click, only the clicked screen may show: its header button is hidden and
			// its back button shown. Every other screen shows the reverse.
			foreach (var (other, panel, button, back) in screens)
			{
				Assert.Equal(other == name, Shows(panel));
				Assert.Equal(other != name, button.activeSelf);
				Assert.Equal(other == name, back.activeSelf);
			}
			Assert.False(Shows(m.missionPanel));
		}
	}

	[Fact]
	public void BackFromAnOverlayReturnsToTheLastOfNormalAndSelect()
	{
		Load(GameScenes.Menu);
		// Opening a location first puts the menu in `Select`, which each overlay's Back must then
		// return to.
		Click("Location0Button");
		foreach (string s in new[] { "Settings", "Weapon", "InApp", "Energy", "Statistic" })
		{
			Click(s + "Button");
			Click(s + "BackButton");
			Assert.Equal(MenuState.Select, TemplateMenuUI.Instance.State);
		}
		// `LocationButton` leaves the location view, so Back from the next overlay is expected to
		// land on `Normal` rather than `Select`.
		Click("LocationButton");
		Click("SettingsButton");
		Click("SettingsBackButton");
		Assert.Equal(MenuState.Normal, TemplateMenuUI.Instance.State);
	}

	[Fact]
	public void MusicSliderAtZeroTurnsMusicOffRaisingItTurnsItOnAndMusicOnRestoresTheVolume()
	{
		Load(GameScenes.Menu);
		Load(GameScenes.Menu); // the menu again, as after a hunt
		Click("SettingsButton");
		Slider slider = Find("MusicVolumeSlider").GetComponent<Slider>();
		// A slider at zero turns music off. Raising it to 0.6 turns music back on and stores 0.6
		// as the volume.
		slider.value = 0f;
		Assert.False(UserSettings.MusicEnabled);
		slider.value = 0.6f;
		Assert.True(UserSettings.MusicEnabled);
		Assert.Equal(0.6f, UserSettings.MusicVolume);
		// Music Off drops the slider to 0, and Music On brings back the stored 0.6, not some
		// default.
		Click("MusicOffButton");
		Assert.True(!UserSettings.MusicEnabled && slider.value == 0f);
		Click("MusicOnButton");
		Assert.True(UserSettings.MusicVolume == 0.6f && slider.value == 0.6f);
	}

	[Fact]
	public void NMenuReachesNormalOnceTheCustomCodeHasCalledBackAndTheLocalizerIsReady()
	{
		// Clearing the static flag makes the menu run its first-start setup again.
		NMenu.InitComplete = false; // a fresh start of the game
		// The scene is loaded directly rather than through `Load`, so the handler below is
		// attached before any frame has run.
		SceneManager.LoadScene(GameScenes.Menu);
		NMenu menu = NMenu.Instance;
		int told = 0;
		menu.OnInitComplete += () => told++;
		// Half a second covers the custom code's callback and the localizer's start-up; `told`
		// must then be exactly 1, so the event fires once, not once per frame.
		Host.Run(0.5f);
		Assert.Equal(1, told);
		Assert.True(NMenu.InitComplete && Localizator.isInited);
		Assert.Equal(NMenu.NMenuState.Normal, menu.State);
	}

	/// <summary>The template's own menu (no custom UI) in a scene of its own.</summary>
	static NMenu LoadNMenu(bool selectMenu = false)
	{
		// The scene builder runs on each load of "TemplateMenu", so a `Restart` followed by
		// another `LoadNMenu` builds a fresh menu over the same saved preferences.
		Host.RegisterScene("TemplateMenu", () =>
		{
			new GameObject("EventSystem").AddComponent<EventSystem>();
			// `TemplateWidget` holds the menu's buttons and panels; `UserWidget` is a second,
			// empty widget under the same root.
			Transform root = new GameObject("UI Root").AddComponent<UIRoot>().transform, w = Obj("TemplateWidget", root).transform;
			w.gameObject.AddComponent<UIWidget>();
			Obj("UserWidget", root).AddComponent<UIWidget>();
			var menu = new GameObject("NMenu").AddComponent<NMenu>(); // finds its root, widgets and banner
			menu.gameObject.AddComponent<BannerSetup>().menuWidget = Obj("Banner", root).transform;
			// Each button's click is wired straight to the matching `NMenu` handler, so `Click` by
			// name drives the real handlers.
			menu.playButton = Btn("PlayButton", w, menu.OnPlayButton_Click);
			menu.settingsButton = Btn("SettingsButton", w, menu.OnSettingsButton_Click);
			menu.backButton = Btn("BackButton", w, menu.OnBackButton_Click);
			menu.StatisticButton = Btn("StatisticButton", w, menu.OnStatisticButton_Click);
			Transform s = (menu.SettingsPanel = Obj("SettingsPanel", w)).transform;
			menu.soundEnabledButton = Btn("SoundEnabledButton", s, menu.OnSoundEnabledButton_Click);
			menu.soundDisabledButton = Btn("SoundDisabledButton", s, menu.OnSoundDisabledButton_Click);
			menu.musicEnabledButton = Btn("MusicEnabledButton", s, menu.OnMusicEnabledButton_Click);
			menu.musicDisabledButton = Btn("MusicDisabledButton", s, menu.OnMusicDisabledButton_Click);
			// Decides whether Play opens the select panel or loads the next level at once.
			menu.HasSelectLevelMenu = selectMenu;
			menu.SelectLevelPanel = Obj("SelectLevelPanel", w);
			// The level button inside the select panel also calls the Play handler, so a second
			// Play from `Select` is what loads the level.
			Btn("LevelButton", menu.SelectLevelPanel.transform, menu.OnPlayButton_Click);
		});
		Load("TemplateMenu");
		return NMenu.Instance;
	}

	[Fact]
	public void NMenuSettingsShowTheSavedSoundAndMusicAndSoundEnabledTurnsSoundOffForGood()
	{
		// Music is saved as off before the menu is built, so the settings screen must read it from
		// preferences.
		PlayerPrefsHelper.SetBool("music", false);
		NMenu menu = LoadNMenu();
		Click("SettingsButton");
		Assert.True(menu.SettingsPanel.activeSelf && !menu.settingsButton.activeSelf);
		// Expected: the sound-enabled button shown (sound on by default), sound-disabled hidden,
		// music-enabled hidden and music-disabled shown.
		Assert.Equal(new[] { true, false, false, true },
			new[] { menu.soundEnabledButton, menu.soundDisabledButton, menu.musicEnabledButton, menu.musicDisabledButton }.Select(b => b.activeSelf));

		Click("SoundEnabledButton");
		Assert.False(UserSettings.SoundEnabled);
		Assert.False(menu.soundEnabledButton.activeSelf);
		Assert.True(menu.soundDisabledButton.activeSelf);

		// After a restart the new menu must still show sound as disabled, so the click saved the
		// setting as well as switching it.
		Restart();
		menu = LoadNMenu();
		Click("SettingsButton");
		Assert.True(menu.soundDisabledButton.activeSelf);
	}

	[Fact]
	public void NMenuWithoutAStatisticsMenuHidesTheStatisticsButton()
	{
		LoadNMenu();
		// `GameObject.Find` returns only active objects, so this passes when the menu has
		// deactivated the statistics button that `LoadNMenu` created.
		Assert.False(GameObject.Find("StatisticButton"));
	}

	[Fact]
	public void EscapeOnAnNMenuScreenReturnsToNormal()
	{
		NMenu menu = LoadNMenu();
		Click("SettingsButton");
		Key(KeyCode.Escape);
		Assert.Equal(NMenu.NMenuState.Normal, menu.State);
		Assert.False(menu.SettingsPanel.activeSelf);
		Assert.True(menu.playButton.activeSelf && menu.settingsButton.activeSelf);
	}

	[Fact]
	public void NMenuPlayWithASelectMenuOpensSelectThenLoadsTheLevel()
	{
		// Loads the game's menu first, so the template menu scene is opened from there.
		Load(GameScenes.Menu);
		NMenu menu = LoadNMenu(true);
		// `NextLevelName` names the scene to load; `Dispose` clears it afterwards.
		NMenu.NextLevelName = GameScenes.Level;
		Click("PlayButton");
		Assert.Equal(NMenu.NMenuState.Select, menu.State);
		Assert.True(menu.SelectLevelPanel.activeSelf && !menu.playButton.activeSelf);
		Click("LevelButton");
		Assert.Equal(GameScenes.Level, Scene());
	}

	[Fact]
	public void NMenuNextLevelCountsFromTheMenusScene()
	{
		Load(GameScenes.Menu);
		// `NextLevel` here is relative: the menu's index 4 plus an offset of -3 gives build index
		// 1.
		LoadNMenu(); // build index 4, after the game's four scenes
		NMenu.NextLevel = 1 - 4; // the forest, three scenes back
		Click("PlayButton");
		Assert.Equal(GameScenes.Level, Scene());
		// Puts the static back to 1 so later tests load levels as usual.
		NMenu.NextLevel = 1;
	}

	[Fact]
	public void UITemplateMenuPlayLoadsTheLevelOfTheSavedMap()
	{
		Load(GameScenes.Menu);
		Host.Build(() =>
		{
			var menu = new GameObject("TemplateMenu").AddComponent<UITemplateMenu>();
			Transform t = menu.transform;
			// Nine placeholder children fill the button and widget fields the menu touches; only
			// Play is a real button.
			GameObject[] o = new GameObject[9].Select((_, i) => Obj("Part" + i, t)).ToArray();
			menu.templateButtons = new TemplateButtons { playButton = Btn("TemplatePlayButton", t, menu.OnPlayButton_Click), settingButton = o[0], backButton = o[1], inAppButton = o[2] };
			menu.templateWidgets = new TemplateWidgets { logo = o[3], setting = o[4], level = o[5], mission = o[6], weapon = o[7], inApp = o[8] };
		});
		// One frame lets the new menu start before it is clicked.
		Host.Step();
		Click("TemplatePlayButton");
		Assert.Equal(GameScenes.Level, Scene());
	}

	[Fact]
	public void TemplateSelectionStepsFromLevelsToMissionsToWeaponsAndBackToTheMenu()
	{
		Load(GameScenes.Menu);
		Host.RegisterScene("Selection", () =>
		{
			new GameObject("EventSystem").AddComponent<EventSystem>();
			var ui = new GameObject("SelectionUI").AddComponent<TemplateSelectionUI>();
			Transform t = ui.transform;
			// `alpha` is set to 0.1 on the selection UI before its panels are wired.
			ui.alpha = 0.1f;
			(ui.LevelSelectionPanel, ui.MissionSelectionPanel, ui.WeaponSelectionPanel) = (Obj("Levels", t).AddComponent<CanvasGroup>(), Obj("Missions", t).AddComponent<CanvasGroup>(), Obj("Weapons", t).AddComponent<CanvasGroup>());
			(ui.backButton, ui.playButton) = (Btn("BackButton", t), Btn("PlayButton", ui.WeaponSelectionPanel.transform));
			ui.SelectMissionButtons = new[] { Btn("MissionButton", ui.MissionSelectionPanel.transform) };
			(ui.MenuLevelName, ui.GameLevelName) = (GameScenes.Menu, new[] { GameScenes.Level });
			// This button stands in for a location's next button and moves the selection from
			// levels to missions.
			Btn("ForestNext", ui.LevelSelectionPanel.transform, ui.OnMissionButton_Click); // as a location's next button
		});
		// The 1 s run gives the panels time to fade before the first check.
		Load("Selection", 1f);
		TemplateSelectionUI s = TemplateSelectionUI.instance;
		CanvasGroup[] panels = { s.LevelSelectionPanel, s.MissionSelectionPanel, s.WeaponSelectionPanel };
		// The steps go from levels (0) to missions (1), to weapons (2), then back twice. Each pair
		// is a button to click (empty for none) and the state expected after it.
		foreach (var (click, shown) in new[] { ("", 0), ("ForestNext", 1), ("MissionButton", 2), ("BackButton", 1), ("BackButton", 0) })
		{
			if (click != "") Click(click, 1f);
			Assert.Equal((SelectionState)shown, s.State);
			// Only the panel at the expected index may be active with alpha 1; any other must be
			// inactive or at alpha 0.
			Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == shown ? 1f : 0f), panels.Select(p => p.gameObject.activeSelf ? p.alpha : 0f));
		}
		// Back on the first panel leaves the selection and loads `MenuLevelName`.
		Click("BackButton");
		Assert.Equal(GameScenes.Menu, Scene());
	}

	/// <summary>A custom menu of Main, Shop, Settings and an Info popup (not kept for Back): clicks each
	/// button and checks the screen then shown.</summary>
	static void WalkCustomMenu(params (string click, string shown)[] steps)
	{
		CustomMenuController menu = null;
		Host.Build(() =>
		{
			new GameObject("EventSystem").AddComponent<EventSystem>();
			menu = new GameObject("CustomMenu").AddComponent<CustomMenuController>();
			menu.startState = "Main";
			foreach (string n in new[] { "Main", "Shop", "Settings", "Info" })
				menu.menuItems.Add(new MenuItems { Name = n, panel = Obj(n), last = n != "Info", exits = new Exit[0] });
			// Main's only exit to Shop goes through its `exits` list; the remaining exits are
			// `ExitItem` components added below.
			menu.menuItems[0].exits = new[] { new Exit { ExitName = "Shop", exitButton = Btn("ShopButton", menu.menuItems[0].panel.transform).GetComponent<Button>() } };
			// Each entry is a button name, the index of the screen that holds it, the screen it
			// leads to, and whether it acts as Back (the exit name is empty for Back buttons).
			foreach (var (button, item, exit, back) in new[] { ("ToSettings", 1, "Settings", false), ("ShopBack", 1, "", true), ("SettingsBack", 2, "", true),
				("MainInfo", 0, "Info", false), ("MainBack", 0, "", true), ("ShopInfo", 1, "Info", false), ("InfoToMain", 3, "Main", false), ("InfoBack", 3, "", true) })
			{
				var e = Obj(button, menu.menuItems[item].panel.transform).AddComponent<ExitItem>();
				(e.exitButton, e.ExitName, e.OnBack) = (e.gameObject.AddComponent<Button>(), exit, back);
			}
		});
		Host.Step();
		// The empty first step checks that the menu opens on Main. After each click exactly one
		// panel must be active, and `Single` fails if none or several are.
		foreach (var (click, shown) in steps.Prepend(("", "Main")))
		{
			if (click != "") Click(click);
			Assert.Equal(shown, menu.menuItems.Single(i => i.panel.activeSelf).Name);
		}
	}

	[Fact]
	public void CustomMenuExitsSwitchStatesAndBackReturnsToThePreviousOne()
	{
		WalkCustomMenu(("ShopButton", "Shop"), ("ToSettings", "Settings"), ("SettingsBack", "Shop"), ("ShopBack", "Main"));
	}

	[Fact]
	public void CustomMenuBackRetracesTheScreensAfterANamedExitAndClosesAPopupOverTheFirstScreen()
	{
		// Traced: Info over Main closes back to Main. Shop's Info popup then exits by name to
		// Main. Back from Main returns to Shop, because Info was not kept, and Back from Shop
		// returns to Main.
		WalkCustomMenu(("MainInfo", "Info"), ("InfoBack", "Main"), ("ShopButton", "Shop"), ("ShopInfo", "Info"), ("InfoToMain", "Main"), ("MainBack", "Shop"), ("ShopBack", "Main"));
	}

	static BHScrollSelectControll ScrollSelect()
	{
		BHScrollSelectControll c = null;
		Host.Build(() =>
		{
			new GameObject("EventSystem").AddComponent<EventSystem>();
			c = new GameObject("ShopSelect").AddComponent<BHScrollSelectControll>();
			Transform t = c.transform;
			(c.weaponPanel, c.characteristicWeaponPanel, c.bagsPanel, c.characteristicBagPanel) = (Obj("Weapons", t), Obj("WeaponStats", t), Obj("Bags", t), Obj("BagStats", t, false));
			(c.activeWeaponButton, c.inActiveWeaponButton) = (Obj("WeaponTabOn", t), Btn("WeaponTab", t, c.ChangePanel));
			(c.activeBagButton, c.inActiveBagButton) = (Obj("BagTabOn", t), Btn("BagTab", t, c.ChangePanel));
		});
		Host.Step();
		return c;
	}

	/// <summary>The bag view (or, if not bags, the weapon view) shows whole and the other not at all.</summary>
	static void AssertView(BHScrollSelectControll c, bool bags)
	{
		// The weapon panel, its stats, the active weapon tab and the inactive bag tab go together;
		// the four bag counterparts must each be in the opposite state.
		Assert.All(new[] { c.weaponPanel, c.characteristicWeaponPanel, c.activeWeaponButton, c.inActiveBagButton }, g => Assert.Equal(!bags, g.activeSelf));
		Assert.All(new[] { c.bagsPanel, c.characteristicBagPanel, c.activeBagButton, c.inActiveWeaponButton }, g => Assert.Equal(bags, g.activeSelf));
	}

	[Fact]
	public void ScrollSelectSwitchesBetweenTheWeaponAndBagViews()
	{
		BHScrollSelectControll c = ScrollSelect();
		foreach (var (click, bags) in new[] { ("", false), ("BagTab", true), ("WeaponTab", false) })
		{
			if (click != "") Click(click);
			AssertView(c, bags);
		}
	}

	[Fact]
	public void ScrollSelectClosedOnTheBagViewReopensOnTheWholeWeaponView()
	{
		BHScrollSelectControll c = ScrollSelect();
		Click("BagTab");
		// Turning the controller off and on must reset it to the weapon view, whatever tab was
		// open.
		c.gameObject.SetActive(false);
		c.gameObject.SetActive(true);
		AssertView(c, false);
	}

	/// <summary>The level's sound: its mixer, music and ambient sources, and two effect sources under it.</summary>
	static VolumeControll AddVolumeControll()
	{
		VolumeControll v = null;
		Host.Build(() =>
		{
			// Music and Ambient are created as separate objects, not children, so
			// `GetComponentsInChildren` later finds only the two effect sources.
			v = new GameObject("Sound").AddComponent<VolumeControll>();
			v.Mixer = AudioMixer.Create("Master", "Master");
			v.musicSource = new GameObject("Music").AddComponent<AudioSource>();
			v.ambientSource = new GameObject("Ambient").AddComponent<AudioSource>();
			Obj("Birds", v.transform).AddComponent<AudioSource>().volume = 0.8f;
			Obj("Wind", v.transform).AddComponent<AudioSource>().volume = 0.3f;
		});
		// Two seconds give the controller time to read the settings and set the mixer.
		Host.Run(2f);
		return v;
	}

	static float Db(VolumeControll v, string parameter)
	{
		// `GetFloat` returns false for an unknown parameter, which fails the test rather than
		// returning a default.
		Assert.True(v.Mixer.GetFloat(parameter, out float value));
		return value;
	}

	[Fact]
	public void VolumeControllSetsTheMixerFromTheSettingsAndMutesItsSourcesOutsideNormal()
	{
		PlayerPrefsHelper.SetFloat("soundVolume", 0.5f);
		PlayLevel();
		UserSettings.SetMusicVolume(0.25f);
		VolumeControll v = AddVolumeControll();
		// The asserted dB values, -20 for sound at 0.5 and -30 for music at 0.25, lie on a
		// straight line from -40 at zero to 0 at one.
		Assert.Equal(-20f, Db(v, "SoundValue"));
		Assert.Equal(-30f, Db(v, "MusicValue"), 2);
		UserSettings.SetSoundEnabled(false);
		UserSettings.SetMusicEnabled(false);
		Host.Step();
		// With sound and music disabled, both parameters are expected at -80 after one frame.
		Assert.Equal(-80f, Db(v, "SoundValue"));
		Assert.Equal(-80f, Db(v, "MusicValue"));

		AudioSource[] effects = v.GetComponentsInChildren<AudioSource>();
		// Escape opens the pause menu, where every effect source and the music source must be at
		// volume zero.
		Key(KeyCode.Escape);
		Assert.Equal(NGameMenu.NGameMenuState.Pause, NGameMenu.Instance.State);
		Assert.All(effects.Append(v.musicSource), s => Assert.Equal(0f, s.volume));
		Key(KeyCode.Escape);
		Assert.Equal(NGameMenu.NGameMenuState.Normal, NGameMenu.Instance.State);
		// Back in `Normal`, the sources are expected at 0.8, 0.3 and 0.5: the two effects' own
		// volumes and then the music source.
		Assert.Equal(new[] { 0.8f, 0.3f, 0.5f }, effects.Append(v.musicSource).Select(s => s.volume));
	}

	[Fact]
	public void WeaponsStay40DbDownDuringTheBulletCamera()
	{
		PlayerPrefsHelper.SetFloat("soundVolume", 0.5f);
		PlayLevel();
		VolumeControll v = AddVolumeControll();
		// The `action` state is expected to set `WeaponValue` to -40. Returning to `normal` is
		// expected to set it to -20, the same value the 0.5 sound setting gives `SoundValue`.
		BHWeaponEventAggregator.SwichState(BHWeaponEventAggregator.State.action);
		Host.Step();
		Assert.Equal(-40f, Db(v, "WeaponValue"));
		BHWeaponEventAggregator.SwichState(BHWeaponEventAggregator.State.normal);
		Host.Step();
		Assert.Equal(-20f, Db(v, "WeaponValue"));
	}

	static SwitchControls AddSwitchControls()
	{
		SwitchControls c = null;
		Host.Build(() =>
		{
			c = new GameObject("Controls").AddComponent<SwitchControls>();
			(c.MobileGUI, c.Keyboard) = (Obj("MobileGUI"), Obj("KeyboardHint"));
			c.sensivitySlider = Obj("SensitivitySlider").AddComponent<Slider>();
			// The slider calls `ChangeSensivity` on every value change, so setting `value` in the
			// test applies the change at once.
			c.sensivitySlider.onValueChanged.AddListener(value => c.ChangeSensivity());
		});
		Host.Run(0.2f);
		return c;
	}

	[Fact]
	public void SensitivitySliderSetsTheLookSensitivityAndSavesIt()
	{
		PlayLevel();
		GameObject player = GameObject.FindWithTag("Player");
		player.AddComponent<CrossPlatformAutoSensitivity>();
		AddSwitchControls().sensivitySlider.value = 0.6f;
		// A slider at 0.6 is expected to give a look sensitivity of 3 and to store 0.6 under
		// "Sensivity".
		Assert.Equal(3f, player.GetComponent<FPSController>().sensitivityX, 4);
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("Sensivity"));
	}

	[Fact]
	public void KeyboardHintGoesAwayAfterTheFirstKeyAndStaysAway()
	{
		PlayLevel();
		SwitchControls c = AddSwitchControls();
		Host.Run(0.5f);
		// After half a second with no key pressed, the keyboard hint still exists.
		Assert.True(c.Keyboard);
		Key(KeyCode.W);
		// Unity's bool conversion is false once the hint object is destroyed.
		Assert.False(c.Keyboard);
		Restart();
		// After a restart, the new controls must not bring the hint back, so its dismissal is
		// saved.
		Assert.False(AddSwitchControls().Keyboard);
	}
}
