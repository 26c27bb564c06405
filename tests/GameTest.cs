using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with its own prefs file, the game's scenes registered, and fails
/// if the game logged an exception.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFile = Path.GetTempFileName();

	protected GameTest()
	{
		Host.Reset();
		Debug.Output = null;
		PlayerPrefs.FilePath = prefsFile;
		Application.isEditor = false;
		Application.platform = RuntimePlatform.Android;
		// A fresh start of the game: its static state as a new process has it.
		BHWeaponEventAggregator.SwichState(BHWeaponEventAggregator.State.normal);
		typeof(Localizator).GetField("inited", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		NMenu.InitComplete = false;
		BraviLinetting.ReadPrefs();
		GameScenes.Register();
	}

	/// <summary>Loads a scene as the player would reach it and lets its first frames run.</summary>
	protected static void Load(string scene, float seconds = 0.5f)
	{
		SceneManager.LoadScene(scene);
		Host.Run(seconds);
	}

	protected static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go, "no active object named " + name);
		return go;
	}

	protected static void Click(string name, float seconds = 0.2f)
	{
		Assert.True(Host.Click(Find(name)), name + " did not take the click");
		Host.Run(seconds);
	}

	/// <summary>Runs frames until done holds; the seconds it took.</summary>
	protected static float RunUntil(Func<bool> done, float seconds)
	{
		float t = 0f;
		for (; !done(); t += Host.FrameTime)
		{
			Assert.True(t < seconds, "not within " + seconds + " s");
			Host.Step();
		}
		return t;
	}

	/// <summary>From the main menu: choose the location and mission, press Play, and wait for the level.</summary>
	protected static void PlayLevel(int location = 0, int mission = 0)
	{
		Load(GameScenes.Menu);
		Click("Location" + location + "Button");
		Click("Location" + location + "Mission" + mission + "Button");
		Click("Location" + location + "PlayButton", 2f);
		Assert.Equal(GameScenes.Level, SceneManager.GetActiveScene().name);
	}

	/// <summary>Drags the mouse sideways across the screen, as the player scrolls a list.</summary>
	protected static void Drag(float dx)
	{
		Program.Play("drag " + dx.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>Reads the prefs back from the file, as after a restart.</summary>
	protected static void Restart()
	{
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		BraviLinetting.ReadPrefs();
	}

	/// <summary>Vectors equal as Unity's == has it (within 1e-5).</summary>
	protected static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True(expected == actual, "expected " + expected + ", got " + actual);
	}

	/// <summary>The living animals of the level.</summary>
	protected static BHAnimalsLogic[] Animals()
	{
		return UnityEngine.Object.FindObjectsOfType<BHAnimalsLogic>().Where(a => a.Health > 0).ToArray();
	}

	public virtual void Dispose()
	{
		string[] failures = Debug.Logged.Where(l => l.StartsWith("Exception") || l.StartsWith("Error")).ToArray();
		File.Delete(prefsFile);
		Assert.True(failures.Length == 0, string.Join("\n", failures));
	}
}
