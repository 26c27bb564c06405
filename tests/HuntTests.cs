/*
 * Plays the forest level and checks hunting from end to end: weapon fire, reload and zoom, with
 * the HUD pieces that follow the weapon in hand; animal roaming, fleeing, attacks and deaths; and
 * scoring, the backpack, the doors and a mission's win or loss. PlayArmed registers the scenes
 * again so that the level scene, once built, also gets Arm's bow and HUD before the menu's Play
 * button loads it. Arm stores the bow, scope and aim in instance fields that the armed tests then
 * read. Animal makes any BHAnimalsLogic subtype from the level's deer prefab by copying the deer's
 * shared fields onto the new component. The static helpers read the level's singletons, so they
 * only work after PlayLevel or PlayArmed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneParts;
using Xunit;
using GunState = Weapon.GunState;
using GameMenuState = NGameMenu.NGameMenuState;
using AnimalState = BHAnimalsLogic.State;
using WeaponEvents = BHWeaponEventAggregator;

/// <summary>Hunting: weapons fire and reload, animals live, flee, attack and die, missions are won and lost.</summary>
public class HuntTests : GameTest
{
	/// <summary>
	/// Set by Arm while the level scene is built, and still null in tests that only call PlayLevel.
	/// </summary>
	BowController bow;
	BHScope scope;
	BHAimControll aim;

	/// <summary>
	/// guns[0] is the level's rifle. Arm appends the bow after it, so the bow is weapon index 1.
	/// </summary>
	static WeaponController Rifle => (WeaponController)GunHanddle.instance.guns[0];
	static Transform Player => GunHanddle.instance.transform;
	static string Ammo => Find("AmmoLabel").GetComponent<Text>().text;
	/// <summary>
	/// Only active Text under the mission slot is read, one row per task, such as "0/1".
	/// </summary>
	static string[] Tasks => Logic.missionSlot.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
	static BHGameLogics Logic => BHGameLogics.instance;
	static GameMenuState Menu => NGameMenu.Instance.State;

	/// <summary>
	/// Turns the main camera toward a point and runs one frame so the new aim is in place before
	/// the next action.
	/// </summary>
	static void Aim(Vector3 at) { Camera.main.transform.LookAt(at); Host.Step(); }
	static void Shoot(BHAnimalsLogic a, string part = "Torso")
	{
		// Aims at the animal's child collider named part (Torso by default), then fires through
		// GunHanddle.
		Aim(a.GetComponentsInChildren<Collider>().First(c => c.name == part).transform.position);
		GunHanddle.instance.Shoot();
	}
	/// <summary>
	/// Deals 1000 damage through OnHit with an empty RaycastHit, far more than the 100 health a
	/// deer starts with.
	/// </summary>
	static void Kill(BHAnimalsLogic a) => a.OnHit(new RaycastHit(), Vector3.forward, 1000f, false);
	/// <summary>
	/// Zeroes the run, walk and agent speeds so the animal stays where it was placed.
	/// </summary>
	static void Stand(BHAnimalsLogic a) => a.SpeedRun = a.SpeedWalk = a.agent.speed = 0f;
	static AudioClip Clip(string name) => AudioClip.Create(name, 4410, 1, 44100, false);
	static T Add<T>(GameObject parent, string name) where T : Component => Child(name, parent).AddComponent<T>();
	/// <summary>
	/// Moves the player to the origin and then onto the door, 0.1 s each, so the player arrives at
	/// the door from elsewhere even if he was already standing on it.
	/// </summary>
	static void EnterDoor(string door)
	{
		Player.position = Vector3.zero;
		Host.Run(0.1f);
		Player.position = Find(door).transform.position;
		Host.Run(0.1f);
	}

	/// <summary>The level with a bow as weapon 1 and, on the HUD, scope (rifle only), crosshair, zoom slider
	/// (rifle 2 steps, bow none) and mobile buttons; <paramref name="gun"/> chosen in the menu.</summary>
	void PlayArmed(int gun)
	{
		// After Host.Reset, the prefabs and both scenes are registered again here, with the level
		// builder extended by Arm.
		Host.Reset();
		LevelScene.MakePrefabs();
		Host.RegisterScene(GameScenes.Menu, MenuScene.Build);
		Host.RegisterScene(GameScenes.Level, () => { LevelScene.Build(); Arm(); });
		// The gun is chosen before the menu loads, so the level starts with that weapon in hand.
		BraviLinetting.SetGun(gun);
		PlayLevel();
	}

	void Arm()
	{
		GunHanddle hands = UnityEngine.Object.FindObjectOfType<GunHanddle>();
		GameObject b = Child("Bow", hands.GetComponentsInChildren<Camera>().First(c => c.name == "FPSCamera").gameObject, new Vector3(0.2f, -0.2f, 0.4f));
		bow = b.AddComponent<BowController>();
		Add<Animator>(b, "BowModel");
		bow.arrow = Child("Arrow", b);
		bow.Bullet = Host.Prefab("ArrowShot");
		// Animator state names the bow plays for idle, draw and loose.
		bow.animation = new BowController.Animation { idle = "bow_idle", startShot = "bow_draw", endShot = "bow_loose" };
		bow.audio.audioSource = b.AddComponent<AudioSource>();
		// Three arrows, which the bow test counts down to 2 and then 1.
		bow.ammo.ammo = 3;
		hands.guns = hands.guns.Append(bow).ToArray();

		GameObject hud = UnityEngine.Object.FindObjectOfType<BHGameLogics>().panels.hud;
		scope = Add<BHScope>(hud, "Scope");
		// Indexed by weapon: the scope is on for the rifle (0) and off for the bow (1).
		scope.enable.enableScope = new[] { true, false };
		scope.cieco = Add<CanvasGroup>(hud, "Dark");
		scope.scope = Add<CanvasGroup>(hud, "ScopeView");
		scope.aim = Add<CanvasGroup>(hud, "Crosshair");
		aim = scope.aim.gameObject.AddComponent<BHAimControll>();
		aim.hitImage = Add<Image>(hud, "HitMark").gameObject.AddComponent<CanvasGroup>();
		aim.aims = new[] { Cross(), Cross() };
		BHZoomSlider slider = Add<BHZoomSlider>(hud, "ZoomSlider");
		slider.Slider = slider.transform;
		// Zoom steps per weapon: 2 for the rifle and none for the bow. The rifle is expected to
		// show Zoom1 but not Zoom2, and the bow to show no zoom buttons at all.
		slider.count = new[] { 2, 0 };
		slider.zoomButton = new[] { Btn("Zoom0", hud.transform), Btn("Zoom1", hud.transform), Btn("Zoom2", hud.transform) };
		foreach (Button z in slider.zoomButton) Add<Text>(z.gameObject, "Step");
		SubscriptionButtonsEvent mobile = Add<SubscriptionButtonsEvent>(hud, "MobileButtons");
		mobile.shot = Btn("MobileShot", hud.transform);
		mobile.reload = Btn("MobileReload", hud.transform);
		mobile.zoom = Btn("MobileZoom", hud.transform);
	}

	/// <summary>
	/// One Aims entry holding a single crosshair piece image under the Crosshair object.
	/// </summary>
	BHAimControll.Aims Cross() => new BHAimControll.Aims { aim = new[] { new BHAimControll.Aim { aim = Add<Image>(scope.aim.gameObject, "Piece").transform } } };

	/// <summary>An animal made as the level makes its deer (hit parts, ragdoll, grounder, shadow, skin), with its own logic.</summary>
	static T Animal<T>(Vector3 at, float see = 0f, float reach = 0f) where T : BHAnimalsLogic
	{
		T a = null;
		Host.Build(() =>
		{
			BHDeer deer = Deer(at);
			GameObject go = deer.gameObject;
			// The deer component is destroyed before its fields are read. GetValue reads the
			// managed object, which still holds the values, and every public BHAnimalsLogic field
			// is copied onto the new T.
			UnityEngine.Object.DestroyImmediate(deer);
			a = go.AddComponent<T>();
			foreach (var f in typeof(BHAnimalsLogic).GetFields()) f.SetValue(a, f.GetValue(deer));
			// The name is the type name without its first two letters; for example, BHBoar becomes
			// Boar with key boar.
			a.name = typeof(T).Name.Substring(2);
			a.key = a.name.ToLower();
			// These fields are set only where T declares them. GetField returns null otherwise,
			// and ?. then skips the set.
			foreach (var f in new (string, object)[] { ("body", deer.deer), ("deadbody", deer.deadbody), ("seeDistance", see), ("attackDistance", reach) })
				typeof(T).GetField(f.Item1)?.SetValue(a, f.Item2);
		});
		return a;
	}

	static BHDeer Deer(Vector3 at)
	{
		// The clone is renamed Deer, so Shoot and the assertions do not see the "(Clone)" suffix.
		BHDeer deer = UnityEngine.Object.Instantiate(LevelScene.Deer, at, Quaternion.identity).GetComponent<BHDeer>();
		deer.name = "Deer";
		return deer;
	}

	[Fact]
	public void WeaponChosenInTheMenuIsInHandAndScopeCrosshairAndZoomButtonsFollowIt()
	{
		PlayArmed(1);
		Assert.True(bow.gameObject.activeSelf);
		Assert.False(Rifle.gameObject.activeSelf);
		Assert.Equal(1, scope.weaponIndex);
		Assert.Equal(1, aim.weaponIndex);
		Assert.Null(GameObject.Find("Zoom0"));

		// SwichGun moves from the bow to the rifle, and the scope, crosshair and zoom buttons must
		// switch to index 0.
		FPSInputMobileController.SwichGun();
		Host.Run(0.2f);
		Assert.True(Rifle.gameObject.activeSelf);
		Assert.Equal(0, scope.weaponIndex);
		Assert.Equal(0, aim.weaponIndex);
		Assert.NotNull(GameObject.Find("Zoom1"));
		Assert.Null(GameObject.Find("Zoom2"));
	}

	[Fact]
	public void FireShootsAfterTheShotDelayThenBoltsAndAnEmptyMagazineReloadsFromTheSpareRounds()
	{
		// Set to WindowsPlayer so the mouse button fires; GameTest starts every test as Android.
		Application.platform = RuntimePlatform.WindowsPlayer;
		PlayArmed(0);
		WeaponController rifle = Rifle;
		AudioSource sound = rifle.audio.audioSource;
		BennelliReload model = rifle.animator.gameObject.AddComponent<BennelliReload>();
		model.gameObject.AddComponent<AudioSource>();
		model.reload = Clip("model_reload");
		// The Reloads event fires halfway through rifle_reload.
		Animator.SetStateEvent("rifle_reload", 0.5f, "Reloads");
		rifle.shotDelay = 0.25f;
		rifle.ammo.ammo = 2;
		rifle.ammo.ClipSize = 3;
		Aim(new Vector3(0f, 50f, 10f));
		Host.Press(KeyCode.Mouse0);
		// With a 0.25 s shotDelay, ammo is still 2 at 0.2 s. By 0.3 s one round has gone, the
		// label reads "1 / 3" and the shot sound has played.
		Host.Run(0.2f);
		Assert.Equal(2, rifle.ammo.ammo);
		Host.Run(0.1f);
		Assert.Equal("1 / 3", Ammo);
		Assert.Contains(rifle.audio.shot, sound.Played);
		Host.Run(0.3f);
		Assert.Equal(GunState.bolt, rifle.state);
		Host.Run(0.9f);
		Assert.Equal(GunState.idle, rifle.state);

		// Firing the last round empties the magazine, and the reload fills it from the 3 spare
		// rounds, so the label reads "3 / 0".
		Click("MobileShot", 0.6f);
		Assert.Equal(GunState.reload, rifle.state);
		Assert.Equal("3 / 0", Ammo);
		// The reload is still running at 1.2 s and must be idle again by 2.2 s.
		Host.Run(1.2f);
		Assert.Equal(GunState.reload, rifle.state);
		Host.Run(1f);
		Assert.Equal(GunState.idle, rifle.state);
		Assert.Contains(rifle.audio.reload, sound.Played);
		Assert.Contains(model.reload, model.GetComponent<AudioSource>().Played);
		// With 10 spares, a reload tops the magazine up from 3 to 5 and leaves 8, so the label
		// reads "5 / 8".
		rifle.ammo.ClipSize = 10;
		Click("MobileReload", 2.5f);
		Assert.Equal("5 / 8", Ammo);
	}

	[Fact]
	public void CrosshairTurnsRedOverAnAnimalWithinReachAndWhiteOffIt()
	{
		PlayArmed(0);
		Image piece = aim.aims[0].aim[0].aim.GetComponent<Image>();
		// One deer stands 30 units away and the other about 122 units away (100 along x and 70
		// along z). The crosshair must turn red on the near deer and white on the far one.
		Stand(Deer(new Vector3(-30f, 0f, 0f)));
		Stand(Deer(new Vector3(-100f, 0f, -70f)));
		Aim(new Vector3(-30f, 1f, 0f));
		Assert.Equal(Color.red, piece.color);
		Assert.Equal(Color.red, aim.hitImage.GetComponent<Image>().color);
		Aim(new Vector3(-100f, 1f, -70f));
		Assert.Equal(Color.white, piece.color);
	}

	[Fact]
	public void ShellByShellReloadLoopsOncePerSpareShellLoaded()
	{
		PlayLevel();
		WeaponController rifle = Rifle;
		rifle.chargeNumberCartridges = true;
		rifle.animator = rifle.gameObject.AddComponent<Animator>();
		BennelliReload model = rifle.gameObject.AddComponent<BennelliReload>();
		model.reload = Clip("shell_in");
		// reload_one lasts 0.5 s and loops, and both events fire at 0.8 of it.
		Animator.SetStateLength("reload_one", 0.5f, true);
		Animator.SetStateEvent("reload_one", 0.8f, "OnLoopAnimation");
		Animator.SetStateEvent("reload_one", 0.8f, "Reloads");
		(rifle.ammo.ammo, rifle.ammo.ammoPack, rifle.ammo.ClipSize) = (3, 6, 2);
		// Two spare shells are loaded one per loop: the magazine goes from 3 to 5, the spares from
		// 2 to 0, and the shell sound plays twice.
		Click("ReloadButton", 6f);
		Assert.Equal("5 / 0", Ammo);
		Assert.Equal(GunState.idle, rifle.state);
		Assert.Equal(2, rifle.audio.audioSource.Played.Count(c => c == model.reload));
	}

	[Theory, InlineData(0, 0.5f), InlineData(1, 0.4f)]
	public void TheWeaponInHandEasesBackToItsOwnRestPose(int gun, float restZ)
	{
		PlayArmed(gun);
		Host.Run(2f);
		// The rifle rests at z 0.5. The bow rests at the 0.4 it was placed at in Arm.
		Assert.InRange(GunHanddle.instance.guns[gun].transform.localPosition.z, restZ - 0.01f, restZ + 0.01f);
	}

	[Fact]
	public void ZoomNarrowsTheViewToTheSliderStepAndShowsTheScope()
	{
		PlayArmed(0);
		// Zoom1 picks step 1. Zooming must narrow the field of view to about 15 and swap the
		// crosshair for the scope; the second press restores about 60.
		Click("Zoom1");
		Click("MobileZoom", 1.5f);
		Assert.True(Rifle.Zooming);
		Assert.InRange(Camera.main.fieldOfView, 14.9f, 15.2f);
		Assert.False(Rifle.WeaponCamera.enabled);
		Assert.Equal(1f, scope.scope.alpha);
		Assert.Equal(0f, scope.aim.alpha);

		Click("MobileZoom", 1.5f);
		Assert.InRange(Camera.main.fieldOfView, 59.8f, 60f);
		Assert.True(Rifle.WeaponCamera.enabled);
		Assert.Equal(0f, scope.scope.alpha);
		Assert.Equal(1f, scope.aim.alpha);
	}

	[Fact]
	public void BowLoosesAnArrowOnlyAfterASecondsDraw()
	{
		PlayArmed(1);
		Host.Run(0.5f);
		// After the first shot the bow holds 2 arrows, an ArrowShot exists and the arrow model is
		// hidden.
		Click("MobileShot", 0.1f);
		Assert.Equal(2, bow.ammo.ammo);
		Assert.NotNull(GameObject.Find("ArrowShot(Clone)"));
		Assert.False(bow.arrow.activeSelf);
		Host.Run(1.2f);
		Assert.Equal(GunState.reload, bow.state);
		Assert.True(bow.arrow.activeSelf);
		// A press during the reload is ignored. Once the reload ends, the next press fires and
		// leaves 1 arrow.
		Click("MobileShot", 0.1f);
		Assert.Equal(GunState.reload, bow.state);
		Host.Run(0.8f);
		Click("MobileShot", 0.1f);
		Assert.Equal(1, bow.ammo.ammo);
	}

	[Fact]
	public void HitWithinTheBulletCamerasDistancesIsFollowedAndLandsAndTimeScaleComesBackTo1()
	{
		PlayLevel();
		BH_Bullet bullet = Rifle.Bullet = Add<BH_Bullet>(Rifle.gameObject, "BulletCam");
		// The bullet camera follows hits between 5 and 100 units away, and the deer at 30 units
		// falls inside that range.
		bullet.bullets = new[] { new BH_Bullet.Bullets { bulletObj = Child("Round", bullet.gameObject), minimumDistanceOfDefeat = 5f, maximumDistanceOfDefeat = 100f } };
		bullet.bulletCamera = new GameObject("BulletCamera");
		bullet.bulletCamera.AddComponent<Camera>();
		bullet.bulletCamera.SetActive(false);
		BHDeer deer = Deer(new Vector3(-30f, 0f, 0f));
		Stand(deer);
		Shoot(deer);
		Host.Run(0.1f);
		Assert.Equal(WeaponEvents.State.action, WeaponEvents.state);
		Assert.True(Time.timeScale < 1f);
		Assert.True(bullet.bulletCamera.activeSelf);
		// After 14 s, time scale, the weapon state and the bullet camera must all be back to
		// normal, and the deer must be dead.
		Host.Run(14f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(WeaponEvents.State.normal, WeaponEvents.state);
		Assert.False(bullet.bulletCamera.activeSelf);
		Assert.True(deer.Health <= 0f);
	}

	[Fact]
	public void HitTakesTheDamageAfterTheDistanceDelayAndAtZeroTheAnimalDiesOnce()
	{
		PlayLevel();
		Rifle.ammo.Damage = 60f;
		// The deer stands 150 units away, and the damage lands between 0.2 and 0.5 s after the
		// shot: with damage 60, health goes from 100 to 40. A second head shot takes it below 0
		// and kills it.
		BHDeer deer = Deer(new Vector3(-150f, 0f, 0f));
		Stand(deer);
		Shoot(deer, "Head");
		Host.Run(0.2f);
		Assert.Equal(100f, deer.Health);
		Host.Run(0.3f);
		Assert.Equal(40f, deer.Health);
		Assert.Equal(AnimalState.Damage, deer.state);
		Host.Run(1.5f);
		Shoot(deer, "Head");
		Host.Run(1f);
		Assert.False(deer.deer.activeSelf);
		Assert.False(deer.GetComponentInChildren<bl_Hud>().HudInfo.Hide);
		Assert.Equal(1, PlayerPrefs.GetInt("HeadshotDeer"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("Deer"));
		// A further hit on the dead deer must not count another death: DeathDeer and AllDeath stay
		// at 1.
		Kill(deer);
		Assert.Equal(1, PlayerPrefs.GetInt("DeathDeer"));
		Assert.Equal(1, PlayerPrefs.GetInt("AllDeath"));
		Assert.Equal("1/1", Tasks[0]);
	}

	[Fact]
	public void AMissCountsAMissAndTheShotWakesTheAnimalsOnItsLine()
	{
		PlayLevel();
		BHDeer deer = Deer(new Vector3(-40f, 0f, 0f));
		Stand(deer);
		// A rock at x -20 stands between the player and the deer at x -40, so the shot hits the
		// rock.
		var rock = new GameObject("Rock").AddComponent<BoxCollider>();
		rock.transform.position = new Vector3(-20f, 1f, 0f);
		rock.size = new Vector3(1f, 4f, 4f);
		Host.Step();
		deer.OnNormal();
		// An accuracy streak of 2 is set first, so the miss is expected to reset it to 0.
		AchivementsControll.instance.Event("accuracy", 2);
		Shoot(deer);
		Host.Run(0.5f);
		Assert.Equal(100f, deer.Health);
		Assert.Equal(0f, PlayerPrefs.GetFloat("accuracy"));
		Assert.Equal(0, PlayerPrefs.GetInt("onhit"));
		Assert.NotNull(GameObject.Find("ParticleHit(Clone)"));
		Assert.Equal(AnimalState.Normal, deer.state);
		// The shot is expected to make the deer escape once 1.2 s have passed.
		Host.Run(0.7f);
		Assert.Equal(AnimalState.Escape, deer.state);
	}

	[Fact]
	public void AMissLandingAfterTheAimLeftTheRockStillLeavesAHoleAndEndsTheAccuracyStreak()
	{
		PlayLevel();
		var rock = new GameObject("Rock").AddComponent<BoxCollider>();
		rock.transform.position = new Vector3(-60f, 1f, 0f);
		rock.size = new Vector3(1f, 4f, 4f);
		AchivementsControll.instance.Event("accuracy", 2);
		Aim(rock.transform.position);
		GunHanddle.instance.Shoot();
		Host.Run(0.05f);
		// The aim moves off the rock 0.05 s after firing, but the shot must still land there,
		// leave its hit particle and end the streak.
		Aim(new Vector3(0f, 50f, 10f));
		Host.Run(0.3f);
		Assert.NotNull(GameObject.Find("ParticleHit(Clone)"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("accuracy"));
	}

	[Fact]
	public void DeerBoarAndFoxRunBetweenWaypointsAndFleeWhenThePlayerComesWithinSight()
	{
		PlayLevel();
		// Three grazers stand 8 units apart, with the boar and fox given a see distance of 1.
		BHAnimalsLogic[] grazers = { Deer(new Vector3(20f, 0f, 20f)), Animal<BHBoar>(new Vector3(20f, 0f, 28f), 1f), Animal<BHFox>(new Vector3(20f, 0f, 36f), 1f) };
		Host.Run(12f);
		foreach (BHAnimalsLogic a in grazers)
		{
			Assert.Equal(AnimalState.Normal, a.state);
			// A sqrMagnitude under 250 means each grazer is within about 15.8 units of some
			// waypoint after 12 s.
			Assert.Contains(BHPoints.instance.points, p => (p.position - a.transform.position).sqrMagnitude < 250f);
		}
		foreach (BHAnimalsLogic a in grazers)
		{
			// The player is placed 3 units from each grazer in turn, and that grazer must switch
			// to Escape within one frame.
			Player.position = a.transform.position + new Vector3(3f, 0f, 0f);
			Host.Step();
			Assert.Equal(AnimalState.Escape, a.state);
			Host.Run(0.5f);
			Assert.True(a.agent.speed > 2f);
			Assert.True(a.anim.GetFloat("Speed") > 1f);
			Kill(a);
			// Killing the animal hides GQ and enables its skin's Useable.
			Assert.False(a.GQ.gameObject.activeSelf);
			Assert.True(a.GetComponentInChildren<Useable>().enabled);
		}
	}

	[Fact]
	public void BearWolfAndLynxChargeAndKillThePlayerWithinReach()
	{
		var at = new Vector3(15f, 0f, 0f);
		// Each predator gets a fresh level, a see distance of 4 and an attack distance of 9. The
		// wolf and lynx are given OnAttack directly.
		foreach (Func<BHAnimalsLogic> make in new Func<BHAnimalsLogic>[] { () => Animal<BHBear>(at, 4f, 9f), () => Animal<BHWolf>(at, 4f, 9f), () => Animal<BHLynx>(at, 4f, 9f) })
		{
			PlayLevel();
			BHAnimalsLogic predator = make();
			Host.Step();
			(predator as BHWolf)?.OnAttack();
			(predator as BHLynx)?.OnAttack();
			Host.Run(0.5f);
			Assert.Equal(AnimalState.Attack, predator.state);
			Assert.True(BH_Danger.instance.Danger);
			Host.Run(4f);
			// A sqrMagnitude under 9 means the predator is within 3 units of the player.
			Assert.True((predator.transform.position - Player.position).sqrMagnitude < 9f);
			Assert.Equal(1f, BHDamage.instance.blood.alpha);
			Host.Run(1.5f);
			Assert.False(Player.gameObject.activeSelf);
			Host.Run(2f);
			Assert.Equal(GameMenuState.Loss, Menu);
		}
	}

	/// <summary>One animal of each kind, far from the player, heading for a waypoint.</summary>
	static BHAnimalsLogic[] EveryKind()
	{
		var at = new Vector3(60f, 0f, 60f);
		BHAnimalsLogic[] all = { Deer(at), Animal<BHBoar>(at), Animal<BHFox>(at), Animal<BHBear>(at), Animal<BHWolf>(at), Animal<BHLynx>(at), Animal<BHMonster>(at) };
		// Every kind is pointed at waypoint 0, so all of them are moving when hit.
		foreach (BHAnimalsLogic a in all) a.target = BHPoints.instance.points[0];
		Host.Step();
		return all;
	}

	[Fact]
	public void AnAnimalHitAndKilledWithinTwoSecondsKeepsItsAgentOff()
	{
		PlayLevel();
		BHAnimalsLogic[] all = EveryKind();
		// A 10-damage hit followed by a kill 1 s later, inside the 2 s window the test name gives.
		// The agents must still be off 1.5 s after the kill.
		foreach (BHAnimalsLogic a in all) a.OnHit(new RaycastHit(), Vector3.forward, 10f, false);
		Host.Run(1f);
		foreach (BHAnimalsLogic a in all) Kill(a);
		Host.Run(1.5f);
		Assert.All(all, a => Assert.False(a.agent.enabled, a.name));
	}

	[Fact]
	public void AnimalsDieInALevelWithoutTheAchievementsController()
	{
		PlayLevel();
		UnityEngine.Object.Destroy(AchivementsControll.instance.gameObject);
		// The static instance is cleared as well, so the animals see no achievements controller
		// when they die.
		AchivementsControll.instance = null;
		BHAnimalsLogic[] all = EveryKind();
		foreach (BHAnimalsLogic a in all) Kill(a);
		Assert.All(all, a => Assert.Equal(AnimalState.Death, a.state));
	}

	[Fact]
	public void LynxAndWolfThatPickedAttackAnimalsTurnOnThePlayerInSight()
	{
		PlayLevel();
		BHAnimalsLogic[] cats = { Animal<BHLynx>(new Vector3(15f, 0f, 0f), 4f), Animal<BHWolf>(new Vector3(-15f, 0f, 0f), 4f) };
		Host.Step();
		// The state is forced to AttackAnimals, and within 0.5 s each cat must have switched to
		// Attack.
		foreach (BHAnimalsLogic a in cats) a.state = AnimalState.AttackAnimals;
		Host.Run(0.5f);
		Assert.All(cats, a => Assert.Equal(AnimalState.Attack, a.state));
	}

	[Fact]
	public void GetPointsTakesTheWaypointNearestTheSpotAheadOfTheTargetAndNoneOnceAllAreTaken()
	{
		PlayLevel();
		Transform hunter = new GameObject("Hunter").transform;
		hunter.position = new Vector3(6f, 0f, 40f);
		// The hunter stands at (6,0,40) and the lookahead is 6, which is expected to pick Point4.
		// Each call removes the point it returns: 4 remain after the first call, the next four
		// calls take them, and the sixth call gets null.
		Assert.Equal("Point4", BHPoints.instance.GetPoints(hunter, 6f).name);
		Assert.Equal(4, BHPoints.instance.points.Count);
		for (int i = 0; i < 4; i++) BHPoints.instance.GetPoints(hunter, 6f);
		Assert.Null(BHPoints.instance.GetPoints(hunter, 6f));
	}

	[Fact]
	public void DangerShowsWhileAnAnimalAttacksAndAfterTenSecondsItGivesUpAndEscapes()
	{
		PlayLevel();
		BHBear bear = Animal<BHBear>(new Vector3(60f, 0f, 0f), 0f, 9f);
		// Health 1000 keeps the shot from killing the bear, so it turns to Attack. Roughly 10 s
		// later it must give up and escape, and the danger indicator must fade.
		bear.Health = 1000f;
		Stand(bear);
		Host.Step();
		Shoot(bear);
		Host.Run(3f);
		Assert.Equal(AnimalState.Attack, bear.state);
		Assert.True(BH_Danger.instance.Danger);
		Assert.Equal(1f, BH_Danger.instance.dangerIndicator.alpha);
		Host.Run(9f);
		Assert.False(BH_Danger.instance.Danger);
		Assert.Equal(AnimalState.Escape, bear.state);
		Host.Run(0.5f);
		Assert.Equal(0f, BH_Danger.instance.dangerIndicator.alpha);
	}

	[Fact]
	public void LevelSpawnsTheMissionsAnimalsAndTrophyAtRespawnPointsAndShowsEachTaskAsValueOverCount()
	{
		Load(GameScenes.Menu);
		// The trophy is set to the deer prefab before Play is pressed.
		BHLevelInfo.instance.location[0].mission[0].trophyObject.trophyObject = LevelScene.Deer;
		Click("Location0Button");
		Click("Location0Mission0Button");
		Click("Location0PlayButton", 0f);
		while (SceneManager.GetActiveScene().name != GameScenes.Level) Host.Step();
		// Stepping until the level is active and then only 0.05 s more means the animals are
		// checked near where they spawned (within 2 units of a Respawn point).
		Host.Run(0.05f);
		BHAnimalsLogic[] spawned = Logic.spawnSlot.GetComponentsInChildren<BHAnimalsLogic>();
		Assert.Equal(3, spawned.Length);
		foreach (BHAnimalsLogic a in spawned)
			Assert.Contains(GameObject.FindGameObjectsWithTag("Respawn"), r => Vector3.Distance(r.transform.position, a.transform.position) < 2f);
		BHAnimalsLogic trophy = Assert.Single(spawned, a => a.trophy);
		Assert.Same(trophy.trophySetting.icon, trophy.GetComponentInChildren<bl_Hud>().HudInfo.m_Icon);
		Assert.Equal(new[] { "0/1", "0/1" }, Tasks);
	}

	[Fact]
	public void TimeCountsDownAndRunningOutLosesTheMission()
	{
		PlayLevel();
		var timer = Logic.timerWork;
		float left = timer.timeInSecondsP;
		Host.Run(1f);
		// The label shows minutes and seconds with 4 minutes left, so the expected text is "04:"
		// followed by the remaining seconds modulo 60.
		Assert.Equal(left - 1f, timer.timeInSecondsP, 2);
		Assert.Equal(string.Format("04:{0:00}", (int)(left - 1f) % 60), timer.Label.text);
		// With 5.5 s left, Label2 shows "00:05". The menu stays Normal 6 s later and reaches Loss
		// by 7.5 s.
		timer.timeInSecondsP = 5.5f;
		Host.Step();
		Assert.True(timer.Label2.gameObject.activeSelf);
		Assert.Equal("00:05", timer.Label2.text);
		Host.Run(6f);
		Assert.Equal(GameMenuState.Normal, Menu);
		Host.Run(1.5f);
		Assert.Equal(GameMenuState.Loss, Menu);
	}

	[Fact]
	public void LeftDoorWithEveryTaskDoneWinsCoinsRewardAndStarsByTimeLeftPlusBonusAtMostFiveOnlyBetterSaved()
	{
		Load(GameScenes.Menu);
		Task skin = BHLevelInfo.instance.location[0].mission[0].mission.task[1];
		AudioSource sounds = SoundPlayer.Instance.GetComponent<AudioSource>();
		// Three wins, one per column: 90 s left with no bonus saves 2 stars; 10 s left scores
		// fewer, but the saved 2 stays; 290 s left with a bonus of 4 is capped at 5. Money grows
		// by 100 per win, while Tmoney shows this win's 100 G each time.
		int[] secondsLeft = { 90, 10, 290 }, bonus = { 0, 0, 4 }, saved = { 2, 2, 5 };
		for (int i = 0; i < 3; i++)
		{
			PlayLevel();
			skin.additionallyStars = bonus[i];
			Logic.Scoring("deer", 1);
			EnterDoor("LeftDoor");
			Assert.Equal(GameMenuState.Normal, Menu);
			Assert.Equal(0f, Logic.panels.missionPanel.alpha);
			// Entering the door with the skin task undone plays the "no" sound and does not win.
			Assert.Equal("no", sounds.Played.Last().name);
			Logic.Scoring("skin", 1);
			Host.Run(5f);
			Logic.timerWork.timeInSecondsP = secondsLeft[i];
			EnterDoor("LeftDoor");
			Assert.Equal(GameMenuState.Win, Menu);
			Assert.Equal(100 * (i + 1), BraviLinetting.Money);
			Assert.Equal("100 G", Logic.parameters.Tmoney.text);
			Assert.Equal(saved[i], PlayerPrefs.GetInt(LevelScene.StarKeys[0]));
		}
	}

	[Fact]
	public void AMissAfterEveryTaskIsDoneUndoesTheNoMissTaskAndTheDoorNoLongerWins()
	{
		Load(GameScenes.Menu);
		// An extra "miss" task with count 1 is added before Play is pressed.
		BHLevelInfo.instance.location[0].mission[0].mission.task.Add(new Task { key = "miss", count = 1 });
		PlayLevel();
		Logic.Scoring("deer", 1);
		Logic.Scoring("skin", 1);
		Host.Run(5f);
		Aim(new Vector3(0f, 0f, 10f));
		GunHanddle.instance.Shoot();
		// The shot at (0,0,10) misses after every task is done, so the door must no longer win.
		Host.Run(1f);
		EnterDoor("LeftDoor");
		Assert.Equal(GameMenuState.Normal, Menu);
	}

	[Fact]
	public void TheForestPlayedWithoutTheMenusLevelDataSetsUpWithoutAnError()
	{
		// The Bare scene builds the level and then clears BHLevelInfo.instance, so the level sets
		// up with no tasks and no animals.
		Host.RegisterScene("Bare", () => { LevelScene.Build(); BHLevelInfo.instance = null; });
		Load(GameScenes.Menu);
		Load("Bare");
		Assert.Empty(Tasks);
		Assert.Empty(Animals());
	}

	[Fact]
	public void ClickingADeadAnimalsSkinIconPutsItInTheBackpackScoresSkinAndWalksTheCameraToIt()
	{
		PlayLevel();
		BHAnimalsLogic deer = Animals()[0];
		// Marking the deer as a trophy is what makes the pick-up save the trophy_deer pref as
		// "deer".
		deer.trophy = true;
		Kill(deer);
		Transform skin = deer.GetComponentInChildren<Useable>().transform;
		// The player stands 2.5 units behind the skin along -z, and the icon is clicked at its GUI
		// point, with y flipped from the screen point.
		Player.position = skin.position + new Vector3(0f, 0f, -2.5f);
		Aim(skin.position);
		Vector3 icon = Camera.main.WorldToScreenPoint(skin.position);
		Host.ClickGUI(new Vector2(icon.x, Screen.height - icon.y));
		Host.Step();
		Assert.Equal("1 / 3", BHBagControll.instance.capacityText.text);
		Assert.Equal("1/1", Tasks[1]);
		Assert.Equal(1, PlayerPrefs.GetInt("AllSkin"));
		Assert.Equal("deer", PlayerPrefs.GetString("trophy_deer"));
		Assert.Equal(WeaponEvents.State.addToBackpack, WeaponEvents.state);
		CameraAnimation walk = Player.GetComponentInChildren<CameraAnimation>();
		Host.Run(1f);
		// A second later the camera must be playing camera_backpack with its clip heard. A second
		// after that, the deer must be gone.
		Assert.True(walk.animator.GetCurrentAnimatorStateInfo(0).IsName("camera_backpack"));
		Assert.Contains(walk.clip, walk.source.Played);
		Host.Run(1f);
		Assert.False(deer);
	}

	[Fact]
	public void BackpackHoldsThreePlusBagSlotsWhenFullSaysSoAndLeavesTheSkinAndTheBackDoorEmptiesIt()
	{
		// Bag 1 is expected to give 4 slots, three plus one. With 3 items already held, the first
		// skin fills the bag and the second is refused.
		BraviLinetting.SetBag(1);
		PlayLevel();
		BHBagControll bag = BHBagControll.instance;
		Assert.Equal(4f, bag.slots);
		bag.items = 3f;
		BHAnimalsLogic[] deer = Animals();
		foreach (BHAnimalsLogic d in deer)
		{
			Stand(d);
			Kill(d);
			Player.position = d.transform.position + new Vector3(0f, 0f, -2f);
			Host.Press(KeyCode.E);
			// The first deer gets 3 s to finish going into the bag before the next E.
			Host.Run(d == deer[0] ? 3f : 1.6f);
		}
		Assert.Equal(4f, bag.items);
		Assert.True(bag.BagDoneMassage.activeSelf);
		Assert.False(bag.PickUpMassage.activeSelf);
		Assert.Equal(1f, bag.backpackInterface.backpack.alpha);
		Assert.Equal("1/1", Tasks[1]);
		Assert.False(deer[0]);
		Assert.True(deer[1]);

		// The back door moves all 4 items to doneItem and opens for less than 4.5 s.
		EnterDoor("BackDoor");
		Assert.Equal(0f, bag.items);
		Assert.Equal(4f, bag.doneItem);
		Assert.True(GameObject.Find("BackDoorOpen"));
		Host.Run(4.5f);
		Assert.Null(GameObject.Find("BackDoorOpen"));
		Assert.Equal(WeaponEvents.State.normal, WeaponEvents.state);
	}

	/// <summary>
	/// Stands 2 units behind the animal along -z and presses E.
	/// </summary>
	static void TakeSkin(BHAnimalsLogic deer, float seconds)
	{
		Player.position = deer.transform.position + new Vector3(0f, 0f, -2f);
		Host.Press(KeyCode.E);
		Host.Run(seconds);
	}

	[Fact]
	public void TwoSkinsTakenWithinASecondAndAHalfBothLeaveTheWorld()
	{
		PlayLevel();
		BHAnimalsLogic[] deer = Animals();
		foreach (BHAnimalsLogic d in deer) Kill(d);
		// The skins are taken 0.5 s apart, and both animals must still leave the world.
		foreach (BHAnimalsLogic d in deer) TakeSkin(d, 0.5f);
		Host.Run(2f);
		Assert.Equal(deer.Length, BHBagControll.instance.items);
		Assert.All(deer, d => Assert.False(d));
	}

	[Fact]
	public void ASkinRefusedByAFullBackpackIsTakenOnceTheCarHasEmptiedIt()
	{
		PlayLevel();
		// The bag is full, so the first E is refused. The back door then empties it, and after 4.5
		// s away the same skin is taken.
		BHBagControll.instance.items = 3f;
		BHAnimalsLogic deer = Animals()[0];
		Kill(deer);
		TakeSkin(deer, 0.5f);
		EnterDoor("BackDoor");
		Player.position = Vector3.zero;
		Host.Run(4.5f);
		TakeSkin(deer, 2f);
		Assert.Equal(1f, BHBagControll.instance.items);
		Assert.False(deer);
	}

	[Fact]
	public void RestartWhileASkinGoesIntoTheBackpackLeavesThePlayerFreeToWalk()
	{
		PlayLevel();
		BHAnimalsLogic deer = Animals()[0];
		Kill(deer);
		TakeSkin(deer, 0.5f);
		Assert.Equal(WeaponEvents.State.addToBackpack, WeaponEvents.state);
		// Escape followed by Restart while the skin is going into the backpack. In the restarted
		// level, walking to LeftDoor must bring the player within 3 units of it.
		Host.Press(KeyCode.Escape);
		Host.Step();
		Click("RestartButton", 1f);
		Program.Play("walk LeftDoor");
		Assert.InRange(Vector3.Distance(Player.position, Find("LeftDoor").transform.position), 0f, 3f);
	}
}
