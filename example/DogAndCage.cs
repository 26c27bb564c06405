using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static SceneParts;

/// <summary>
/// The forest's hunting dog (with its DogPoint beside the player and its DogButton) and the monster
/// cage spot (the cage, the monsters with their types and cage scales, their spawn points, the
/// hunter-wait signs and the CageButton).
/// </summary>
public static class DogAndCage
{
	static GameObject cage, chupacabra, bigfoot;

	public static void MakePrefabs()
	{
		cage = MakeCage();
		chupacabra = MakeMonster("Chupacabra");
		bigfoot = MakeMonster("Bigfoot");
	}

	/// <summary>Adds the dog and the cage spot to the level; cageButton is the HUD's place-cage image.</summary>
	public static void Build(GameObject player, GameObject car, GameObject hud, GameObject cageButton)
	{
		Child("DogPoint", player, new Vector3(1f, 0f, -1f));
		GameObject dogBody = new GameObject("Dog");
		dogBody.transform.position = new Vector3(3f, 0f, -3f);
		BHDogControll dog = dogBody.AddComponent<BHDogControll>();
		dog.agent = dogBody.AddComponent<NavMeshAgent>();
		dog.anim = dogBody.AddComponent<Animator>();
		dogBody.AddComponent<bl_Hud>().Hide();
		dog.offset = new Vector3(0.5f, 0f, 0f);
		dog.normalSpeed = 5f; dog.searchSpeed = 8f;
		dog.waitDistance = 1f; dog.attackDistance = 0.5f;
		dog.carTransform = car.transform;

		GameObject button = UI("DogButton", hud.transform);
		BHDogInterfaceControll dogUI = button.AddComponent<BHDogInterfaceControll>();
		dogUI.dogImage = button.AddComponent<Image>();
		dogUI.button = button.AddComponent<Button>();
		dogUI.ActiveButton = Icon("dog_search");
		dogUI.InactiveButton = Icon("dog_follow");

		// The cage spot with its monsters, their spawn points and its button.
		GameObject spot = new GameObject("CageSpot");
		spot.transform.position = new Vector3(25f, 0f, 10f);
		spot.AddComponent<bl_Hud>().Hide();
		CageCreater creater = spot.AddComponent<CageCreater>();
		creater.objButton = cageButton;
		Set(creater, "prefCage", cage);
		Type entry = typeof(CageCreater).GetNestedType("StPrefMonsterScaleCage", BindingFlags.NonPublic);
		Array monsters = Array.CreateInstance(entry, 2);
		monsters.SetValue(Set(Set(Set(Activator.CreateInstance(entry), "typeMonster", TypeMonster.Chupacabra), "prefMonser", chupacabra), "scaleCage", 1.5f), 0);
		monsters.SetValue(Set(Set(Set(Activator.CreateInstance(entry), "typeMonster", TypeMonster.Bigfoot), "prefMonser", bigfoot), "scaleCage", 2f), 1);
		Set(creater, "masMonsers", monsters);
		cageButton.AddComponent<Button>().onClick.AddListener(creater.CreateCage);
		spot.AddComponent<MonsterCreater>();
		foreach (Vector3 p in new[] { new Vector3(0f, 0f, 30f), new Vector3(50f, 0f, 0f), new Vector3(15f, 0f, -30f) })
			Child("MonsterSpawn", spot, p);
		HideController wait = new GameObject("HunterSigns").AddComponent<HideController>();
		wait.masSign = new[] { new Vector3(-10f, 0f, -5f), new Vector3(-10f, 0f, 20f) }
			.Select(p => Child("HunterSign", wait.gameObject, p).AddComponent<bl_Hud>()).ToArray();
	}

	static GameObject MakeCage()
	{
		GameObject root = Host.Prefab("Cage");
		CageBih bih = root.AddComponent<CageBih>();
		Set(bih, "tOpen", Child("CageOpen", root, Vector3.zero).transform);
		GameObject closed = Child("CageClosed", root, Vector3.zero);
		closed.SetActive(false);
		Set(bih, "tClose", closed.transform);
		Set(bih, "tCentr", Child("CageCentre", root, new Vector3(0f, 0f, 0.5f)).transform);
		return root;
	}

	// A monster that does not notice the player: it walks to the cage, roams, and is caught.
	static GameObject MakeMonster(string name)
	{
		GameObject root = Host.Prefab(name);
		BHMonster monster = root.AddComponent<BHMonster>();
		monster.agent = root.AddComponent<NavMeshAgent>();
		monster.anim = root.AddComponent<Animator>();
		monster.audio.audio = root.AddComponent<AudioSource>();
		monster.audio.clips = new[] { Clip(name + "_roar", 1f) };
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
}
