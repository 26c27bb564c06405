/*
 * Drives the menu and hunting scenes through the GameTest helpers and checks achievement counters,
 * their pop-up and prize cards, the shot, hit and skin totals saved in PlayerPrefs, the statistics
 * screen and the bestiary pager. Tests first add any UI a component needs inside Host.Build. They
 * then act through Click and Program.Play scripts. Finally they read results back from PlayerPrefs
 * and from the components' texts, colours and active states. ShootAWall, Unlock and OpenStatistics
 * are such builders shared by the tests below.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;
using Xunit;

/// <summary>Achievements, the statistics screen and the monster bestiary.</summary>
public class AchievementTests : GameTest
{
	/// <summary>
	/// Single throws when the key is absent or repeated, so a mistyped key fails the test at once.
	/// </summary>
	static AchivementsControll.Achivements Achivement(string key)
	{
		return AchivementsControll.instance.achivements.Single(a => a.key == key);
	}

	/// <summary>The level's weapon fires at a wall away from the animals.</summary>
	static void ShootAWall()
	{
		Transform camera = Find("FPSCamera").transform;
		// The wall is placed 5 units behind the camera's current view, and the camera then turns
		// to face it.
		Vector3 at = camera.position - camera.forward * 5f;
		Host.Build(() =>
		{
			var wall = new GameObject("Wall");
			wall.transform.position = at;
			wall.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.5f);
		});
		camera.LookAt(at);
		// One step runs between aiming and firing; the 2 seconds after give the shot time to land
		// on the wall.
		Host.Step();
		GunHanddle.instance.Shoot();
		Host.Run(2f);
	}

	[Fact]
	public void KilledAnimalReachesItsAchievementWhichSavesShowsItsPopUpForThreeSecondsAndPlaysWin()
	{
		// Deer starts at 9, so the one kill below brings it to 10, the count the Deer10 flag
		// records.
		PlayerPrefs.SetFloat("Deer", 9);
		Load(GameScenes.Menu);
		AchivementsControll.Achivements deer = Achivement("Deer");
		// Lower-case title and description let the asserts below show the pop-up capitalising them
		// as Done and Buy.
		deer.title = "done";
		deer.description = "buy";
		Transform popUp = AchivementsControll.instance.massageObject.transform;
		Click("Location0Button");
		Click("Location0Mission0Button");
		Click("Location0PlayButton", 2f);
		// 100 is the pop-up's hidden height and 0 its shown one.
		Assert.Equal(100f, popUp.localPosition.y);

		Assert.Null(Program.Play("shoot"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("shotall"));
		// One shot does not finish shotall, so the pop-up shown is the Deer one.
		Assert.False(Achivement("shotall").Done);
		Assert.Equal(10f, PlayerPrefs.GetFloat("Deer"));
		Assert.True(deer.Done);
		Assert.Equal(1, PlayerPrefs.GetInt("Deer10"));
		Assert.Equal("Done", AchivementsControll.instance.title.text);
		Assert.Equal("Buy", AchivementsControll.instance.disctiption.text);
		Assert.Equal(0f, popUp.localPosition.y);
		Assert.Contains("win", SoundPlayer.Instance.GetComponent<AudioSource>().Played.Select(c => c.name));

		// The two runs bracket the end of the pop-up's stay: after 1.5 s the massage flag is off,
		// and 1 s later the pop-up is back at 100.
		Host.Run(1.5f);
		Assert.False(AchivementsControll.instance.massage);
		Host.Run(1f);
		Assert.Equal(100f, popUp.localPosition.y);
	}

	[Fact]
	public void ClearingAnAchievementResetsOnlyAnUnfinishedOne()
	{
		Load(GameScenes.Menu);
		AchivementsControll achivements = AchivementsControll.instance;
		// accuracy at 2 counts as unfinished, so clearing zeroes both the entry and its saved
		// value; danger at 5 counts as finished, so clearing leaves 5.
		achivements.Event("accuracy", 2);
		achivements.CleraAchivement("accuracy");
		Assert.Equal(0f, Achivement("accuracy").value);
		Assert.Equal(0f, PlayerPrefs.GetFloat("accuracy"));

		achivements.Event("danger", 5);
		achivements.CleraAchivement("danger");
		Assert.Equal(5f, Achivement("danger").value);
		Assert.Equal(5f, PlayerPrefs.GetFloat("danger"));
	}

	[Fact]
	public void OnlyTheFirstAchievementsKeeperLivesOnAcrossSceneLoads()
	{
		Load(GameScenes.Menu);
		// The first menu's keeper records a shot; after a level and a second menu load only that
		// keeper exists, and its count keeps adding, 1 + 1 = 2.
		AchivementsControll first = AchivementsControll.instance;
		first.Event("shotall", 1);
		PlayLevel();
		Load(GameScenes.Menu);
		Assert.Same(first, Object.FindObjectsOfType<AchivementsControll>().Single());
		Assert.Same(first, AchivementsControll.instance);
		first.Event("shotall", 1);
		Assert.Equal(2f, PlayerPrefs.GetFloat("shotall"));
	}

	static AchivementsUnlock Unlock(string key, float count, int prize)
	{
		// The card gets every reference it reads; PrizePrice is the only Text under the button,
		// which is how the test finds the price label.
		AchivementsUnlock unlock = null;
		Host.Build(() =>
		{
			GameObject go = UI("Achivement", TemplateMenuUI.Instance.statisticPanel.transform);
			unlock = go.AddComponent<AchivementsUnlock>();
			unlock.key = key;
			unlock.count = count;
			unlock.value = prize;
			unlock.DoneColor = Color.green;
			unlock.DesableObject = UI("Lock", go.transform);
			unlock.Progress = UI("Progress", go.transform).AddComponent<Text>();
			unlock.ProgressBar = UI("Bar", go.transform).AddComponent<Image>();
			unlock.getPrize = UI("PrizeButton", go.transform).AddComponent<Button>();
			unlock.getPrize.onClick.AddListener(unlock.GetPrize);
			UI("PrizeIcon", unlock.getPrize.transform);
			UI("PrizePrice", unlock.getPrize.transform).AddComponent<Text>();
		});
		return unlock;
	}

	static void ReopenStatistics()
	{
		Click("StatisticBackButton");
		Click("StatisticButton");
	}

	[Fact]
	public void AchievementCardShowsProgressThenDoneAndItsPrizePaysOnce()
	{
		Load(GameScenes.Menu);
		AchivementsControll.instance.Event("shotall", 1);
		// The card wants 3 shots and pays 100; with 1 counted, progress is 1/3, shown as 33.3% and
		// as a fill of about 0.333.
		AchivementsUnlock card = Unlock("shotall", 3, 100);
		Click("StatisticButton");
		Assert.Equal("33.3%", card.Progress.text);
		Assert.Equal(1f / 3f, card.ProgressBar.fillAmount, 3);
		Assert.True(card.DesableObject.activeSelf);
		Assert.Equal("100G", card.getPrize.GetComponentsInChildren<Text>().Single().text);
		Assert.False(card.getPrize.interactable);

		// Two more shots reach 3, and the screen is reopened so the card shows the new value.
		AchivementsControll.instance.Event("shotall", 2);
		ReopenStatistics();
		Assert.Equal("Done", card.Progress.text);
		Assert.Equal(Color.green, card.Progress.color);
		Assert.Equal(1f, card.ProgressBar.fillAmount);
		Assert.False(card.DesableObject.activeSelf);
		Assert.True(card.getPrize.interactable);

		int money = BraviLinetting.Money;
		Click("PrizeButton");
		Assert.Equal(money + 100, BraviLinetting.Money);
		// After the paid prize the button is hidden and the money stays at +100, so the prize pays
		// only once.
		ReopenStatistics();
		Assert.False(card.getPrize.gameObject.activeSelf);
		Assert.Equal(money + 100, BraviLinetting.Money);
	}

	[Fact]
	public void HuntCountsShotsHitsAndSkinsIntoTheTotalsAndAMissIntoTheMission()
	{
		Load(GameScenes.Menu);
		// The mission's second task becomes a miss count of 1, and the slot's second Text shows
		// that task.
		BHLevelInfo.instance.location[0].mission[0].mission.task[1] = new Task { key = "miss", count = 1 };
		Click("Location0Button");
		Click("Location0Mission0Button");
		Click("Location0PlayButton", 2f);
		Text missTask = BHGameLogics.instance.missionSlot.GetComponentsInChildren<Text>()[1];
		Assert.Equal("1/1", missTask.text);

		Assert.Null(Program.Play("shoot"));
		Assert.Equal(1, PlayerPrefs.GetInt("shot"));
		Assert.Equal(1, PlayerPrefs.GetInt("onhit"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("accuracy"));
		// Walking to the animal and pressing E skins it, adding to the overall and the per-animal
		// skin totals.
		Assert.Null(Program.Play("walk animal"));
		Assert.Null(Program.Play("key E"));
		Assert.Equal(1, PlayerPrefs.GetInt("AllSkin"));
		Assert.Equal(1, PlayerPrefs.GetInt("SkinDeer"));

		// The wall shot adds a shot but no hit.
		ShootAWall();
		Assert.Equal(2, PlayerPrefs.GetInt("shot"));
		Assert.Equal(1, PlayerPrefs.GetInt("onhit"));
		Assert.Equal("-9/1", missTask.text);
		Assert.Equal(0f, PlayerPrefs.GetFloat("accuracy"));
	}

	/// <summary>The statistics screen's accuracy label and a label of the saved skin total, opened.</summary>
	static (accuracy, Text) OpenStatistics()
	{
		// The accuracy display and an AllSkin label are added to the statistics panel before the
		// screen is opened.
		accuracy shown = null;
		ReadPlayerPrefs skins = null;
		Host.Build(() =>
		{
			Transform panel = TemplateMenuUI.Instance.statisticPanel.transform;
			shown = UI("Accuracy", panel).AddComponent<accuracy>();
			shown.text = UI("AccuracyText", shown.transform).AddComponent<Text>();
			shown.fill = UI("AccuracyFill", shown.transform).AddComponent<Image>();
			skins = UI("Skins", panel).AddComponent<ReadPlayerPrefs>();
			skins.uiText = skins.gameObject.AddComponent<Text>();
			skins.playerPrefs = "AllSkin";
		});
		Click("StatisticButton");
		return (shown, skins.uiText);
	}

	[Fact]
	public void StatisticsScreenShowsAccuracyAsAWholePercentAndTheSavedTotal()
	{
		Load(GameScenes.Menu);
		var (shown, skins) = OpenStatistics();
		Assert.Equal("0%", shown.text.text);
		Assert.Equal(0f, shown.fill.fillAmount);
		Assert.Equal("0", skins.text);

		// 3 shots and 2 hits give 2/3 = 0.666…, shown as 66%, cut to a whole percent and not
		// rounded to 67, with a fill of 0.66.
		PlayerPrefs.SetInt("shot", 3);
		PlayerPrefs.SetInt("onhit", 2);
		PlayerPrefs.SetInt("AllSkin", 4);
		// The menu is loaded again so the freshly built display reads the values just set.
		Load(GameScenes.Menu);
		(shown, skins) = OpenStatistics();
		Assert.Equal("66%", shown.text.text);
		Assert.Equal(0.66f, shown.fill.fillAmount, 3);
		Assert.Equal("4", skins.text);
	}

	static Bestiariy.StrMonster Monster(TypeMonster type)
	{
		// The info text is the name plus _info, so the asserts can tell whether a page showed it.
		return new Bestiariy.StrMonster { typeMonster = type, strHead = type.ToString(), strInfo = type + "_info" };
	}

	[Fact]
	public void BestiaryPagesThroughTheMonstersAndShowsOnlyCaughtOnes()
	{
		// Only Bigfoot is marked caught, so only its page shows info and a white picture, while
		// the others show empty info and black.
		PlayerPrefs.SetInt("Bigfootopen", 1);
		Load(GameScenes.Menu);
		Image picture = null;
		Text head = null, info = null;
		Host.Build(() =>
		{
			Transform canvas = UI("BestiaryCanvas", null).AddComponent<Canvas>().transform;
			Bestiariy book = canvas.gameObject.AddComponent<Bestiariy>();
			Button next = UI("NextButton", canvas).AddComponent<Button>(), back = UI("BackButton", canvas).AddComponent<Button>();
			// NextButton calls PressLeft and is stored as btnR, and BackButton the reverse; the
			// test pins this wiring by button name.
			next.onClick.AddListener(book.PressLeft);
			back.onClick.AddListener(book.PressRight);
			Set(book, "btnR", next);
			Set(book, "btnL", back);
			Set(book, "imMonster", picture = UI("Picture", canvas).AddComponent<Image>());
			Set(book, "textHead", head = UI("Head", canvas).AddComponent<Text>());
			Set(book, "textInfo", info = UI("Info", canvas).AddComponent<Text>());
			book.masMonsters = new[] { Monster(TypeMonster.Yeti), Monster(TypeMonster.Bigfoot), Monster(TypeMonster.Chupacabra) };
		});
		// One step lets the book draw its first page.
		Host.Step();
		Assert.Equal(("Yeti", "", Color.black), (head.text, info.text, picture.color));
		// GameObject.Find sees only active objects, so a false result means the back button is
		// hidden on the first page.
		Assert.False(GameObject.Find("BackButton"));

		Click("NextButton", 1f);
		Assert.Equal(("Bigfoot", "Bigfoot_info", Color.white), (head.text, info.text, picture.color));
		Find("BackButton");
		Click("NextButton", 1f);
		Assert.Equal(("Chupacabra", "", Color.black), (head.text, info.text, picture.color));
		Assert.False(GameObject.Find("NextButton"));

		// Two steps back from Chupacabra return to Yeti, where Back hides again and Next shows.
		Click("BackButton", 1f);
		Click("BackButton", 1f);
		Assert.Equal("Yeti", head.text);
		Assert.False(GameObject.Find("BackButton"));
		Find("NextButton");
	}
}
