/*
 * Drives a level through the main menu and the in-game menu by loading scenes through Host,
 * pressing keys, clicking named buttons and advancing frames or game time. It then checks
 * NGameMenu's state, Time.timeScale, the active scene, saved PlayerPrefs and which named panels
 * are active. The helpers share one path: PlayTemplateLevel and PlayMission reach a level from the
 * menu, Pause presses Escape and waits a frame, and Reloads proves that an action replaced the
 * level. Listeners on static events, and the static kostil flag, are removed or reset in finally
 * blocks so they cannot leak into later tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using State = NGameMenu.NGameMenuState;

/// <summary>Loading a level from the menu and the in-game menu around play: pause, win, loss, energy,
/// restart, next level and back to the menu.</summary>
public class LevelMenuTests : GameTest
{
	/// <summary>
	/// Read through the singleton on every use, so after a reload it returns the new level's menu
	/// and not the destroyed one.
	/// </summary>
	static NGameMenu Menu { get { return NGameMenu.Instance; } }

	/// <summary>
	/// GameObject.Find returns only active objects, and a null GameObject converts to false, so
	/// Shown tells whether the named panel or button is currently visible.
	/// </summary>
	static bool Shown(string name) { return GameObject.Find(name); }

	/// <summary>The forest as a scene holding the template's own pause and energy panels and
	/// AutoResume on; reached from the main menu.</summary>
	static void PlayTemplateLevel()
	{
		// The registered build runs when the scene loads. It builds the standard level and then
		// hands the menu two extra panels, so later checks can see that the menu keeps them hidden
		// and shows its own panels.
		Host.RegisterScene("TemplateForest", () =>
		{
			LevelScene.Build();
			NGameMenu menu = Object.FindObjectOfType<NGameMenu>();
			menu.AutoResume = true;
			menu.pausePanel = new GameObject("TemplatePausePanel");
			menu.energyPanel = new GameObject("TemplateEnergyPanel");
		});
		// Loading the menu first reaches the level the way a player does, through the menu's saved
		// choices.
		Load(GameScenes.Menu);
		Load("TemplateForest");
	}

	static void Pause()
	{
		// The key press takes effect only on the next frame, so Step must follow Press before the
		// state is read.
		Host.Press(KeyCode.Escape);
		Host.Step();
		Assert.Equal(State.Pause, Menu.State);
	}

	static void PlayMission(int mission)
	{
		Load(GameScenes.Menu);
		// Level and star key are set while the menu is loaded, before the level scene starts and
		// reads them.
		BraviLinetting.SetThisLevel(mission);
		BraviLinetting.SetStarsName(LevelScene.StarKeys[mission]);
		Load(GameScenes.Level);
	}

	static void Reloads(System.Action act)
	{
		// After a reload the old instance is destroyed, and Unity's bool conversion on a destroyed
		// object is false, so Assert.False(before) proves the level was really reloaded.
		BHTemplateUI before = BHTemplateUI.instance;
		act();
		Assert.False(before);
		Assert.Equal(GameScenes.Level, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void PlayInTheMainMenuLoadsTheLevelOfTheSavedMap()
	{
		Host.RegisterScene("Winter", LevelScene.Build);
		Load(GameScenes.Menu);
		// Points location 1's scene name at the registered Winter scene, so pressing Play loads a
		// scene the test can recognise.
		Object.FindObjectOfType<TemplateMenuUI>().Levels[1] = "Winter";
		BraviLinetting.SetMoney(1000);
		Click("Location1BuyButton");
		Click("Location1Button");
		Click("Location1Mission0Button");
		Click("Location1PlayButton", 2f);
		Assert.Equal("Winter", SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefs.GetInt("map"));
		Assert.Equal(4, PlayerPrefs.GetInt("energy"));
	}

	[Fact]
	public void LevelDataKeepsItsFirstCopyAcrossLoads()
	{
		PlayLevel();
		Levels levels = Levels.instance;
		BHLevelInfo info = BHLevelInfo.instance;
		Load(GameScenes.Menu);
		// Single() throws when a second copy exists, so these lines fail if loading the menu left
		// a duplicate or replaced the first copy.
		Assert.Same(levels, Object.FindObjectsOfType<Levels>().Single());
		Assert.Same(info, Object.FindObjectsOfType<BHLevelInfo>().Single());
		Assert.Same(levels, Levels.instance);
	}

	[Fact]
	public void LogicLoaderPutsTheMissionControlsUnderItselfStretched()
	{
		// The prefab's offsets and scale are moved away from the defaults, so the later checks
		// prove that the loader reset them to zero offsets and unit scale under Controls.
		RectTransform prefab = LevelScene.HuntControls.GetComponent<RectTransform>();
		prefab.offsetMax = new Vector2(30f, 20f);
		prefab.localScale = new Vector3(2f, 2f, 1f);
		PlayLevel();
		Transform controls = Find("FireButton").transform.parent;
		Assert.Same(Find("Controls").transform, controls.parent);
		Assert.Equal(Vector2.zero, controls.GetComponent<RectTransform>().offsetMax);
		Assert.Equal(Vector2.one, (Vector2)controls.localScale);
	}

	[Fact]
	public void LoadTestLoadsItsMenuUnderRootStretchedAndUnloadsIt()
	{
		GameObject prefab = Host.Prefab("ShopMenu");
		RectTransform shape = prefab.AddComponent<RectTransform>();
		shape.offsetMin = new Vector2(-5f, -5f);
		shape.offsetMax = new Vector2(5f, 5f);
		Host.RegisterResource("Menus/Shop", prefab);
		LoadTest loader = null;
		Host.Build(() =>
		{
			loader = new GameObject("Loader").AddComponent<LoadTest>();
			loader.loadMenu = "Menus/Shop";
			loader.root = new GameObject("Root");
		});
		// One frame lets the built objects initialise before Load is called.
		Host.Step();
		loader.Load();
		RectTransform menu = loader.root.transform.GetChild(0).GetComponent<RectTransform>();
		Assert.Equal(Vector2.zero, menu.offsetMin);
		Assert.Equal(Vector2.zero, menu.offsetMax);
		loader.Unload();
		// Unity destroys objects at the end of the frame, so the step must come before the check.
		// The == null test uses Unity's overloaded equality, which is true for a destroyed object.
		Host.Step();
		Assert.True(menu == null);
		Assert.Equal(0, loader.root.transform.childCount);
	}

	[Fact]
	public void StartPointMovesTheOnePlayerThereRemovesExtrasOrSpawnsOne()
	{
		GameObject hunter = Host.Prefab("Hunter");
		hunter.AddComponent<FPSController>();
		Host.RegisterResource("Prefabs/Player/Hunter", hunter);
		Host.Build(() =>
		{
			BHStartPoint start = new GameObject("Start").AddComponent<BHStartPoint>();
			start.transform.position = new Vector3(3f, 0f, 4f);
			start.spawnPlayerToStart = true;
			start.spawnObject = "Hunter";
		});
		Host.Step();
		Assert.Equal(new Vector3(3f, 0f, 4f), Object.FindObjectsOfType<FPSController>().Single().transform.position);

		// The second build adds an extra FPSController and a rotated start point. Single() then
		// shows that exactly one player remains, placed at the new point and turned 90 degrees.
		Host.Build(() =>
		{
			new GameObject("Extra").AddComponent<FPSController>();
			BHStartPoint start = new GameObject("Start2").AddComponent<BHStartPoint>();
			start.transform.position = new Vector3(-7f, 1f, 2f);
			start.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			start.spawnPlayerToStart = true;
			start.spawnObject = "Hunter";
		});
		Host.Step();
		FPSController player = Object.FindObjectsOfType<FPSController>().Single();
		Assert.Equal(new Vector3(-7f, 1f, 2f), player.transform.position);
		// The yaw is compared to three decimals because eulerAngles is derived from a quaternion
		// and may differ slightly from 90.
		Assert.Equal(90f, player.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void KostilRemovesNewCopiesOnlyOnceItsFlagIsSet()
	{
		kostil kept = null, late = null;
		Host.Build(() => kept = new GameObject("Kostil").AddComponent<kostil>());
		// The flag is static, so it is reset in finally; left set, it would destroy new copies in
		// every later test.
		kostil.destroyNewInstances = true;
		try
		{
			Host.Build(() => late = new GameObject("Kostil2").AddComponent<kostil>());
			Host.Step();
		}
		finally { kostil.destroyNewInstances = false; }
		Assert.True(kept);
		Assert.False(late);
	}

	[Fact]
	public void GameMenuStartsNormalAndEscapeOrThePauseButtonPausesAndResumes()
	{
		var told = new List<State>();
		UnityEngine.Events.UnityAction<State> listen = told.Add;
		// The listener is attached before the level loads, so it records the Normal state raised
		// at start; exactly one event is expected.
		NGameMenu.NEvent.AddListener(listen);
		try { PlayLevel(); }
		finally { NGameMenu.NEvent.RemoveListener(listen); }
		Assert.Equal(new[] { State.Normal }, told);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("PausePanel"));

		Pause();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("PausePanel"));
		Host.Press(KeyCode.Escape);
		Host.Step();
		Assert.Equal(State.Normal, Menu.State);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("PausePanel"));

		Click("MenuPauseButton");
		Assert.Equal(State.Pause, Menu.State);
		Click("ResumeButton");
		Assert.Equal(State.Normal, Menu.State);
	}

	[Fact]
	public void AdPausesComeATenthOfASecondLaterAndTheResumeEventEndsOnlyThem()
	{
		PlayTemplateLevel();
		// The first two actions come from ad handling and the third from the raise method; each is
		// expected to pause the menu after 0.1 s rather than on the same frame.
		System.Action[] pauses = { AMEvents.Ad.Interstitial.Show, AMEvents.Ad.ClickCross, AMEvents.AMEvents.RaisePause };
		foreach (System.Action pause in pauses)
		{
			pause();
			Host.Step();
			Assert.Equal(State.Normal, Menu.State);
			Host.Run(0.1f);
			Assert.Equal(State.Pause, Menu.State);
			Assert.Equal(0f, Time.timeScale);
			// RaiseResume returns to Normal without a frame step. After the loop, a pause made
			// with Escape is expected to survive it, so the event ends only ad pauses.
			AMEvents.AMEvents.RaiseResume();
			Assert.Equal(State.Normal, Menu.State);
			Host.Step();
		}
		Pause();
		AMEvents.AMEvents.RaiseResume();
		Host.Step();
		Assert.Equal(State.Pause, Menu.State);
	}

	[Fact]
	public void TimeRunningOutLosesAndAWinBothRunAtHalfSpeedWithTheirPanels()
	{
		PlayLevel();
		// A 1-second timer with 3.5 s of run time leaves ample margin for the timer to expire and
		// the loss to show.
		BHGameLogics.instance.timerWork.timeInSecondsP = 1f;
		Host.Run(3.5f);
		Assert.Equal(State.Loss, Menu.State);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Shown("LossPanel") && Shown("RestartButton"));
		Assert.False(Shown("WinPanel"));

		// Reloading the level clears the loss, so the win is checked on a fresh level.
		Load(GameScenes.Level);
		BHGameLogics.instance.OnWon();
		Assert.Equal(State.Win, Menu.State);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Shown("WinPanel") && Shown("NextLevelButton"));
		Assert.False(Shown("LossPanel"));
	}

	[Fact]
	public void EnergyScreenStopsTimeAndBackReturnsToTheStateBefore()
	{
		PlayLevel();
		Pause();
		Click("EnergyButton");
		Assert.Equal(State.Energy, Menu.State);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("EnergyPanel"));
		Click("EnergyBackButton");
		Assert.Equal(State.Pause, Menu.State);
		Assert.False(Shown("EnergyPanel"));

		// The energy screen is opened this time from the win state, and Back must restore both the
		// Win state and its half speed.
		BHGameLogics.instance.OnWon();
		Click("EnergyButton");
		Click("EnergyBackButton");
		Assert.Equal(State.Win, Menu.State);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Shown("WinPanel"));
	}

	[Fact]
	public void GameMenuRestartReloadsTheLevelWithThePluginInIt()
	{
		PlayLevel();
		// The plugin objects are placed in the level to check that a restart still reloads with
		// them present.
		Host.Build(() =>
		{
			new GameObject("Plugin").AddComponent<CustomCode.CustomResourcesManager>();
			new GameObject("InitGCCS").AddComponent<InitGCCS>();
		});
		Host.Step();
		NGameMenu before = Menu;
		before.OnRestartButton_Click();
		Host.Step();
		Assert.Equal(GameScenes.Level, SceneManager.GetActiveScene().name);
		Assert.False(before);
		// A second step lets the new level's menu start before its state is read.
		Host.Step();
		Assert.Equal(State.Normal, Menu.State);
	}

	[Fact]
	public void GameMenuNextLevelLoadsTheNextAndEscapeAfterALossGoesToTheMainMenu()
	{
		Host.RegisterScene("Forest2", LevelScene.Build);
		PlayLevel();
		Menu.NextLevel = 4; // build index: after the start's four scenes
		Menu.OnNextLevelButton_Click();
		Host.Step();
		Assert.Equal("Forest2", SceneManager.GetActiveScene().name);

		// The step lets the new level finish starting before the loss is raised.
		Host.Step();
		Menu.OnLost();
		Host.Press(KeyCode.Escape);
		Host.Step();
		Assert.Equal(GameScenes.Menu, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TemplateUIHandsItsPanelsAndButtonsToTheGameMenu()
	{
		PlayTemplateLevel();
		Assert.False(Shown("TemplatePausePanel") || Shown("TemplateEnergyPanel"));
		Pause();
		Assert.True(Shown("PausePanel"));
		Assert.False(Shown("TemplatePausePanel"));
		Click("EnergyButton");
		Assert.True(Shown("EnergyPanel"));
		Click("EnergyBackButton");
		Click("ResumeButton");
		Assert.Equal(State.Normal, Menu.State);
	}

	[Fact]
	public void RestartSpendsAnEnergyAndReloadsAfterAReadyInterstitial()
	{
		// Counts interstitial impressions. The first restart shows one ad and leaves energy at 3.
		// After DisableAd, a second restart shows none and leaves 2. At zero energy the UI
		// instance stays the same, so nothing reloads; once infinite energy is bought, a restart
		// reloads and energy stays at 0.
		int shown = 0;
		System.Action count = () => shown++;
		AMEvents.Ad.Interstitial.Impression += count;
		try
		{
			PlayLevel();
			Pause();
			Reloads(() => Click("RestartButton"));
			Assert.Equal(1, shown);
			Assert.Equal(3, PlayerPrefs.GetInt("energy"));
			Assert.Equal(State.Normal, Menu.State);

			AMEvents.Ad.Banner.DisableAd();
			Pause();
			Reloads(() => Click("RestartButton"));
			Assert.Equal(1, shown);
			Assert.Equal(2, PlayerPrefs.GetInt("energy"));

			PlayerPrefs.SetInt("energy", 0);
			Pause();
			BHTemplateUI ui = BHTemplateUI.instance;
			Click("RestartButton");
			Assert.Same(ui, BHTemplateUI.instance);
			BraviLinetting.BuyInfinityEnergy(true);
			Reloads(() => Click("RestartButton"));
			Assert.Equal(0, PlayerPrefs.GetInt("energy"));
		}
		finally { AMEvents.Ad.Interstitial.Impression -= count; }
	}

	[Fact]
	public void NextLevelNeedsThreeStarsPerMissionAndMovesToTheNextMission()
	{
		// Missions 0 to 2 hold 2, 0 and 3 stars after the win, a sum of 5, and the next button is
		// off. Setting mission 1 to 1 star raises the sum to 6, and the need message goes.
		PlayerPrefs.SetInt(LevelScene.StarKeys[0], 2);
		PlayMission(2);
		BHGameLogics.instance.OnWon();
		Assert.Equal(3, PlayerPrefs.GetInt(LevelScene.StarKeys[2]));
		Assert.False(Find("NextLevelButton").GetComponent<Button>().interactable);
		Assert.True(Shown("NeedMoreStars"));

		PlayerPrefs.SetInt(LevelScene.StarKeys[1], 1);
		// The reload keeps mission 2 current, because the level and star key were saved before.
		Load(GameScenes.Level);
		BHGameLogics.instance.OnWon();
		Assert.False(Shown("NeedMoreStars"));
		Reloads(() => Click("NextLevelButton"));
		Assert.Equal(3, BraviLinetting.ThisLevel);
		Assert.Equal(LevelScene.StarKeys[3], BraviLinetting.GetStarsName());
		Assert.Equal(4, PlayerPrefs.GetInt("energy"));
	}

	[Fact]
	public void NextLevelRefusedAtNoEnergyKeepsTheMissionForTheRestart()
	{
		// The click at zero energy must not move the mission on, so the restart, with energy back
		// at 1, replays mission 0 under its own star key.
		PlayMission(0);
		BHGameLogics.instance.OnWon();
		PlayerPrefs.SetInt("energy", 0);
		Click("NextLevelButton");
		PlayerPrefs.SetInt("energy", 1);
		Reloads(() => Click("RestartButton"));
		Assert.Equal(0, BraviLinetting.ThisLevel);
		Assert.Equal(LevelScene.StarKeys[0], BraviLinetting.GetStarsName());
	}

	[Fact]
	public void NextLevelAfterTheFifthMissionGoesToTheMainMenu()
	{
		// Missions 0 to 3 get full stars, so Next after mission 4 is open, and it leads to the
		// menu instead of a sixth mission.
		foreach (string key in LevelScene.StarKeys.Take(4)) PlayerPrefs.SetInt(key, 3);
		PlayMission(4);
		BHGameLogics.instance.OnWon();
		Click("NextLevelButton");
		Assert.Equal(GameScenes.Menu, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void WinAndLossPanelsReportTheMissionWithTheTimePlayed()
	{
		PlayMission(1);
		// The log numbers move opposite to the timer: a timer 40 s higher (200.5 to 240.5) logs 40
		// s fewer (100 to 60). The 1 matches the chosen mission.
		BHGameLogics.instance.timerWork.timeInSecondsP = 200.5f;
		BHGameLogics.instance.OnWon();
		BHTemplateUI.instance.WinEnabled();
		Assert.Contains("Voronki: MissionDone 0 1 100", Debug.Logged);
		Assert.True(Shown("WinPanel"));
		Assert.False(Shown("AmmoBackground"));

		Load(GameScenes.Level);
		BHGameLogics.instance.timerWork.timeInSecondsP = 240.5f;
		Menu.OnLost();
		BHTemplateUI.instance.LossEnabled();
		Assert.Contains("Voronki: MissionFailed 0 1 60", Debug.Logged);
		Assert.True(Shown("LossPanel"));
	}
}
