using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the Unity player's part. It registers the scenes (main menu, forest, zombies,
/// tutorial), loads the menu, and plays the player's input from standard input, one line each:
///   click NAME     click the UI object named NAME (its Button)
///   key KEY        press a key for one frame (a KeyCode name: E, Escape, Space, Mouse0, ...)
///   wait SECONDS   (or just a number) let that much real time pass
///   shoot          aim at the nearest living animal or zombie and fire the weapon in hand
///   drag DX        drag the mouse DX pixels sideways (scrolls the shop lists a page)
///   walk TARGET    walk with the on-screen stick to the nearest animal ("animal") or to the object
///                  named TARGET, until within reach
/// After each line it prints the screen or game state and the coins.
/// Arguments: --new starts from fresh progress; --prefs FILE keeps progress in FILE
/// (default: playerprefs.txt in the working folder); --scene NAME starts in that scene, as the editor
/// plays the scene open in it (the menu's lasting objects, such as the level data, are made first).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = "playerprefs.txt", scene = null;
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
			else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
		if (args.Contains("--new") && File.Exists(prefs)) File.Delete(prefs);
		PlayerPrefs.FilePath = prefs;
		Debug.Output = null;

		GameScenes.Register();
		SceneManager.LoadScene(GameScenes.Menu);
		Host.Run(1f);
		if (scene != null)
		{
			if (!Application.CanStreamedLevelBeLoaded(scene)) { System.Console.WriteLine("no scene " + scene); return 1; }
			SceneManager.LoadScene(scene);
			Host.Run(1f);
		}
		System.Console.WriteLine(Describe());

		string line;
		while ((line = System.Console.In.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			System.Console.WriteLine("> " + line);
			string error = Play(line);
			if (error != null) System.Console.WriteLine("  " + error);
			foreach (string logged in Debug.Logged.Where(l => l.StartsWith("Exception") || l.StartsWith("Error")))
				System.Console.WriteLine("  " + logged.Split('\n')[0]);
			Debug.Logged.Clear();
			System.Console.WriteLine(Describe());
		}
		return 0;
	}

	/// <summary>Carries out one input line; returns why it could not be, or null.</summary>
	public static string Play(string line)
	{
		string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string verb = words[0].ToLowerInvariant(), arg = words.Length > 1 ? words[1].Trim() : "";
		float seconds;
		if (float.TryParse(line, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
			verb = "wait";
		else if (verb == "wait")
			float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds);
		switch (verb)
		{
			case "click":
				GameObject target = GameObject.Find(arg);
				if (!target) return "no active object named " + arg;
				if (!Host.Click(target)) return arg + " did not take the click";
				Host.Run(0.5f);
				return null;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, true, out key)) return "no key " + arg;
				Host.Press(key);
				Host.Run(0.5f);
				return null;
			case "wait":
				Host.Run(seconds);
				return null;
			case "drag":
				float dx;
				if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dx)) return "no distance " + arg;
				Host.MoveMouse(new Vector3(Screen.width / 2f, Screen.height / 2f));
				Host.Hold(KeyCode.Mouse0);
				Host.Step();
				Host.MoveMouse(new Vector3(Screen.width / 2f + dx, Screen.height / 2f));
				Host.Step();
				Host.Release(KeyCode.Mouse0);
				Host.Run(1f);
				return null;
			case "shoot":
				return Shoot();
			case "walk":
				return Walk(arg);
		}
		return "unknown input: " + line;
	}

	static BHAnimalsLogic NearestAnimal(bool alive)
	{
		return Nearest(UnityEngine.Object.FindObjectsOfType<BHAnimalsLogic>().Where(a => a.Health > 0 == alive));
	}

	static T Nearest<T>(System.Collections.Generic.IEnumerable<T> targets) where T : Component
	{
		Vector3 from = GunHanddle.instance ? GunHanddle.instance.transform.position : Vector3.zero;
		return targets.OrderBy(a => Vector3.Distance(a.transform.position, from)).FirstOrDefault();
	}

	static string Shoot()
	{
		Component target = Nearest(UnityEngine.Object.FindObjectsOfType<BHAnimalsLogic>().Where(a => a.Health > 0).Cast<Component>()
			.Concat(UnityEngine.Object.FindObjectsOfType<ZombieControl>().Where(z => z.Health > 0)));
		if (!target) return "no living animal or zombie";
		Hit_Normal part = target.GetComponentInChildren<Hit_Normal>();
		GameObject camera = GameObject.Find("FPSCamera");
		if (!part || !camera) return "nothing to aim with";
		camera.transform.LookAt(part.transform.position);
		Host.Step();
		GunHanddle.instance.Shoot();
		Host.Run(2f);
		return null;
	}

	/// <summary>Turns the player toward the target and holds the stick forward until within reach.</summary>
	static string Walk(string name)
	{
		Transform target = name == "animal" ? NearestAnimal(false)?.transform : GameObject.Find(name)?.transform;
		if (!target) target = name == "animal" ? NearestAnimal(true)?.transform : null;
		if (!target || !GunHanddle.instance) return "nothing to walk to";
		Transform player = GunHanddle.instance.transform.root;
		var stick = new CnControls.VirtualAxis("Vertical") { Value = 1f };
		CnControls.CnInputManager.RegisterVirtualAxis(stick);
		for (float t = 0; t < 30f && Flat(target.position - player.position).magnitude > 2f; t += Host.FrameTime)
		{
			player.rotation = Quaternion.LookRotation(Flat(target.position - player.position));
			Host.Step();
		}
		CnControls.CnInputManager.UnregisterVirtualAxis(stick);
		Host.Run(0.5f);
		return null;
	}

	static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

	/// <summary>One line of what the player sees: the scene, its screen or game state, and the coins.</summary>
	public static string Describe()
	{
		string scene = SceneManager.GetActiveScene().name;
		string coins = " | coins " + BraviLinetting.Money;
		if (NGameMenu.Instance && scene != GameScenes.Menu)
		{
			if (BHGameLogic.instance)
				return "[" + scene + "] " + NGameMenu.Instance.State + " | " + BHGameLogic.instance.timerWork.Label.text + " | health " + BHDamageControll.instance.health + coins;
			string tasks = "";
			if (BHGameLogics.instance)
				tasks = string.Join(", ", BHGameLogics.instance.missionSlot.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text));
			int animals = UnityEngine.Object.FindObjectsOfType<BHAnimalsLogic>().Count(a => a.Health > 0);
			string bag = BHBagControll.instance ? " | backpack " + BHBagControll.instance.items + "/" + BHBagControll.instance.slots : "";
			if (BHDogControll.instance) bag += " | dog " + BHDogControll.instance.state;
			if (UnityEngine.Object.FindObjectOfType<CageBih>()) bag += " | cage placed";
			return "[" + scene + "] " + NGameMenu.Instance.State + " | tasks: " + tasks + " | animals alive " + animals + bag + coins;
		}
		if (TemplateMenuUI.Instance)
		{
			string weapon = "";
			WeaponSelectionController shop = WeaponSelectionController.Instance;
			if (TemplateMenuUI.Instance.State == TemplateMenuUI.NMenuState.Weapon && shop)
				weapon = " | weapon " + shop.name.text + (shop.selectWeapon.activeSelf ? " (equipped)" : shop.buyButton.gameObject.activeSelf ? " " + shop.priceLabel.text : " (owned)");
			return "[" + scene + "] " + TemplateMenuUI.Instance.State + weapon + coins + " | energy " + PlayerPrefsHelper.GetInt("energy", 5);
		}
		return "[" + scene + "]" + coins;
	}
}
