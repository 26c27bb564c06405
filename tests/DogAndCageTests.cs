using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static SceneParts;
using Xunit;
using Object = UnityEngine.Object;
using AnimalState = BHAnimalsLogic.State;
using DogState = BHDogControll.State;

/// <summary>The hunting dog and the monster cage, on the forest with a dog, its button, a cage spot
/// (monsters, spawn points, hunter-wait signs) and a mission that ends with the cage.</summary>
public class DogAndCageTests : GameTest
{
	static GameObject cagePrefab, chupacabra, bigfoot;

	// The start's scenes again, the forest built with the dog and a working cage spot.
	public DogAndCageTests()
	{
		Host.Reset();
		LevelScene.MakePrefabs();
		Host.Build(() => { cagePrefab = MakeCage(); chupacabra = MakeMonster("Chupacabra"); bigfoot = MakeMonster("Bigfoot"); });
		Host.RegisterScene(GameScenes.Menu, MenuScene.Build);
		Host.RegisterScene(GameScenes.Level, () => { LevelScene.Build(); AddDogAndCage(); });
	}

	static BHDogControll Dog => BHDogControll.instance;
	static bool AtFollowPoint(Transform target) => Vector3.Distance(Dog.transform.position, target.position + Dog.offset) < 0.05f;
	static CageCreater Spot => One<CageCreater>();
	static void Play(string line) => Assert.Null(Program.Play(line));
	static T One<T>() where T : Object => Object.FindObjectOfType<T>();
	static string Kind(BHMonster monster) => monster.name.StartsWith("Bigfoot") ? "Bigfoot" : "Chupacabra";
	static string TaskText(int i) => BHGameLogics.instance.missionSlot.GetComponentsInChildren<Text>(true)[i].text;

	[Fact]
	public void DogFollowsTheDogPointWithItsOffsetOnlyWhilePlayIsOn()
	{
		PlayLevel();
		Transform point = Find("DogPoint").transform;
		Assert.True(AtFollowPoint(point));

		Play("key Escape");
		Assert.Equal(NGameMenu.NGameMenuState.Pause, NGameMenu.Instance.State);
		Vector3 before = Dog.agent.destination;
		point.root.position += new Vector3(8f, 0f, 0f);
		Host.Run(1f);
		Assert.Equal(before, Dog.agent.destination);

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

		Play("walk Car");
		Assert.Equal(DogState.Normal, Dog.state);
		Assert.True(Dog.hud.HudInfo.Hide);
	}

	[Fact]
	public void PreyWithinAttackDistanceTurnsTheSearchingDogToAttackUntilItRunsOff()
	{
		PlayLevel();
		Dog.waitDistance = 100f;
		Click("DogButton");
		RunUntil(() => Dog.state == DogState.Attack, 15f);
		Transform prey = Dog.attackAnimalsTarget;
		Assert.Contains(prey, Animals().Select(a => a.agent.transform));
		Assert.True((prey.position - Dog.transform.position).sqrMagnitude < Dog.attackDistance * 100f);
		Host.Run(0.5f);
		Assert.True(Dog.anim.GetBool("Attack"));
		Assert.Equal(0f, Dog.agent.speed);

		prey.position += new Vector3(0f, 0f, 40f);
		Host.Step();
		Assert.Equal(DogState.Normal, Dog.state);
	}

	[Fact]
	public void DogWithNoAnimalsLeftHeadsForTheCar()
	{
		PlayLevel();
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
		PlayLevel();
		bl_Hud marker = Spot.GetComponent<bl_Hud>();
		// A done task is checked once its flag has filled (4 s), and the spot shows 2 s after that.
		Play("shoot");
		Host.Run(5f);
		Assert.True(marker.HudInfo.Hide);

		TakeSkin();
		Host.Run(6.5f);
		Assert.False(marker.HudInfo.Hide);
		Assert.False(Spot.objButton.activeSelf);

		Play("walk CageSpot");
		Assert.True(Spot.objButton.activeSelf);
		Image image = Spot.objButton.GetComponent<Image>();
		List<float> alpha = new List<float>();
		for (int i = 0; i < 60; i++) { Host.Step(); alpha.Add(image.color.a); }
		Assert.True(alpha.Min() < 0.4f && alpha.Max() > 0.9f);

		Play("walk Respawn1");
		Host.Run(1.5f);
		Assert.False(Spot.objButton.activeSelf);
	}

	[Fact]
	public void CageButtonPlacesOneCageScoredCageAndEPlacesNoneWhilePausedOrAfter()
	{
		PlayLevel();
		Play("shoot");
		TakeSkin();
		Host.Run(6.5f);
		Play("walk CageSpot");

		Play("key Escape");
		Play("key E");
		Play("key Escape");
		Assert.Null(CageCreater.GetObjCage());

		Click("CageButton");
		GameObject cage = CageCreater.GetObjCage();
		Assert.True(cage);
		Assert.Equal(Spot.transform.position, cage.transform.position);
		Assert.Equal("1/1", TaskText(2));

		Play("key E");
		Assert.Single(Object.FindObjectsOfType<CageBih>());
		Assert.Equal("1/1", TaskText(2));
	}

