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
		Assert.Equal(2, before.Length);
		Assert.Null(Program.Play("shoot"));
		BHAnimalsLogic dead = before.Single(a => a.Health <= 0);
		Assert.Equal(0f, dead.Health);
		Assert.Single(Animals());
		Assert.Equal("1/1", BHGameLogics.instance.missionSlot.GetComponentsInChildren<UnityEngine.UI.Text>()[0].text);
	}

	[Fact]
	public void WeaponBoughtInTheMenuIsKeptAfterAReadBackFromTheFile()
	{
		Load(GameScenes.Menu);
		BraviLinetting.SetMoney(600);
		Click("WeaponButton");
		Drag(-400);
		Click("WeaponBuyButton");
		Assert.Equal(100, BraviLinetting.Money);
		Assert.Equal((int)WeaponName.Glock, BraviLinetting.Gun);

		PlayerPrefs.FilePath = prefsFile;
		Restart();
		Assert.Equal("bought", PlayerPrefs.GetString("weapon_Glock"));
		Assert.Equal((int)WeaponName.Glock, BraviLinetting.Gun);
		Assert.Equal(100, BraviLinetting.Money);
	}

	static string SessionFile([System.Runtime.CompilerServices.CallerFilePath] string here = "")
	{
		return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(here), "..", "example", "session.txt");
	}

	[Fact]
	public void SessionPlaysFromTheMenuToAWonHunt()
	{
		Load(GameScenes.Menu);
		foreach (string line in System.IO.File.ReadAllLines(SessionFile()).Where(l => l.Length > 0 && !l.StartsWith("#")))
			Assert.Null(Program.Play(line));
		Assert.Equal(NGameMenu.NGameMenuState.Win, NGameMenu.Instance.State);
		Assert.Equal(100, BraviLinetting.Money);
		Assert.Equal(1f, BHBagControll.instance.items);
		Assert.Equal(4, PlayerPrefs.GetInt("energy"));
	}
}
