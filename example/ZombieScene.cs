using System.Linq;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static SceneParts;

/// <summary>
/// The zombie level "Zombies": the player with the rifle, the pickups (Med, Ammo), the spawn points,
/// the zombie logic with its HUD (mode icon, time or kill counter, health bar) and the in-game menu's
/// win and loss panels. The mode, its count and its reward come from the saved prefs (TypeLevel:
/// 0 survive for a time, 1 kill a number; ParameterLevel: the seconds or the kills; winMoney), as the
/// game's mode menu saves them; zombies come only once the tutorial is done (tutorial = 1).
/// A zombie stops in front of the player and bites; at 0 health the level is lost. Buttons: the hunt's
/// on-screen controls (FireButton, ReloadButton, ZoomButton). Places for `walk`: Med, Ammo.
/// </summary>
public static class ZombieScene
{
	static GameObject zombie;

	public static void MakePrefabs()
	{
		zombie = MakeZombie();
		// The zombie's controller: each attack trigger plays its clip, whose event at the hit frame bites.
		foreach (string attack in new[] { "attack1", "attack2" })
		{
			Animator.SetTriggerState(attack, attack);
			Animator.SetStateEvent(attack, 0.5f, "PlayerDamage");
		}
	}

	public static void Build()
	{
		GameObject player = LevelScene.MakePlayer();
		player.AddComponent<BonusSelection>();
		DeathControll death = player.AddComponent<DeathControll>();
		death.camera = player.transform.Find("CameraRig");
		death.WeaponCamera = player.GetComponentsInChildren<Camera>().First(c => c.name == "WeaponCamera");
		death.FPS = player.GetComponent<FPSController>();
		// At death the camera rolls onto its side, 1 degree a frame (80 frames, about 1.3 s).
		(death.rotation, death.speed) = (new Vector3(0f, 0f, 80f), 1f);

		NGameMenu menu = new GameObject("GameMenu").AddComponent<NGameMenu>();
		Transform root = (menu.TemplateRoot = new GameObject("UI Root").AddComponent<UIRoot>()).transform;
		menu.TemplateWidget = Add<UIWidget>("TemplateWidget", root);
		menu.UserWidget = Add<UIWidget>("UserWidget", root);
		menu.BannerSetter = menu.gameObject.AddComponent<BannerSetup>();
		menu.BannerSetter.menuWidget = Part("Banner", root).transform;
		menu.pauseButton = Part("PauseButton", root);
		(menu.controlWidget = Part("Controls", root)).AddComponent<BHLogicLoader>();
		new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
		menu.notifyWidget = Part("Notify", root);
		Transform win = (menu.winPanel = Part("WinPanel", root)).transform;
		menu.lossLabel = Part("LossPanel", root);

		BHGameLogic logic = new GameObject("ZombieLogic").AddComponent<BHGameLogic>();
		logic.player = player.transform;
		logic.death = death;
		BHGameLogic.SpawnLogic spawn = logic.spawnLogic;
		spawn.objects = new[] { zombie };
		spawn.points = new[] { 2f, 40f, 10f }.Select(z => Part("SpawnPoint", null, new Vector3(0f, 0f, z)).transform).ToArray();
		// Between 5 and 20 m (the distances are compared with squared lengths).
		(spawn.MinSpawnDistance, spawn.MaxSpawnDistance, spawn.MaxEnemy, spawn.timeSpawn) = (25f, 400f, 3, 5f);
		Transform hud = Part("ZombieHud", root).transform;
		logic.gamePanels.Add(hud.gameObject.AddComponent<CanvasGroup>());
		logic.iconLevel.iconLevel = new[] { Icon("time"), Icon("kills") };
		logic.iconLevel.icon = new[] { Add<Image>("ModeIcon", hud), Add<Image>("WinIcon", win) };
		logic.timerWork.Label = Add<Text>("TimerLabel", hud);
		logic.compliteText = Add<Text>("CompleteLabel", hud);
		logic.WinText = Add<Text>("WinLabel", win);
		logic.WinTexyMoney = Add<Text>("WinMoneyLabel", win);
		logic.LossText = Add<Text>("LossLabel", menu.lossLabel.transform);

		BHDamageControll health = Add<BHDamageControll>("HealthBar", hud);
		health.health = 100f;
		health.healthAnimator = health.gameObject.AddComponent<Animator>();
		health.healthBar = health.gameObject.AddComponent<Slider>();
		health.healthBarForeground = Add<Image>("Fill", hud);
		health.damage = Add<CanvasGroup>("Flash", hud);
		health.healthBarGradient = new Gradient();
		health.healthBarGradient.SetKeys(new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.green, 1f) }, new[] { new GradientAlphaKey(1f, 0f) });
		health.audio = new BHDamageControll.Audio { source = health.gameObject.AddComponent<AudioSource>(), damage = Clip("hurt", 0.1f), death = Clip("player_death", 0.1f) };

		BHDamage blood = Add<BHDamage>("Blood", root);
		blood.blood = blood.gameObject.AddComponent<CanvasGroup>();
		(blood.source = blood.gameObject.AddComponent<AudioSource>()).playOnAwake = false;
		blood.source.clip = Clip("blood", 0.1f);
		new GameObject("EventAggregator").AddComponent<BHEventAggregator>();
		foreach (string tag in new[] { "Med", "Ammo" })
		{
			GameObject bonus = Part(tag, null, new Vector3(tag == "Med" ? 6f : -6f, 0f, 0f));
			bonus.tag = tag;
			bonus.AddComponent<HBBonus>().ActiveTime = 3f;
			SphereCollider area = bonus.AddComponent<SphereCollider>();
			(area.isTrigger, area.center, area.radius) = (true, Vector3.up, 1.5f);
		}
	}

	static GameObject MakeZombie()
	{
		GameObject root = Host.Prefab("Zombie");
		ZombieControl z = root.AddComponent<ZombieControl>();
		(z.agent = root.AddComponent<NavMeshAgent>()).speed = 2f;
		z.agent.stoppingDistance = 1.5f;
		z.AC = root.AddComponent<BHAnimalsAnimatorController>();
		z.AC.agent = z.agent;
		z.AC.animator = root.AddComponent<Animator>();
		z.ragdollUtility = root.AddComponent<RagdollUtility>();
		z.ik = root.AddComponent<FullBodyBipedIK>();
		GameObject body = Part("Body", root.transform, Vector3.up);
		body.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1.6f, 0.3f);
		body.AddComponent<Hit_Normal>();
		body.AddComponent<Rigidbody>().isKinematic = true;
		z.audio = new ZombieControl.Audio { source = root.AddComponent<AudioSource>(), damage = new[] { Clip("pain", 0.1f) }, death = new[] { Clip("fall", 0.1f) }, attack = new[] { Clip("bite", 0.1f) } };
		// Reach about 2 m, sight 20 m, left behind past 30 m (the settings are compared with squared lengths / 10).
		(z.attackDistance, z.seeDistance, z.deathDistance, z.PowerAttack, z.Health) = (0.4f, 40f, 90f, 10, 100f);
		return root;
	}

	static GameObject Part(string name, Transform parent, Vector3 at = default)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = at;
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component => Part(name, parent).AddComponent<T>();
}
