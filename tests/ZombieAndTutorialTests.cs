/*
 * Each zombie test starts at the menu and saves the level type, parameter and win money through
 * BraviLinetting. It then loads the zombie scene and overrides the spawner's MaxEnemy and
 * timeSpawn before running half a second. Short static properties read the singletons the game
 * sets, and Sounds lists the clip names an AudioSource has played, so sounds are checked by name.
 * Time advances through Host.Run or RunUntil, and hits come from calling Hit_Normal.OnHit directly
 * or from Program.Play script lines. The tutorial test raises coin, experience and harvest events
 * on BHEventAggregator and checks the saved totals after a restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using TypeGame = BHGameLogic.TypeGame;

/// <summary>The zombie mode (by time or kills) on the start's zombie level; the tutorial level.</summary>
public class ZombieAndTutorialTests : GameTest
{
	public ZombieAndTutorialTests()
	{
		// The game's static events keep the listeners of earlier scenes: start them empty.
		ZombieControl.damageEvent.RemoveAllListeners();
		BHEventAggregator.exp.RemoveAllListeners();
		BHEventAggregator.coin.RemoveAllListeners();
		BHEventAggregator.resourceHarvested.RemoveAllListeners();
	}

	static BHGameLogic Logic => BHGameLogic.instance;
	static BHDamageControll Health => BHDamageControll.instance;
	/// <summary>
	/// enemyScene holds the living zombies in spawn order, so index 0 is the oldest one still
	/// counted.
	/// </summary>
	static ZombieControl Zombie(int i = 0) => Logic.enemyScene[i].GetComponent<ZombieControl>();
	static string Text(string name) => Find(name).GetComponent<Text>().text;
	static string[] Sounds(Component c) => c.GetComponent<AudioSource>().Played.Select(p => p.name).ToArray();
	static NGameMenu.NGameMenuState State => NGameMenu.Instance.State;

	/// <summary>From the main menu, with the level type, parameter and reward saved.</summary>
	static void PlayZombies(TypeGame type, int parameter, int max = 3, float every = 5f)
	{
		Load(GameScenes.Menu);
		BraviLinetting.Tutorial(true);
		BraviLinetting.SetTypeLevel((int)type);
		BraviLinetting.SetParameterLevel(parameter);
		BraviLinetting.SetWinMonyLevel(150);
		// The spawner values are written on the loaded level's BHGameLogic after the scene load;
		// half a second of run time then lets the first zombie spawn.
		UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.Zombies);
		(Logic.spawnLogic.MaxEnemy, Logic.spawnLogic.timeSpawn) = (max, every);
		Host.Run(0.5f);
	}

	/// <summary>A bullet's hit on the zombie's hit part, as a weapon hands it.</summary>
	static void Shoot(ZombieControl z) => z.GetComponentInChildren<Hit_Normal>().OnHit(default, Vector3.forward, null, 100f);

	[Fact]
	public void ModeComesFromTheSavedLevelType()
	{
		PlayZombies(TypeGame.Time, 90);
		// For the time mode, 90 seconds shows as a 01:30 countdown with zombies going straight for
		// the player. The kills mode shows 0 of 12 and uses the distance-keeping logic.
		Assert.Equal(("01:30", ZombieControl.ZombieTypeLogic.GoPlayer, "time"), (Text("TimerLabel"), Zombie().zombieTypeLogic, Logic.iconLevel.icon[0].sprite.name));
		PlayZombies(TypeGame.NumberMurders, 12);
		Assert.Equal(("0/12", ZombieControl.ZombieTypeLogic.PlayerToDistance, "kills"), (Text("TimerLabel"), Zombie().zombieTypeLogic, Logic.iconLevel.icon[0].sprite.name));
	}

	[Fact]
	public void ZombiesSpawnEveryTimeSpawnAtPointsBetweenTheSpawnDistancesUpToMaxEnemy()
	{
		PlayZombies(TypeGame.NumberMurders, 12, max: 3, every: 4f);
		Assert.Single(Logic.enemyScene);
		// The first zombie appears within 1.1 m of the spawn point ten metres ahead of the origin.
		Assert.True(Vector3.Distance(new Vector3(0f, 0f, 10f), Zombie().transform.position) < 1.1f);
		Host.Run(4f);
		Assert.Equal(2, Logic.enemyScene.Count);
		Host.Run(8f);
		// With every set to 4, the second zombie is present after another 4 s, and 8 s more brings
		// the third; MaxEnemy 3 keeps the count from going higher.
		Assert.Equal(3, Logic.enemyScene.Count);
	}

	/// <summary>Runs frames until the player's health changes, as a bite lands (within 10 s).</summary>
	static void RunUntilBitten()
	{
		float health = Health.health;
		// Stops at the first change of health or after 10 s of game time.
		RunUntil(() => Health.health != health, 10f);
	}

	[Fact]
	public void ZombieChasesStopsInFrontOfThePlayerBitesAndCanBeShotThere()
	{
		PlayZombies(TypeGame.NumberMurders, 12);
		ZombieControl z = Zombie();
		Host.Run(1f);
		Assert.True(z.transform.position.z < 9f && z.AC.animator.GetFloat("Speed") > 0.5f);
		RunUntilBitten();
		float distance = Vector3.Distance(z.transform.position, Find("Player").transform.position);
		// A bite of 10 leaves 90 health, with the zombie stopped between 1 and 2 m from the
		// player.
		Assert.True(Health.health == 90f && distance > 1f && distance < 2f, "health " + Health.health + " at " + distance + " m");
		Assert.Null(Program.Play("shoot"));
		Assert.Equal("1/12", Text("TimerLabel"));
	}

	[Fact]
	public void BiteTakesPowerAttackOffTheHealthWithBarColourAndHurtSoundAtMostOnceASecond()
	{
		PlayZombies(TypeGame.Time, 90);
		ZombieControl z = Zombie();
		Host.Run(1f);
		z.PlayerDamage();
		// This direct PlayerDamage call, made a second after spawning, does not change health.
		Assert.Equal(100f, Health.health);

		RunUntilBitten();
		// At 90 health the bar reads 0.9, the damage overlay is fully opaque and the bar colour is
		// the gradient's value at 0.9.
		Assert.Equal((90f, 0.9f, 1f), (Health.health, Health.healthBar.value, Health.damage.alpha));
		Assert.Equal(Health.healthBarGradient.Evaluate(0.9f), Health.healthBarForeground.color);
		z.PlayerDamage();
		Assert.Equal(80f, Health.health);
		Assert.Single(Sounds(Health), "hurt");
		RunUntilBitten();
		// The immediate second PlayerDamage still takes 10, but the hurt sound plays again only on
		// the later bite.
		Assert.Equal((70f, 2), (Health.health, Sounds(Health).Count(s => s == "hurt")));
		Assert.Contains("bite", Sounds(z));
	}

	[Fact]
	public void KilledZombieCountsAndOneLeftFarBehindIsRemovedWithoutCounting()
	{
		PlayZombies(TypeGame.NumberMurders, 12, max: 2, every: 1f);
		Host.Run(1f);
		ZombieControl shot = Zombie(0), behind = Zombie(1);
		Shoot(shot);
		// Two 100-damage hits are needed to kill the first zombie and count it.
		Shoot(shot);
		Assert.Equal("1/12", Text("TimerLabel"));
		Assert.DoesNotContain(shot.gameObject, Logic.enemyScene);
		Assert.False(shot.AC.animator.enabled || shot.GetComponentInChildren<Rigidbody>().isKinematic);

		// Moving the second zombie 40 m behind the player drops it from enemyScene without a kill
		// being counted; after 3 s both objects are destroyed.
		behind.transform.position = new Vector3(0f, 0f, -40f);
		Host.Step();
		Assert.DoesNotContain(behind.gameObject, Logic.enemyScene);
		Host.Run(3f);
		Assert.True(shot == null && behind == null);
		Shoot(Zombie());
		Assert.Equal("2/12", Text("TimerLabel"));
	}

	[Fact]
	public void ReachingTheKillCountExactlyWinsAndPaysTheWinMoney()
	{
		PlayZombies(TypeGame.NumberMurders, 2, max: 3, every: 1f);
		Host.Run(2f);
		Shoot(Zombie());
		Assert.Equal(("1/2", false), (Text("CompleteLabel"), Logic.gameEnd));
		// The remaining zombie is captured first because the kill removes the shot one from
		// enemyScene; when the game ends, this survivor must enter the Death state too.
		ZombieControl last = Zombie(1);
		Shoot(Zombie());
		Assert.True(Logic.gameEnd);
		Assert.Equal(ZombieControl.ZombieState.Death, last.zombieState);
		Assert.Contains("win", Sounds(SoundPlayer.Instance));
		Host.Run(2.6f);
		Assert.Equal(NGameMenu.NGameMenuState.Win, State);
		// The win pays the saved 150 on top of the starting 0.
		Assert.Equal(("2/2", "150", 150), (Text("WinLabel"), Text("WinMoneyLabel"), BraviLinetting.Money));
		Assert.False(Logic.gamePanels[0].gameObject.activeSelf);
	}

	[Fact]
	public void SurvivingTheCountdownWinsAndPaysTheWinMoney()
	{
		PlayZombies(TypeGame.Time, 3);
		NGameMenu.Instance.OnPauseButton_Click();
		Host.Run(0.2f);
		// While paused the zombie HUD is hidden, and resuming shows it again.
		Assert.Null(GameObject.Find("ZombieHud"));
		NGameMenu.Instance.OnPlayBackButton_Click();
		Host.Run(0.2f);
		Assert.True(Find("ZombieHud").activeSelf);
		Host.Run(2f);
		Assert.Equal((false, "1"), (Logic.gameEnd, Text("CompleteLabel")));
		Host.Run(0.5f);
		Assert.True(Logic.gameEnd);
		Host.Run(2.6f);
		Assert.Equal(NGameMenu.NGameMenuState.Win, State);
		Assert.Equal(("00:03/00:03", 150), (Text("WinLabel"), BraviLinetting.Money));
	}

	[Fact]
	public void HealthAtZeroLosesOnceAndStopsThePlayer()
	{
		PlayZombies(TypeGame.NumberMurders, 12);
		ZombieControl z = Zombie();
		// A power attack of 100 makes the first bite lethal. The extra PlayerDamage afterwards
		// must keep health at 0 and add no second lose or win sound.
		z.PowerAttack = 100;
		RunUntilBitten();
		Assert.True(Logic.gameEnd);
		z.PlayerDamage();
		Assert.Equal(0f, Health.health);
		Assert.Equal(new[] { "lose" }, Sounds(SoundPlayer.Instance).Where(s => s == "lose" || s == "win"));
		Assert.Single(Sounds(Health), "player_death");
		Host.Run(2.6f);
		Assert.Equal(NGameMenu.NGameMenuState.Loss, State);
		Assert.Equal(("0/12", false, 0), (Text("LossLabel"), Logic.death.FPS.enabled, BraviLinetting.Money));
		// On death the camera rig rolls to about 80 degrees, compared to one decimal place.
		Assert.Equal(80f, Find("CameraRig").transform.localEulerAngles.z, 1);
	}

	[Fact]
	public void MedSetsHealthTo100AndPickupsComeBackAfterActiveTime()
	{
		PlayZombies(TypeGame.NumberMurders, 12);
		Health.SetHealth(30f);
		GameObject med = Find("Med"), ammo = Find("Ammo");
		// Placing both pickups at the origin lets the player take them within 0.1 s; the med
		// restores full health and each pickup plays one bonus sound.
		med.transform.position = ammo.transform.position = Vector3.zero;
		Host.Run(0.1f);
		Assert.False(med.activeSelf || ammo.activeSelf);
		Assert.Equal(100f, Health.health);
		Assert.Equal(2, Sounds(SoundPlayer.Instance).Count(s => s == "bonus"));
		// Moving the player away stops an immediate re-pickup, so the pickups' return after their
		// active time can be seen: not at 2.8 s, but by 3.2 s.
		Find("Player").transform.position = new Vector3(0f, 0f, -3f);
		Host.Run(2.7f);
		Assert.False(med.activeSelf);
		Host.Run(0.4f);
		Assert.True(med.activeSelf && ammo.activeSelf);
	}

	[Fact]
	public void WalkingOntoMedAndAmmoTakesThemAndTheOnScreenFireAndReloadButtonsWork()
	{
		PlayZombies(TypeGame.NumberMurders, 12);
		WeaponController rifle = Find("Player").GetComponentInChildren<WeaponController>();
		Click("FireButton", 2f);
		Click("ReloadButton", 2.5f);
		Assert.Equal((5, 19), (rifle.ammo.ammo, rifle.ammo.ClipSize));
		GameObject med = Find("Med"), ammo = Find("Ammo");
		Health.SetHealth(30f);
		// Walking onto the med through the script line restores full health, the same as the
		// positioned pickup.
		Assert.Null(Program.Play("walk Med"));
		Assert.Equal(100f, Health.health);
		Assert.Null(Program.Play("walk Ammo"));
		Assert.False(med.activeSelf || ammo.activeSelf);
	}

	[Fact]
	public void NoZombieSpawnsWhileNoSpawnPointLiesBetweenTheSpawnDistances()
	{
		PlayZombies(TypeGame.Time, 90, every: 1f);
		// Placing the player 100 m back leaves no spawn point within the spawn distances, so none
		// spawns in 3 s.
		Find("Player").transform.position = new Vector3(0f, 0f, -100f);
		Host.Run(3f);
		Assert.Empty(Logic.enemyScene);
	}

	[Fact]
	public void AmmoPickupRefillsTheSpareRoundsOfTheWeaponInHand()
	{
		PlayZombies(TypeGame.NumberMurders, 12);
		WeaponController rifle = Find("Player").GetComponentInChildren<WeaponController>();
		Assert.Null(Program.Play("shoot"));
		GunHanddle.instance.Reload();
		Host.Run(2.5f);
		// Reloading after one shot takes one spare round, leaving 19; the ammo pickup brings the
		// spare rounds back to 20.
		Assert.Equal(19, rifle.ammo.ClipSize);
		Find("Ammo").transform.position = Vector3.zero;
		Host.Run(0.1f);
		Assert.Equal(20, rifle.ammo.ClipSize);
	}

	[Fact]
	public void AggregatorDeathLosesTheZombieLevelAndShowsTheBlood()
	{
		PlayZombies(TypeGame.NumberMurders, 12);
		Transform heard = null;
		BHWeaponEventAggregator.State weapon = BHWeaponEventAggregator.State.normal;
		BHEventAggregator.death.AddListener(t => heard = t);
		BHWeaponEventAggregator.stateEvent.AddListener(s => weapon = s);
		BHEventAggregator.instance.Death(Find("Player").transform);
		// The single Death call raises the death event with the player's transform, shows the
		// blood overlay, switches the weapon state to death and ends the game.
		Assert.Equal(("Player", 1f, BHWeaponEventAggregator.State.death, true), (heard.name, BHDamage.instance.blood.alpha, weapon, Logic.gameEnd));
		Assert.Equal(new[] { "blood" }, Sounds(BHDamage.instance));
		Host.Run(2.6f);
		Assert.Equal(NGameMenu.NGameMenuState.Loss, State);
	}

	[Fact]
	public void TutorialCountsCoinsAndExperienceAndAHarvestWinsAndSavesThemTwoSecondsLater()
	{
		Load(GameScenes.Menu);
		BraviLinetting.SetMoney(100);
		BraviLinetting.SetExpirience(50);
		Load(GameScenes.Tutorial);
		BHTutorialLevelLogic tutorial = Object.FindObjectOfType<BHTutorialLevelLogic>();
		BHEventAggregator.instance.Coin(15);
		BHEventAggregator.instance.Coin(5);
		BHEventAggregator.instance.Exp(7);
		// Coins add up to 15 + 5 = 20, while the label shows only the latest gain; experience 7
		// shows as "+7!".
		Assert.Equal((20, "5!", 7, "+7!"), (tutorial.coin.coins, Text("CoinLabel"), tutorial.experience.experience, Text("ExpLabel")));
		Host.Run(0.6f);
		// After 0.6 s each label has reached the end position of its animation.
		AssertNear(tutorial.coin.CoinsAnim.to, Find("CoinLabel").transform.localPosition);
		AssertNear(tutorial.experience.ExperienceAnim.to, Find("ExpLabel").transform.localPosition);

		BHEventAggregator.instance.ResourceHarvested(tutorial.gameObject);
		Host.Run(1.9f);
		// Two seconds after the harvest the win shows; at 1.9 s the menu is still in its normal
		// state.
		Assert.Equal(NGameMenu.NGameMenuState.Normal, State);
		Host.Run(0.2f);
		Assert.True(State == NGameMenu.NGameMenuState.Win && Find("WinPanel").activeSelf && tutorial.back.color.a > 0f);
		Restart();
		// After a restart the level's 20 coins and 7 experience are saved, and the totals become
		// 100 + 20 = 120 and 50 + 7 = 57.
		Assert.Equal((20, 7, 120, 57, true), (BraviLinetting.MoneyLevel, BraviLinetting.ExpirienceLevel, BraviLinetting.Money, BraviLinetting.Expirience, BraviLinetting.TutorialComplite));
	}
}