	[Fact]
	public void MonsterAppearsAtTheSpawnPointFarthestFromThePlayerOnceHeReachesTheSigns()
	{
		PlayLevel();
		PlaceCage();
		bl_Hud[] signs = HideController.instance.masSign;
		Host.Run(2f);
		Assert.All(signs, s => Assert.False(s.HudInfo.Hide));
		Assert.Null(One<BHMonster>());

		BHMonster monster = ReachTheSigns();
		Assert.All(signs, s => Assert.True(s.HudInfo.Hide));
		Assert.Equal(Spot.transform.GetChild(1).position, monster.transform.position);
		float scale = CageCreater.GetObjCage().transform.localScale.x;
		Assert.Equal(Kind(monster) == "Chupacabra" ? 1.5f : 2f, scale);
	}

	[Fact]
	public void MonsterComesToTheCageRoamsTenToTwentyNineSecondsAndIsCaughtComingBack()
	{
		PlayLevel();
		PlaceCage();
		BHMonster monster = ReachTheSigns();
		GameObject cage = CageCreater.GetObjCage();
		Host.Step();
		Assert.Equal(AnimalState.Escape, monster.state);

		RunUntil(() => monster.state == AnimalState.Normal, 20f);
		Assert.True((monster.transform.position - cage.transform.position).sqrMagnitude < 150f);
		float roamed = RunUntil(() => monster.state == AnimalState.Escape, 31f);
		Assert.InRange(roamed, 10f, 29.5f);

		RunUntil(() => monster.state == AnimalState.Death, 30f);
		Assert.Equal(cage.transform.Find("CageCentre").position, monster.transform.position);
		Assert.True(cage.transform.Find("CageClosed").gameObject.activeSelf);
		Assert.False(cage.transform.Find("CageOpen").gameObject.activeSelf);
		Assert.Equal("1/1", TaskText(3));
	}

	[Fact]
	public void PickingUpTheCaughtMonstersSkinSavesItForTheBestiaryShowsTheLeftDoorAndScoresTrophy()
	{
		PlayLevel();
		PlaceCage();
		BHMonster monster = ReachTheSigns();
		RunUntil(() => monster.state == AnimalState.Death, 70f);
		bl_Hud door = Find("LeftDoor").GetComponent<bl_Hud>();
		Assert.True(door.HudInfo.Hide);

		Play("walk CageCentre");
		Play("key E");
		Assert.Equal(new[] { Kind(monster) }, Enum.GetNames(typeof(TypeMonster)).Where(t => PlayerPrefs.GetInt(t + "open") == 1));
		Assert.False(door.HudInfo.Hide);
		Assert.Equal("1/1", TaskText(4));
	}

	[Fact]
	public void MonsterComesFromSpawnPointZeroWhenItIsTheFarthest()
	{
		PlayLevel();
		PlaceCage();
		Transform first = Spot.transform.GetChild(0);
		first.position = new Vector3(-10f, 0f, -100f);
		Assert.Equal(first.position, ReachTheSigns().transform.position);
	}

	[Fact]
	public void ADeerSkinTakenWithTheCagePlacedDoesNotCountAsTheMonsters()
	{
		PlayLevel();
		PlaceCage();
		Play("shoot");
		TakeSkin();
		Assert.DoesNotContain(Enum.GetNames(typeof(TypeMonster)), t => PlayerPrefs.GetInt(t + "open") == 1);
		Assert.True(Find("LeftDoor").GetComponent<bl_Hud>().HudInfo.Hide);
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
		Useable skin = Object.FindObjectsOfType<Useable>().First(u => u.enabled);
		Camera.main.transform.LookAt(skin.transform.position);
		Vector3 p = Camera.main.WorldToScreenPoint(skin.transform.position);
		Host.ClickGUI(new Vector2(p.x, Screen.height - p.y));
		Host.Run(0.5f);
	}

	// Steps next to a hunter-wait sign; the monster, in the frame it appears.
	static BHMonster ReachTheSigns()
	{
		GunHanddle.instance.transform.position = HideController.instance.masSign[0].transform.position + new Vector3(0f, 0f, 2f);
		RunUntil(() => One<BHMonster>(), 0.5f);
		return One<BHMonster>();
	}

	// Runs frames until done holds; the seconds it took.
	static float RunUntil(Func<bool> done, float seconds)
	{
		float t = 0f;
		for (; !done(); t += Host.FrameTime)
		{
			Assert.True(t < seconds, "not within " + seconds + " s");
			Host.Step();
		}
		return t;
	}

	// ---- the level variation ----

