// Buttons of the hunting level (GameObject names for `click`):
//   MenuPauseButton  the in-game menu's pause button (Escape also pauses and resumes)
//   PauseButton      the level's own pause button (shown on phone builds only)
//   ResumeButton     pause panel: back to the hunt
//   MenuButton       pause, win and loss: back to the main menu
//   RestartButton    pause, win and loss: play the mission again (costs one energy)
//   EnergyButton     pause, win and loss: the energy screen; EnergyBackButton leaves it
//   NextLevelButton  win panel: the next mission
//   FireButton, ReloadButton, ZoomButton   the on-screen weapon controls
//   DogButton        the dog: search for the nearest animal, or back to the player
//   CageButton       places the cage (shows near the cage spot once it comes up; E does the same)
// Places for `walk`: animal, LeftDoor (the car's driver door: ends a mission whose tasks are done),
// BackDoor (the car's boot: empties the backpack), CageSpot, HunterSign (where the monster is awaited),
// CageCentre (the caught monster).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RootMotion.FinalIK;
using static SceneParts;

/// <summary>
/// The hunting level "Forest" as the editor would hold it: the player with the rifle, the deer and
/// the places they walk between, the car with its doors, the dog, the cage spot, the ground, the
/// mission logic and the level's UI; also the level data (Levels, BHLevelInfo) that lives on from the
/// main menu.
/// </summary>
public static class LevelScene
{
	/// <summary>Missions of the one location; Levels.level and the stars keys follow the same order.</summary>
	public const int Missions = 5;
	/// <summary>The prefs key of each mission's stars (BHMissionPanelControll.Mission.playerPref).</summary>
	public static readonly string[] StarKeys = StarKeysOf("Forest");
	public static string[] StarKeysOf(string location) { return Enumerable.Range(1, Missions).Select(i => location.ToLowerInvariant() + "_stars_" + i).ToArray(); }
	/// <summary>Levels.Level.LogicPrefabsName: the on-screen controls BHLogicLoader loads.</summary>
	public const string ControlsPrefab = "HuntControls";

	public static GameObject Deer, MissionPanel, Shell, MuzzleFlash, BulletHole, HuntControls;

	public static void MakePrefabs()
	{
		Animator.SetStateLength("rifle_idle", 1f, true);
		Animator.SetStateLength("rifle_shot", 0.4f);
		Animator.SetStateLength("rifle_bolt", 0.8f);
		Animator.SetStateLength("rifle_reload", 2f);
		Animator.SetStateLength("Damage", 0.8f);
		Animator.SetStateLength("camera_backpack", 1.5f);
		Animator.SetStateLength("camera_death", 1f);
		Host.Build(() =>
		{
			Deer = MakeDeer();
			MissionPanel = MakeMissionPanel();
			Shell = Host.Prefab("Shell");
			Shell.AddComponent<Rigidbody>();
			MuzzleFlash = Host.Prefab("MuzzleFlash");
			MuzzleFlash.AddComponent<ParticleSystem>();
			BulletHole = Host.Prefab("ParticleHit");
			BulletHole.AddComponent<ParticleSystem>();
			HuntControls = MakeControls();
			DogAndCage.MakePrefabs();
		});
		Host.RegisterResource("Interface/new/" + ControlsPrefab, HuntControls);
	}

