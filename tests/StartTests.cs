/*
 * Each test drives the game through the GameTest helpers (scene loads, clicks, drags, Host
 * stepping and Program.Play script lines). It then checks what the play left behind: saved
 * PlayerPrefs, BraviLinetting values and scene objects. PlayFile plays a script from the example
 * folder one line at a time and records Program.Describe after each line, so a test can assert on
 * the state at any step. Order matters throughout: a scene is loaded before its buttons are
 * clicked, and PlayerPrefs are set before the scene that reads them loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The start: the menu and the level run on the engine stand-in as the player plays them.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void RifleShotAtADeerTakesItsHealthAndKillsIt()
	{
		PlayLevel();
		BHAnimalsLogic[] before = Animals();
		// The level must start with exactly two animals; the single-animal check after the shot
		// relies on this count.
		Assert.Equal(2, before.Length);
		Assert.Null(Program.Play("shoot"));
		// Single throws unless exactly one of the two earlier animals ended at or below zero
		// health, so one "shoot" line must kill one deer rather than wound both.
		BHAnimalsLogic dead = before.Single(a => a.Health <= 0);
		Assert.Equal(0f, dead.Health);
		Assert.Single(Animals());
		// The first Text under the mission slot shows kills over target, so "1/1" means this one
		// kill met the target.
		Assert.Equal("1/1", BHGameLogics.instance.missionSlot.GetComponentsInChildren<UnityEngine.UI.Text>()[0].text);
	}

	[Fact]
	public void AShotIntoTheForestGroundIsAMissThatLeavesAHoleAndEndsTheAccuracyStreak()
	{
		PlayLevel();
		// Raising the accuracy streak to 2 first gives a nonzero value, so reading zero at the end
		// shows the miss reset the streak rather than it never being set.
		AchivementsControll.instance.Event("accuracy", 2);
		Find("FPSCamera").transform.LookAt(new Vector3(0f, 0f, 10f));
		// One step lets the new camera aim take effect before the shot is fired.
		Host.Step();
		GunHanddle.instance.Shoot();
		Host.Run(1f);
		Assert.NotNull(GameObject.Find("ParticleHit(Clone)"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("accuracy"));
	}

	[Fact]
	public void WeaponBoughtInTheMenuIsKeptAfterAReadBackFromTheFile()
	{
		Load(GameScenes.Menu);
		BraviLinetting.SetMoney(600);
		Click("WeaponButton");
		// Dragging -400 scrolls the list to the Glock; 600 coins leaving 100 means the Glock costs
		// 500.
		Drag(-400);
		Click("WeaponBuyButton");
		Assert.Equal(100, BraviLinetting.Money);
		Assert.Equal((int)WeaponName.Glock, BraviLinetting.Gun);

		// Pointing PlayerPrefs at the saved file before Restart makes the restart read the values
		// back from disk, so the checks below prove the purchase was written and not just held in
		// memory.
		PlayerPrefs.FilePath = prefsFile;
		Restart();
		Assert.Equal("bought", PlayerPrefs.GetString("weapon_Glock"));
		Assert.Equal((int)WeaponName.Glock, BraviLinetting.Gun);
		Assert.Equal(100, BraviLinetting.Money);
	}

	static string[] PlayFile(string name, [System.Runtime.CompilerServices.CallerFilePath] string here = "")
	{
		// CallerFilePath fills here with this source file's path, so the example folder is found
		// relative to tests/ whatever the working directory is.
		string file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(here), "..", "example", name);
		// Blank lines and lines starting with # are skipped. Every other line must play with a
		// null result, and the array holds one Describe snapshot per played line, so seen[9] is
		// the state after the tenth played line.
		return System.IO.File.ReadAllLines(file).Where(l => l.Length > 0 && !l.StartsWith("#"))
			.Select(line => { Assert.Null(Program.Play(line)); return Program.Describe(); }).ToArray();
	}

	[Fact]
	public void SessionPlaysFromTheMenuToAWonHuntWithTheDogAndTheCage()
	{
		Load(GameScenes.Menu);
		string[] seen = PlayFile("session.txt");
		Assert.Contains(seen, s => s.Contains("dog Search"));
		Assert.Contains("dog Normal", seen[9]); // after the second "click DogButton": the dog is called back
		Assert.Contains("cage placed", seen.Last());
		Assert.Equal(NGameMenu.NGameMenuState.Win, NGameMenu.Instance.State);
		Assert.Equal(100, BraviLinetting.Money);
		Assert.Equal(1f, BHBagControll.instance.items);
		Assert.Equal(4, PlayerPrefs.GetInt("energy"));
		// No TypeMonster name may have an "open" key saved once the session ends.
		Assert.DoesNotContain(System.Enum.GetNames(typeof(TypeMonster)), t => PlayerPrefs.HasKey(t + "open"));
	}

	[Fact]
	public void TutorialAndZombieInputFilesPlayToAWin()
	{
		Load(GameScenes.Menu);
		Load(GameScenes.Tutorial);
		PlayFile("tutorial.txt");
		Assert.Equal(NGameMenu.NGameMenuState.Win, NGameMenu.Instance.State);
		Assert.True(BraviLinetting.TutorialComplite);

		// As the mode menu saves them: by kills, three, for 150 coins.
		PlayerPrefs.SetInt("TypeLevel", 1);
		PlayerPrefs.SetInt("ParameterLevel", 3);
		PlayerPrefs.SetInt("winMoney", 150);
		Load(GameScenes.Zombies);
		PlayFile("zombies.txt");
		Assert.Equal(NGameMenu.NGameMenuState.Win, NGameMenu.Instance.State);
		Assert.Equal(150, BraviLinetting.Money);
	}

	[Fact]
	public void AtZeroEnergyAVideoGivesEnergyAndPlayGoesOn()
	{
		// With energy at zero, the play button leads to the energy screen first; the video reward
		// raises energy to 2 before play is tried again.
		PlayerPrefs.SetInt("energy", 0);
		Load(GameScenes.Menu);
		Click("Location0Button");
		Click("Location0PlayButton");
		Click("EnergyVideoButton");
		Click("RewardTakeButton");
		Assert.Equal(2, PlayerPrefs.GetInt("energy"));
		Click("EnergyBackButton");
		// The extra time argument lets the level load before the active scene is read.
		Click("Location0PlayButton", 2f);
		Assert.Equal(GameScenes.Level, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void WinterWinSavesWinterStarsAndNextTheNextWinterMission()
	{
		Load(GameScenes.Menu);
		BraviLinetting.SetMoney(1000);
		Click("Location1BuyButton");
		Click("Location1Button");
		Click("Location1Mission0Button");
		Click("Location1PlayButton", 2f);
		// Calling OnWon directly skips the hunt itself; the second of run time lets the win's
		// saving run.
		BHGameLogics.instance.OnWon();
		Host.Run(1f);
		Assert.Equal(3, PlayerPrefs.GetInt("winter_stars_1"));
		Click("NextLevelButton", 2f);
		// After the next-level click the stars key moves from winter_stars_1 to winter_stars_2.
		Assert.Equal("winter_stars_2", BraviLinetting.GetStarsName());
	}
}