	static void AddDogAndCage()
	{
		Child("DogPoint", One<GunHanddle>().gameObject, new Vector3(1f, 0f, -1f));
		GameObject dogBody = new GameObject("Dog");
		dogBody.transform.position = new Vector3(3f, 0f, -3f);
		BHDogControll dog = dogBody.AddComponent<BHDogControll>();
		dog.agent = dogBody.AddComponent<NavMeshAgent>();
		dog.anim = dogBody.AddComponent<Animator>();
		dogBody.AddComponent<bl_Hud>().Hide();
		dog.offset = new Vector3(0.5f, 0f, 0f);
		dog.normalSpeed = 5f; dog.searchSpeed = 8f;
		dog.waitDistance = 1f; dog.attackDistance = 0.5f;
		dog.carTransform = Named("Car").transform;

		GameObject button = new GameObject("DogButton");
		button.AddComponent<RectTransform>();
		button.transform.SetParent(Named("HUD").transform, false);
		BHDogInterfaceControll dogUI = button.AddComponent<BHDogInterfaceControll>();
		dogUI.dogImage = button.AddComponent<Image>();
		dogUI.button = button.AddComponent<Button>();
		dogUI.ActiveButton = Icon("dog_search");
		dogUI.InactiveButton = Icon("dog_follow");

		// The scene's cage spot, now unused, with its monsters, their spawn points and its button.
		CageCreater spot = One<CageCreater>();
		spot.isCageSet = false;
		spot.GetComponent<bl_Hud>().Hide();
		Set(spot, "prefCage", cagePrefab);
		Type entry = typeof(CageCreater).GetNestedType("StPrefMonsterScaleCage", BindingFlags.NonPublic);
		Array monsters = Array.CreateInstance(entry, 2);
		monsters.SetValue(Set(Set(Set(Activator.CreateInstance(entry), "typeMonster", TypeMonster.Chupacabra), "prefMonser", chupacabra), "scaleCage", 1.5f), 0);
		monsters.SetValue(Set(Set(Set(Activator.CreateInstance(entry), "typeMonster", TypeMonster.Bigfoot), "prefMonser", bigfoot), "scaleCage", 2f), 1);
		Set(spot, "masMonsers", monsters);
		spot.objButton.AddComponent<Button>().onClick.AddListener(spot.CreateCage);
		spot.gameObject.AddComponent<MonsterCreater>();
		foreach (Vector3 p in new[] { new Vector3(0f, 0f, 30f), new Vector3(50f, 0f, 0f), new Vector3(15f, 0f, -30f) })
			Child("MonsterSpawn", spot.gameObject, p);
		HideController wait = new GameObject("HunterSigns").AddComponent<HideController>();
		wait.masSign = new[] { new Vector3(-10f, 0f, -5f), new Vector3(-10f, 0f, 20f) }
			.Select(p => Child("HunterSign", wait.gameObject, p).AddComponent<bl_Hud>()).ToArray();
		Named("LeftDoor").GetComponent<bl_Hud>().Hide();

		// The mission: the deer and their skins, then the cage and the monster; its trophy is extra.
		List<Task> tasks = BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].mission.task;
		if (tasks.Count == 2)
			tasks.AddRange(new[] { new Task { key = "cage", count = 1 }, new Task { key = "monster", count = 1 }, new Task { key = "trophyMonster", count = 1, additionally = true } });
		One<BHGameLogics>().missionSprite = tasks.Select(t => Icon("task_" + t.key)).ToArray();
	}

	static GameObject MakeCage()
	{
		GameObject cage = Host.Prefab("Cage");
		CageBih bih = cage.AddComponent<CageBih>();
		Set(bih, "tOpen", Child("CageOpen", cage, Vector3.zero).transform);
		GameObject closed = Child("CageClosed", cage, Vector3.zero);
		closed.SetActive(false);
		Set(bih, "tClose", closed.transform);
		Set(bih, "tCentr", Child("CageCentre", cage, new Vector3(0f, 0f, 0.5f)).transform);
		return cage;
	}

	// A monster that does not notice the player: it walks to the cage, roams, and is caught.
	static GameObject MakeMonster(string name)
	{
		GameObject root = Host.Prefab(name);
		BHMonster monster = root.AddComponent<BHMonster>();
		monster.agent = root.AddComponent<NavMeshAgent>();
		monster.anim = root.AddComponent<Animator>();
		monster.audio.audio = root.AddComponent<AudioSource>();
		monster.audio.clips = new[] { AudioClip.Create(name + "_roar", 44100, 1, 44100, false) };
		monster.animController = root.AddComponent<BHAnimalsAnimatorController>();
		monster.animController.agent = monster.agent;
		monster.animController.animator = monster.anim;
		Child("Shadow", root, new Vector3(0f, 3f, 0f)).AddComponent<Projector>();
		GameObject skin = Child("Skin", root, new Vector3(0f, 0.5f, 0f));
		BHAnimalTrigger trigger = skin.AddComponent<BHAnimalTrigger>();
		Useable useable = skin.AddComponent<Useable>();
		useable.Radius = 3f;
		useable.HideWhenUsed = true;
		useable.onUse.AddListener(trigger.PickUp);
		useable.enabled = false;
		skin.AddComponent<bl_Hud>();
		monster.key = "monster";
		monster.SpeedRun = 8f;
		monster.seeDistance = 0f;
		return root;
	}

	static GameObject Named(string name) => Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;

	static Sprite Icon(string name) => Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));

	// A serialized field, as the editor sets it (a boxed struct comes back changed).
	static object Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		return target;
	}
}