	// The deer: live body with hit parts, ragdoll, grounder, shadow and the skin to pick up.
	static GameObject MakeDeer()
	{
		GameObject root = Host.Prefab("Deer");
		BHDeer deer = root.AddComponent<BHDeer>();
		NavMeshAgent agent = root.AddComponent<NavMeshAgent>();
		agent.speed = 2f;
		root.AddComponent<NavMeshObstacle>().enabled = false;
		AudioSource voice = root.AddComponent<AudioSource>();
		voice.playOnAwake = false;

		GameObject body = Child("DeerBody", root, Vector3.zero);
		Animator anim = body.AddComponent<Animator>();
		SkinnedMeshRenderer bodyMesh = body.AddComponent<SkinnedMeshRenderer>();
		bodyMesh.materials = new[] { new Material(null) { name = "deer_fur" } };
		GameObject hips = Child("Hips", body, new Vector3(0f, 1f, 0f));
		GameObject torso = Child("Torso", hips, Vector3.zero);
		torso.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.9f, 1.5f);
		torso.AddComponent<Hit_Normal>();
		BHAnimalTrigger trigger = torso.AddComponent<BHAnimalTrigger>();
		GameObject head = Child("Head", hips, new Vector3(0f, 0.55f, 0.85f));
		head.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.35f, 0.45f);
		head.AddComponent<Hit_Normal>().headshot = true;

		// The ragdoll stays active (DeerDeath reads its bones with GetComponentsInChildren) with the same bones.
		GameObject dead = Child("DeadBody", root, Vector3.zero);
		SkinnedMeshRenderer deadMesh = dead.AddComponent<SkinnedMeshRenderer>();
		GameObject deadHips = Child("Hips", dead, new Vector3(0f, 1f, 0f));
		deadHips.AddComponent<Rigidbody>().isKinematic = true;
		Child("Torso", deadHips, Vector3.zero).AddComponent<Rigidbody>().isKinematic = true;
		Child("Head", deadHips, new Vector3(0f, 0.55f, 0.85f)).AddComponent<Rigidbody>().isKinematic = true;

		GrounderQuadruped grounder = Child("Grounder", root, Vector3.zero).AddComponent<GrounderQuadruped>();
		Child("Shadow", root, new Vector3(0f, 3f, 0f)).AddComponent<Projector>();

		GameObject skin = Child("Skin", root, new Vector3(0f, 0.5f, 0f));
		Useable useable = skin.AddComponent<Useable>();
		useable.Radius = 3f;
		useable.HideWhenUsed = true;
		useable.iconMobile = Texture("icon_skin");
		useable.iconStandalone = Texture("icon_skin_e");
		useable.onUse.AddListener(trigger.PickUp);
		useable.enabled = false;
		bl_Hud hud = skin.AddComponent<bl_Hud>();
		hud.HudInfo.m_Icon = Texture("hud_skin");

		BHAnimalsAnimatorController animController = root.AddComponent<BHAnimalsAnimatorController>();
		animController.agent = agent;
		animController.animator = anim;

		deer.key = "deer";
		deer.size = 1;
		deer.Health = 100f;
		deer.SpeedRun = 6f;
		deer.SpeedWalk = 2f;
		deer.fear = true;
		deer.changeOfStation = 10f;
		deer.seeDistance = 1f;
		deer.agent = agent;
		deer.anim = anim;
		deer.GQ = grounder;
		deer.animController = animController;
		deer.deer = body;
		deer.deadbody = dead;
		deer.deerMesh = bodyMesh;
		deer.deadbodyMesh = deadMesh;
		deer.trophySetting.SetPrefs = "trophy_deer";
		deer.trophySetting.key = "deer";
		deer.trophySetting.icon = Texture("trophy_deer");
		deer.trophySetting.arrow = Texture("trophy_arrow");
		deer.audio.audio = voice;
		deer.audio.clips = new[] { Clip("deer_death", 1.2f) };
		return root;
	}

	// One task line of the mission panel: child 0 the icon, child 1 the flag, a Text for "value/count".
	static GameObject MakeMissionPanel()
	{
		GameObject panel = Host.Prefab("MissionTask");
		panel.AddComponent<RectTransform>();
		Img("Icon", panel.transform);
		Image flagImage = Img("Flag", panel.transform);
		flagImage.fillAmount = 0f;
		flagImage.gameObject.AddComponent<flag>();
		Label("Count", panel.transform, "Return to the car");
		return panel;
	}

	// The on-screen weapon controls that BHLogicLoader puts under the controls widget.
	static GameObject MakeControls()
	{
		GameObject controls = Host.Prefab(ControlsPrefab);
		controls.AddComponent<RectTransform>();
		Btn("FireButton", controls.transform, FPSInputMobileController.OnShot);
		Btn("ReloadButton", controls.transform, FPSInputMobileController.OnReload);
		Btn("ZoomButton", controls.transform, FPSInputMobileController.OnZoom);
		return controls;
	}

	/// <summary>The persistent level data: Levels (one entry per mission) and BHLevelInfo (location
	/// "Forest", and "Winter" with the same missions). Call while building the main menu.</summary>
	public static void AddLevelData()
	{
		Levels levels = new GameObject("Levels").AddComponent<Levels>();
		levels.level = new Levels.Level[Missions];
		BHLevelInfo.Missions[] forest = new BHLevelInfo.Missions[Missions], winter = new BHLevelInfo.Missions[Missions];
		int[] deer = { 1, 1, 2, 3, 3 }, skins = { 1, 1, 2, 2, 3 }, spawn = { 2, 3, 3, 4, 4 }, minutes = { 5, 5, 6, 6, 7 };
		for (int i = 0; i < Missions; i++)
		{
			levels.level[i] = new Levels.Level
			{
				Name = "Forest " + (i + 1),
				infoAnimals = new Levels.InfoAnimals { Name = "deer", animals = new List<GameObject> { Deer }, icon = Icon("deer"), ChooseIcon = Icon("deer_choose"), size = deer[i] },
				additionalAnimals = new Levels.AdditionalAnimals(),
				TimeLevel = minutes[i],
				map = GameScenes.Level,
				LogicPrefabsName = ControlsPrefab
			};
			forest[i] = MissionData(i, deer[i], skins[i], spawn[i], minutes[i]);
			winter[i] = MissionData(i, deer[i], skins[i], spawn[i], minutes[i]);
		}
		BHLevelInfo info = new GameObject("LevelInfo").AddComponent<BHLevelInfo>();
		info.location = new[] { new BHLevelInfo.Location { name = "Forest", mission = forest }, new BHLevelInfo.Location { name = "Winter", mission = winter } };
	}

	static BHLevelInfo.Missions MissionData(int i, int deer, int skins, int spawn, int minutes)
	{
		Mission mission = new Mission();
		mission.task.Add(new Task { key = "deer", count = deer });
		mission.task.Add(new Task { key = "skin", count = skins });
		// The second mission ends with the monster: the cage spot comes up once the deer and skins are done.
		if (i == 1)
			mission.task.AddRange(new[] { new Task { key = "cage", count = 1 }, new Task { key = "monster", count = 1 }, new Task { key = "trophyMonster", count = 1, additionally = true } });
		return new BHLevelInfo.Missions
		{
			mission = mission,
			info = new BHLevelInfo.Info { hint = "Shoot the deer, take their skins and drive off in the car." },
			parametersLevel = new BHLevelInfo.ParametersLevel { time = minutes, money = 100 + 50 * i, skin = skins },
			objectSpawn = new[] { new BHLevelInfo.ObjectSpawn { spawnObject = Deer, count = spawn } },
			trophyObject = new BHLevelInfo.TrophyObject()
		};
	}

	public static void Build()
	{
		new GameObject("EventSystem").AddComponent<EventSystem>();
		GameObject player = MakePlayer();
		// The ground, where a missed shot lands.
		new GameObject("Ground").AddComponent<BoxCollider>().size = new Vector3(400f, 0.1f, 400f);

		// Where the deer appear and the points they run between.
		for (int i = 0; i < 3; i++)
			new GameObject("Respawn" + (i + 1)) { tag = "Respawn" }.transform.position = new Vector3(-8f + 8f * i, 0f, i == 1 ? 22f : 26f);
		BHPoints points = new GameObject("Waypoints").AddComponent<BHPoints>();
		foreach (Vector3 p in new[] { new Vector3(0f, 0f, 30f), new Vector3(14f, 0f, 32f), new Vector3(-14f, 0f, 32f), new Vector3(6f, 0f, 46f), new Vector3(-6f, 0f, 46f) })
			points.points.Add(Child("Point" + (points.points.Count + 1), points.gameObject, p).transform);
		Transform spawnSlot = new GameObject("SpawnSlot").transform;

		// The car, facing east behind the player: its left (driver) door ends the mission, its back door takes the backpack.
		GameObject car = new GameObject("Car");
		car.transform.position = new Vector3(0f, 0f, -14f);
		car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		PickUpEvents pickUp = car.AddComponent<PickUpEvents>();
		GameObject leftOpen = Door(car, "LeftDoor", new Vector3(-2f, 0f, 1f), pickUp.EventLeftDoor, out pickUp.hud.leftDoorHUD);
		GameObject backOpen = Door(car, "BackDoor", new Vector3(0f, 0f, -4f), pickUp.EventBackDoor, out pickUp.hud.backDorHUD);
		pickUp.events.openLeftDoor.AddListener(() => leftOpen.SetActive(true));
		pickUp.events.closeLeftDoor.AddListener(() => leftOpen.SetActive(false));
		pickUp.events.openBackDoor.AddListener(() => backOpen.SetActive(true));
		pickUp.events.closeBackDoor.AddListener(() => backOpen.SetActive(false));

		// The in-game menu (NGUI root with the template widgets and the banner place).
		NGameMenu menu = new GameObject("GameMenu").AddComponent<NGameMenu>();
		BannerSetup banner = menu.gameObject.AddComponent<BannerSetup>();
		GameObject uiRoot = new GameObject("UI Root");
		menu.TemplateRoot = uiRoot.AddComponent<UIRoot>();
		menu.TemplateWidget = Child("TemplateWidget", uiRoot, Vector3.zero).AddComponent<UIWidget>();
		menu.UserWidget = Child("UserWidget", uiRoot, Vector3.zero).AddComponent<UIWidget>();
		GameObject bannerPlace = Child("Banner", menu.TemplateWidget.gameObject, Vector3.zero);
		Child("BannerSprite", bannerPlace, Vector3.zero).AddComponent<UISprite>();
		banner.menuWidget = bannerPlace.transform;
		menu.BannerSetter = banner;
		menu.pauseButton = Btn("MenuPauseButton", menu.TemplateWidget.transform, menu.OnPauseButton_Click).gameObject;

		// The level's UI: HUD, mission panel, pause/win/loss/energy panels and their buttons.
		GameObject canvas = new GameObject("LevelCanvas");
		canvas.AddComponent<Canvas>();
		BHTemplateUI ui = canvas.AddComponent<BHTemplateUI>();
		GameObject hud = UI("HUD", canvas.transform);
		Text timer = Label("TimerLabel", hud.transform, "05:00");
		Text timerRed = Label("TimerLabelRed", hud.transform, "");
		timerRed.gameObject.SetActive(false);
		ui.ammoBackGround = UI("AmmoBackground", hud.transform);
		ui.ammoBackGround.AddComponent<BHAmmoControll>().AmmoLabel = Label("AmmoLabel", ui.ammoBackGround.transform, "");
		ui.pauseButton = Btn("PauseButton", hud.transform, null).gameObject;
		GameObject cageButton = Img("CageButton", hud.transform).gameObject;
		GameObject gamePanel = UI("GamePanel", canvas.transform);
		CanvasGroup missionPanel = UI("MissionPanel", gamePanel.transform).AddComponent<CanvasGroup>();
		Transform missionSlot = UI("MissionSlot", missionPanel.transform).transform;

		ui.PausePanel = UI("PausePanel", canvas.transform, false);
		ui.playBackButton = Btn("ResumeButton", ui.PausePanel.transform, null).gameObject;
		ui.WinPanel = UI("WinPanel", canvas.transform, false);
		Text winMoney = Label("WinMoneyLabel", ui.WinPanel.transform, "");
		Text totalMoney = Label("TotalMoneyLabel", ui.WinPanel.transform, "");
		ui.nextLevelButton = Btn("NextLevelButton", ui.WinPanel.transform, null).gameObject;
		ui.needMoreStarsFlag = Label("NeedMoreStars", ui.WinPanel.transform, "Not enough stars").gameObject;
		ui.needMoreStarsFlag.SetActive(false);
		ui.LossPanel = UI("LossPanel", canvas.transform, false);
		Label("LossLabel", ui.LossPanel.transform, "Mission failed");
		GameObject buttonBar = UI("ButtonBar", canvas.transform, false);
		ui.menuButton = Btn("MenuButton", buttonBar.transform, null).gameObject;
		ui.restartButton = Btn("RestartButton", buttonBar.transform, null).gameObject;
		ui.energyButton = new[] { Btn("EnergyButton", buttonBar.transform, null).gameObject };
		ui.energyPanel = UI("EnergyPanel", canvas.transform, false);
		Text energy = Label("EnergyLabel", ui.energyPanel.transform, "");
		energy.gameObject.AddComponent<EnergyControll>().energyLabel = energy;
		ui.energyPlayBackButton = new[] { Btn("EnergyBackButton", ui.energyPanel.transform, null).gameObject };
		ui.playerPref = StarKeysOf(BHLevelInfo.instance.location[BraviLinetting.Map].name);
		GameObject notify = UI("NotifyWidget", canvas.transform);
		GameObject controls = UI("Controls", canvas.transform);
		controls.AddComponent<BHLogicLoader>();

		menu.winPanel = ui.WinPanel;
		menu.lossLabel = ui.LossPanel;
		menu.pausePanel = ui.PausePanel;
		menu.energyPanel = ui.energyPanel;
		menu.energyButton = ui.energyButton;
		menu.energyPlayBackButton = ui.energyPlayBackButton;
		menu.controlWidget = controls;
		menu.notifyWidget = notify;

		// Backpack, danger arrow and blood screen.
		BHBagControll bag = UI("Backpack", canvas.transform).AddComponent<BHBagControll>();
		bag.backpackInterface.backpack = bag.gameObject.AddComponent<CanvasGroup>();
		bag.backpackInterface.backpack.alpha = 0f;
		bag.backpackInterface.progress = Img("BackpackProgress", bag.transform);
		bag.backpackInterface.progress.fillAmount = 0f;
		bag.backpackInterface.message = Img("BackpackMessage", bag.transform);
		bag.backpackInterface.alphaSpeed = 1f;
		bag.backpackInterface.progressSpeed = 1f;
		bag.capacityText = Label("BackpackCapacity", bag.transform, "0 / 3");
		bag.PickUpMassage = Label("PickUpMessage", bag.transform, "Skin taken").gameObject;
		bag.BagDoneMassage = Label("BagFullMessage", bag.transform, "The backpack is full: take it to the car").gameObject;
		bag.BagDoneMassage.SetActive(false);
		BH_Danger danger = UI("DangerIndicator", canvas.transform).AddComponent<BH_Danger>();
		danger.dangerIndicator = danger.gameObject.AddComponent<CanvasGroup>();
		danger.dangerIndicator.alpha = 0f;
		danger.speedExtinction = 0.05f;
		danger.Tdanger = danger.transform;
		danger.Ticone = Img("DangerIcon", danger.transform).transform;
		danger.inidicator01 = Img("DangerFill1", danger.transform);
		danger.inidicator02 = Img("DangerFill2", danger.transform);
		danger.ang = Mathf.PI / 2f;
		BHDamage damage = UI("Blood", canvas.transform).AddComponent<BHDamage>();
		damage.blood = damage.gameObject.AddComponent<CanvasGroup>();
		damage.blood.alpha = 0f;
		damage.source = damage.gameObject.AddComponent<AudioSource>();
		damage.source.playOnAwake = false;
		damage.source.clip = Clip("player_hurt", 1f);

		// The mission logic.
		BHGameLogics logic = new GameObject("GameLogic").AddComponent<BHGameLogics>();
		logic.timerWork.Label = timer;
		logic.timerWork.Label2 = timerRed;
		logic.parameters.Tmoney = winMoney;
		logic.parameters.TotalMoneyWin = totalMoney;
		logic.panels.hud = hud;
		logic.panels.gamePanel = gamePanel;
		logic.panels.missionPanel = missionPanel;
		logic.missionSlot = missionSlot;
		logic.missionSpecimen = MissionPanel;
		logic.missionSprite = new[] { "deer", "skin", "cage", "monster", "trophyMonster" }.Select(t => Icon("task_" + t)).ToArray();
		logic.spawnSlot = spawnSlot;
		DogAndCage.Build(player, car, hud, cageButton);
	}

	/// <summary>The player (tag Player): motor, mobile and desktop input, the rifle, cameras and the camera animation.</summary>
	public static GameObject MakePlayer()
	{
		GameObject player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<FPSController>();
		player.AddComponent<FPSInputMobileController>();
		player.AddComponent<FPSInputController>();
		GunHanddle gunHanddle = player.AddComponent<GunHanddle>();
		SphereCollider body = player.AddComponent<SphereCollider>();
		body.center = new Vector3(0f, 1f, 0f);
		body.radius = 0.8f;
		GameObject rig = Child("CameraRig", player, new Vector3(0f, 1.6f, 0f));
		CameraAnimation cameraAnimation = rig.AddComponent<CameraAnimation>();
		cameraAnimation.animator = rig.AddComponent<Animator>();
		cameraAnimation.animator.enabled = false;
		cameraAnimation.source = rig.AddComponent<AudioSource>();
		cameraAnimation.clip = Clip("backpack_throw", 0.8f);
		cameraAnimation.animation.backpack = "camera_backpack";
		cameraAnimation.animation.death = "camera_death";
		cameraAnimation.player = player.transform;
		cameraAnimation.speedMove = 2f;
		cameraAnimation.delay = 0.3f;
		GameObject fpsCamera = Child("FPSCamera", rig, Vector3.zero);
		fpsCamera.tag = "MainCamera";
		fpsCamera.AddComponent<Camera>();
		Child("NormalWeaponPosition", fpsCamera, Vector3.zero);
		Child("WeaponCamera", fpsCamera, Vector3.zero).AddComponent<Camera>().fieldOfView = 40f;
		gunHanddle.guns = new Weapon[] { MakeRifle(rig) };
		return player;
	}

	// The rifle (GunHanddle's weapon 0) under the player's camera.
	static Weapon MakeRifle(GameObject holder)
	{
		GameObject rifle = Child("Rifle", holder, new Vector3(0.25f, -0.25f, 0.5f));
		WeaponController gun = rifle.AddComponent<WeaponController>();
		Child("RifleModel", rifle, Vector3.zero).AddComponent<Animator>();
		gun.bolt = true;
		gun.scope = true;
		gun.ZoomFOVLists = new List<int> { 30, 15 };
		gun.layerMask = Physics.AllLayers;
		gun.AutoshotDistance = 60f;
		gun.AutoShotDistanceZoom = 150f;
		gun.MaxShotDistance = 300f;
		gun.KickPower = 2f;
		gun.noiseX = 0.5f;
		gun.noiseY = 0.5f;
		gun.animation.idle = "rifle_idle";
		gun.animation.shot = "rifle_shot";
		gun.animation.bolt = "rifle_bolt";
		gun.animation.reload = "rifle_reload";
		gun.ammo.Damage = 100f;
		gun.ammo.ammo = 5;
		gun.ammo.ammoPack = 5;
		gun.ammo.ClipSize = 20;
		gun.ammo.returnAmmo = 20;
		gun.position.ZoomPos = Child("ZoomPos", rifle, new Vector3(-0.25f, 0.3f, 0f)).transform;
		gun.audio.audioSource = rifle.AddComponent<AudioSource>();
		gun.audio.audioSource.playOnAwake = false;
		gun.audio.shot = Clip("rifle_shot", 1f);
		gun.audio.shotTimeScale = Clip("rifle_shot_slow", 2f);
		gun.audio.reload = Clip("rifle_reload", 2f);
		gun.audio.reloadDelay = 0.2f;
		gun.audio.bolt = Clip("rifle_bolt", 0.6f);
		gun.audio.boltDelay = 0.1f;
		gun.audio.shell = Clip("shell_drop", 0.3f);
		gun.audio.shellDelay = 0.4f;
		gun.effect.particleSystem = MuzzleFlash;
		gun.effect.muzzleTransform = Child("Muzzle", rifle, new Vector3(0f, 0f, 0.9f)).transform;
		gun.effect.shell = Shell;
		gun.effect.shellTransform = Child("ShellPort", rifle, new Vector3(0.05f, 0.05f, 0.2f)).transform;
		gun.effect.shellTime = 0.3f;
		gun.effect.ParticleHit = BulletHole;
		return gun;
	}

	// A car door: a trigger the player (tag Player) walks into, its HUD marker and its open leaf.
	static GameObject Door(GameObject car, string name, Vector3 place, UnityAction<bool> doorEvent, out bl_Hud hud)
	{
		GameObject door = Child(name, car, place);
		SphereCollider area = door.AddComponent<SphereCollider>();
		area.isTrigger = true;
		area.center = new Vector3(0f, 1f, 0f);
		area.radius = 1.2f;
		BHDoorTrigger trigger = door.AddComponent<BHDoorTrigger>();
		trigger.collisionTagObj = "Player";
		trigger.openDoor.AddListener(() => doorEvent(true));
		trigger.closeDoor.AddListener(() => doorEvent(false));
		hud = door.AddComponent<bl_Hud>();
		hud.HudInfo.m_Icon = Texture("hud_" + name);
		GameObject open = Child(name + "Open", door, Vector3.zero);
		open.SetActive(false);
		return open;
	}

	static Image Img(string name, Transform parent)
	{
		Image image = UI(name, parent).AddComponent<Image>();
		image.sprite = Icon(name);
		return image;
	}

	static Button Btn(string name, Transform parent, UnityAction onClick)
	{
		Button button = Img(name, parent).gameObject.AddComponent<Button>();
		if (onClick != null) button.onClick.AddListener(onClick);
		return button;
	}
}
