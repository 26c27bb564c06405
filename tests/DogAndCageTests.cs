/*
 * Plays the forest level from the menu with PlayLevel, then drives it with Program.Play command
 * lines, button clicks and frame runs. It checks the dog's states and following, the cage spot and
 * its button, and the monster's spawn, roaming and capture. The static helpers read objects the
 * level creates (BHDogControll.instance, the one CageCreater and BHGameLogics' mission slot), so
 * they are only valid after PlayLevel. The player moves at the end build on each other: PlaceCage
 * calls TakeSkin, and the monster tests call PlaceCage before ReachTheSigns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using AnimalState = BHAnimalsLogic.State;
using DogState = BHDogControll.State;

/// <summary>The hunting dog and the monster cage on the start's forest: its second mission ends with
/// the cage and the monster.</summary>
public class DogAndCageTests : GameTest
{
	static BHDogControll Dog => BHDogControll.instance;
	/// <summary>
	/// True when the dog is within 0.05 units of the target's position plus the dog's own offset.
	/// </summary>
	static bool AtFollowPoint(Transform target) => Vector3.Distance(Dog.transform.position, target.position + Dog.offset) < 0.05f;
	static CageCreater Spot => One<CageCreater>();
	/// <summary>
	/// Fails the test unless Program.Play returns null for the command line.
	/// </summary>
	static void Play(string line) => Assert.Null(Program.Play(line));
	static T One<T>() where T : Object => Object.FindObjectOfType<T>();
	/// <summary>
	/// Any monster whose name does not start with Bigfoot is classed as Chupacabra.
	/// </summary>
	static string Kind(BHMonster monster) => monster.name.StartsWith("Bigfoot") ? "Bigfoot" : "Chupacabra";
	/// <summary>
	/// Counts Text components under the mission slot, including inactive ones, so each task row is
	/// read by its position. These tests read index 2 after placing the cage, 3 after the capture
	/// and 4 after the skin.
	/// </summary>
	static string TaskText(int i) => BHGameLogics.instance.missionSlot.GetComponentsInChildren<Text>(true)[i].text;

	[Fact]
	public void DogFollowsTheDogPointWithItsOffsetOnlyWhilePlayIsOn()
	{
		PlayLevel();
		Transform point = Find("DogPoint").transform;
		Assert.True(AtFollowPoint(point));

		// Escape pauses the game. While paused, the dog's agent destination must not change, even
		// though the point's root moves 8 units.
		Play("key Escape");
		Assert.Equal(NGameMenu.NGameMenuState.Pause, NGameMenu.Instance.State);
		Vector3 before = Dog.agent.destination;
		point.root.position += new Vector3(8f, 0f, 0f);
		Host.Run(1f);
		Assert.Equal(before, Dog.agent.destination);

		// A second Escape resumes the game, and within 3 s the dog must have reached the moved
		// point.
		Play("key Escape");
		Host.Run(3f);
		Assert.True(AtFollowPoint(point));
	}

	[Fact]
	public void DogButtonSwitchesSearchAndBackAndItsIconFollows()
	{
		PlayLevel();
		BHDogInterfaceControll button = One<BHDogInterfaceControll>();
		Assert.Same(button.InactiveButton, button.dogImage.sprite);

		Click("DogButton");
		Assert.Equal(DogState.Search, Dog.state);
		Assert.Same(button.ActiveButton, button.dogImage.sprite);
		Assert.False(Dog.hud.HudInfo.Hide);

		Click("DogButton");
		Assert.Equal(DogState.Normal, Dog.state);
		Assert.Same(button.InactiveButton, button.dogImage.sprite);
		Assert.True(Dog.hud.HudInfo.Hide);
	}

	[Fact]
	public void SearchingDogRunsToTheNearestAnimalWaitsForThePlayerAndGivesUpWhenHeIsFar()
	{
		PlayLevel();
		BHAnimalsLogic[] deer = Animals();
		// Deer 1 at (6,0,25) is nearer than deer 0 at (0,0,60), so the search is expected to
		// target deer 1.
		deer[0].transform.position = new Vector3(0f, 0f, 60f);
		deer[1].transform.position = new Vector3(6f, 0f, 25f);
		Click("DogButton");
		Assert.Same(deer[1].transform, Dog.animalsTarget);

		// waitDistance 1: it stops about 10 units out and waits while the player stands still.
		Host.Run(4f);
		Transform point = Find("DogPoint").transform;
		Assert.Equal(DogState.Search, Dog.state);
		Assert.Equal(0f, Dog.agent.speed);
		Assert.InRange(Vector3.Distance(Dog.transform.position, point.position), 10f, 14f);

		// Walking the player to the Car puts him far from the dog, so the dog drops back to Normal
		// and hides its HUD.
		Play("walk Car");
		Assert.Equal(DogState.Normal, Dog.state);
		Assert.True(Dog.hud.HudInfo.Hide);
	}

	[Fact]
	public void PreyWithinAttackDistanceTurnsTheSearchingDogToAttackUntilItRunsOff()
	{
		PlayLevel();
		// With waitDistance 1 the dog stops short, as the previous test shows. A value of 100
		// keeps it going until it reaches Attack.
		Dog.waitDistance = 100f;
		Click("DogButton");
		RunUntil(() => Dog.state == DogState.Attack, 15f);
		Transform prey = Dog.attackAnimalsTarget;
		Assert.Contains(prey, Animals().Select(a => a.agent.transform));
		// sqrMagnitude below attackDistance times 100 means the distance is below 10 times the
		// square root of attackDistance.
		Assert.True((prey.position - Dog.transform.position).sqrMagnitude < Dog.attackDistance * 100f);
		Host.Run(0.5f);
		Assert.True(Dog.anim.GetBool("Attack"));
		Assert.Equal(0f, Dog.agent.speed);

		// Moving the prey 40 units away must return the dog to Normal within one frame.
		prey.position += new Vector3(0f, 0f, 40f);
		Host.Step();
		Assert.Equal(DogState.Normal, Dog.state);
	}

	[Fact]
	public void DogWithNoAnimalsLeftHeadsForTheCar()
	{
		PlayLevel();
		// With every animal destroyed, the search has nothing to find, so the button goes straight
		// to End and the dog heads for the Car with its offset.
		foreach (BHAnimalsLogic animal in Object.FindObjectsOfType<BHAnimalsLogic>())
			Object.Destroy(animal.gameObject);
		Click("DogButton");
		Assert.Equal(DogState.End, Dog.state);
		Host.Run(6f);
		Assert.True(AtFollowPoint(Find("Car").transform));
	}

	[Fact]
	public void CageSpotShowsWhenAllButTwoTasksAreDoneAndItsButtonBlinksWhileThePlayerIsNear()
	{
		PlayLevel(0, 1);
		bl_Hud marker = Spot.GetComponent<bl_Hud>();
		// A done task is checked once its flag has filled (4 s), and the spot shows 2 s after that.
		Play("shoot");
		Host.Run(5f);
		Assert.True(marker.HudInfo.Hide);

		// Taking the skin completes the second task. The 6.5 s run covers the 4 s flag fill plus
		// the 2 s delay before the spot shows.
		TakeSkin();
		Host.Run(6.5f);
		Assert.False(marker.HudInfo.Hide);
		Assert.False(Spot.objButton.activeSelf);

		Play("walk CageSpot");
		Assert.True(Spot.objButton.activeSelf);
		Image image = Spot.objButton.GetComponent<Image>();
		List<float> alpha = new List<float>();
		// The 60 sampled frames must include an alpha below 0.4 and one above 0.9, which shows the
		// button is blinking.
		for (int i = 0; i < 60; i++) { Host.Step(); alpha.Add(image.color.a); }
		Assert.True(alpha.Min() < 0.4f && alpha.Max() > 0.9f);

		// Walking away to Respawn1 must hide the button within 1.5 s.
		Play("walk Respawn1");
		Host.Run(1.5f);
		Assert.False(Spot.objButton.activeSelf);
	}

	[Fact]
	public void CageButtonPlacesOneCageScoredCageAndEPlacesNoneWhilePausedOrAfter()
	{
		PlayLevel(0, 1);
		Play("shoot");
		TakeSkin();
		Host.Run(6.5f);
		Play("walk CageSpot");

		// E pressed while paused must not place a cage. The second Escape resumes the game before
		// the button is clicked.
		Play("key Escape");
		Play("key E");
		Play("key Escape");
		Assert.Null(CageCreater.GetObjCage());

		Click("CageButton");
		GameObject cage = CageCreater.GetObjCage();
		Assert.True(cage);
		Assert.Equal(Spot.transform.position, cage.transform.position);
		Assert.Equal("1/1", TaskText(2));

		// A later E must leave a single cage and keep the task count at 1/1.
		Play("key E");
		Assert.Single(Object.FindObjectsOfType<CageBih>());
		Assert.Equal("1/1", TaskText(2));
	}

	[Fact]
	public void MonsterAppearsAtTheSpawnPointFarthestFromThePlayerOnceHeReachesTheSigns()
	{
		PlayLevel(0, 1);
		PlaceCage();
		bl_Hud[] signs = HideController.instance.masSign;
		// The signs show 2 s after the cage is placed, but no monster exists until the player
		// reaches them.
		Host.Run(2f);
		Assert.All(signs, s => Assert.False(s.HudInfo.Hide));
		Assert.Null(One<BHMonster>());

		BHMonster monster = ReachTheSigns();
		Assert.All(signs, s => Assert.True(s.HudInfo.Hide));
		// In this level, spawn point 1 is the one expected farthest from the player.
		Assert.Equal(Spot.transform.GetChild(1).position, monster.transform.position);
		float scale = CageCreater.GetObjCage().transform.localScale.x;
		// The cage is expected to scale to 1.5 for a Chupacabra and to 2 for a Bigfoot.
		Assert.Equal(Kind(monster) == "Chupacabra" ? 1.5f : 2f, scale);
	}

	[Fact]
	public void MonsterComesToTheCageRoamsTenToTwentyNineSecondsAndIsCaughtComingBack()
	{
		PlayLevel(0, 1);
		PlaceCage();
		BHMonster monster = ReachTheSigns();
		GameObject cage = CageCreater.GetObjCage();
		Host.Step();
		Assert.Equal(AnimalState.Escape, monster.state);

		RunUntil(() => monster.state == AnimalState.Normal, 20f);
		// A sqrMagnitude under 150 means the monster is within about 12.2 units of the cage.
		Assert.True((monster.transform.position - cage.transform.position).sqrMagnitude < 150f);
		// Time spent in Normal, which must fall between 10 and 29.5 s.
		float roamed = RunUntil(() => monster.state != AnimalState.Normal, 31f);
		Assert.InRange(roamed, 10f, 29.5f);

		// The capture puts the monster at CageCentre and swaps the open cage model for the closed
		// one.
		RunUntil(() => monster.state == AnimalState.Death, 30f);
		Assert.Equal(cage.transform.Find("CageCentre").position, monster.transform.position);
		Assert.True(cage.transform.Find("CageClosed").gameObject.activeSelf);
		Assert.False(cage.transform.Find("CageOpen").gameObject.activeSelf);
		Assert.Equal("1/1", TaskText(3));
	}

	[Fact]
	public void PickingUpTheCaughtMonstersSkinSavesItForTheBestiaryShowsTheLeftDoorAndScoresTrophy()
	{
		PlayLevel(0, 1);
		PlaceCage();
		BHMonster monster = ReachTheSigns();
		RunUntil(() => monster.state == AnimalState.Death, 70f);
		bl_Hud door = Find("LeftDoor").GetComponent<bl_Hud>();
		door.Hide();

		Play("walk CageCentre");
		Play("key E");
		// Among all TypeMonster names, only the caught kind's "<name>open" pref may equal 1.
		Assert.Equal(new[] { Kind(monster) }, Enum.GetNames(typeof(TypeMonster)).Where(t => PlayerPrefs.GetInt(t + "open") == 1));
		Assert.False(door.HudInfo.Hide);
		Assert.Equal("1/1", TaskText(4));
	}

	[Fact]
	public void MonsterComesFromSpawnPointZeroWhenItIsTheFarthest()
	{
		PlayLevel(0, 1);
		PlaceCage();
		Transform first = Spot.transform.GetChild(0);
		// Moving spawn point 0 to (-10,0,-100) makes it the farthest, so the monster must appear
		// exactly there.
		first.position = new Vector3(-10f, 0f, -100f);
		Assert.Equal(first.position, ReachTheSigns().transform.position);
	}

	[Fact]
	public void ADeerSkinTakenWithTheCagePlacedDoesNotCountAsTheMonsters()
	{
		PlayLevel(0, 1);
		PlaceCage();
		bl_Hud door = Find("LeftDoor").GetComponent<bl_Hud>();
		door.Hide();
		Play("shoot");
		TakeSkin();
		// A deer skin must set no monster's open pref, must leave the door hidden and must keep
		// task 4 at 0/1.
		Assert.DoesNotContain(Enum.GetNames(typeof(TypeMonster)), t => PlayerPrefs.GetInt(t + "open") == 1);
		Assert.True(door.HudInfo.Hide);
		Assert.Equal("0/1", TaskText(4));
	}

	[Fact]
	public void ENextToAShotDeerPlacesNoCageBeforeTheCageButtonShows()
	{
		PlayLevel();
		Play("shoot");
		Play("walk animal");
		Play("key E");
		Assert.Null(CageCreater.GetObjCage());
	}

	// ---- the player's moves ----

	// Takes a deer and its skin, which shows the cage spot, walks there and places the cage with E.
	static void PlaceCage()
	{
		Play("shoot");
		TakeSkin();
		Host.Run(6.5f);
		Play("walk CageSpot");
		Play("key E");
	}

	// Walks to the shot animal and taps its skin icon (the phone's pick-up).
	static void TakeSkin()
	{
		Play("walk animal");
		// The first enabled Useable is taken to be the shot animal's skin. The camera turns to it
		// so its screen point is in view. The y value is flipped because WorldToScreenPoint
		// measures from the bottom left while GUI clicks measure from the top left.
		Useable skin = Object.FindObjectsOfType<Useable>().First(u => u.enabled);
		Camera.main.transform.LookAt(skin.transform.position);
		Vector3 p = Camera.main.WorldToScreenPoint(skin.transform.position);
		Host.ClickGUI(new Vector2(p.x, Screen.height - p.y));
		Host.Run(0.5f);
	}

	// Steps next to a hunter-wait sign; the monster, in the frame it appears.
	static BHMonster ReachTheSigns()
	{
		// Puts the player 2 units along +z from the first sign. RunUntil fails if no monster shows
		// within 0.5 s.
		GunHanddle.instance.transform.position = HideController.instance.masSign[0].transform.position + new Vector3(0f, 0f, 2f);
		RunUntil(() => One<BHMonster>(), 0.5f);
		return One<BHMonster>();
	}
}
