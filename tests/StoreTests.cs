/*
 * These tests run against a store that fails every purchase unless FakeStore.MarkPaid or
 * FakeAmazonStore.MarkPaid was called for that id first. The constructor resets the static
 * network, video and banner flags and subscribes CountAd to interstitial impressions, so ads
 * counts the interstitials shown during one test. Dispose unsubscribes and resets the same flags
 * so the next test starts alike. The helpers build extra objects through Host.Build: OwnStore
 * places a store manager before the menu loads, Banner and RestartButtons assemble the components
 * the tests drive, Rewards opens the store screen, and Shown reports which child buttons stay
 * active after a re-enable.
 */
using System.Linq;
using AMEvents;
using com.amazon.device.iap.cpt;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneParts;
using Xunit;

/// <summary>The in-app store (unpaid unless the test pays), the remove-ads banner, the no-connection
/// notes, rewarded videos and the energy that gates play.</summary>
public class StoreTests : GameTest
{
	/// <summary>
	/// Counts interstitial impressions in this test; flows are checked by how many ads they showed.
	/// </summary>
	int ads;
	void CountAd() { ads++; }

	public StoreTests()
	{
		NewRunStatics();
		Ad.Interstitial.Impression += CountAd;
	}

	public override void Dispose()
	{
		// Impression is static, so a handler left attached would keep counting the ads of later
		// tests into this disposed instance.
		Ad.Interstitial.Impression -= CountAd;
		NewRunStatics();
		base.Dispose();
	}

	/// <summary>As a fresh process starts: online, a video loaded, the banner not yet shown.</summary>
	static void NewRunStatics()
	{
		// These values are static and outlive a test; without this reset, a test that went offline
		// or unloaded the video would leak that state into the next test.
		AMUtils.AMNetwork.Connected = Ad.RewardedVideo.Loaded = true;
		BannerController.Show = false;
	}

	[Fact]
	public void StoreInitialisesWithStorePricesAndEveryUnpaidPurchaseFails()
	{
		Load(GameScenes.Menu);
		Assert.True(DDDStoreManager.Instance.inited);
		Click("InAppButton");
		// The label is filled from the store's product data, so it must equal FakeStore.Price
		// rather than a price set in the scene.
		Assert.Equal(FakeStore.Price, Find("Coins0Price").GetComponent<Text>().text);
		// All four buttons are clicked unpaid. The expected result is three logged failures, three
		// interstitials, no coins added and no non-consumable marked bought.
		foreach (string button in new[] { "Coins0BuyButton", "UnlimitedEnergyBuyButton", "NoAdsButton", "RestoreButton" })
			Click(button);
		foreach (string id in new[] { "coins_small", "unlimited_energy", "full" })
			Assert.Contains("Voronki: InnapWasFailed " + id, Debug.Logged);
		Assert.Equal(3, ads);
		Assert.Equal(0, BraviLinetting.Money);
		Assert.DoesNotContain(DDDStoreManager.Instance.nonconsumables, i => i.bought);
	}

	[Fact]
	public void WithoutAReadyStoreTheStoreScreenAndNoAdsShowTheNoConnectionNote()
	{
		// This store uses Unity IAP with no Google Play ids, so its initialisation fails and
		// inited stays false.
		OwnStore(amazon: false);
		Load(GameScenes.Menu);
		Assert.False(DDDStoreManager.Instance.inited);
		// The screen state is recorded first to prove the store button leaves the menu where it
		// was, with the no-connection window shown instead.
		TemplateMenuUI.NMenuState screen = TemplateMenuUI.Instance.State;
		Click("InAppButton");
		Assert.Equal(screen, TemplateMenuUI.Instance.State);
		Click("NoConnectCloseButton");
		Assert.Null(GameObject.Find("NoConnectWindow"));
		Assert.Equal(1, ads);

		Click("SpecialOfferButton");
		Click("SpecialOfferBuyButton");
		// Without a ready store, the special offer's buy button brings the no-connection window
		// back as well.
		Find("NoConnectWindow");
	}

	[Fact]
	public void PaidFullOfferRemovesAdsGivesInfiniteEnergyAndMarksBothBought()
	{
		Load(GameScenes.Menu);
		Click("InAppButton");
		// Marking the id paid before the click is what lets this one purchase succeed; every other
		// id still fails.
		FakeStore.MarkPaid("full");
		Click("FullBuyButton");
		Assert.All(DDDStoreManager.Instance.nonconsumables, i => Assert.True(i.bought));
		Assert.True(Ad.Banner.IsAdDisabled());
		Assert.True(BraviLinetting.InfinityEnergy);
		// Location0EnergyCost vanishing shows that the infinite energy also reached the menu's
		// energy cost labels.
		foreach (string hidden in new[] { "NoAdsButton", "FullBuyButton", "SpecialOfferButton", "Location0EnergyCost" })
			Assert.Null(GameObject.Find(hidden));
	}

	[Fact]
	public void PaidEnergyItemGivesInfiniteEnergyAndHidesTheEnergyCosts()
	{
		Load(GameScenes.Menu);
		Click("InAppButton");
		FakeStore.MarkPaid("unlimited_energy");
		Click("UnlimitedEnergyBuyButton");
		Assert.True(BraviLinetting.InfinityEnergy);
		BHInAppStoreManager store = BHInAppStoreManager.instance;
		Assert.All(store.energyCost.Concat(store.needActivateAfterBuyInapp), go => Assert.False(go.activeSelf));
		Assert.Null(GameObject.Find("UnlimitedEnergyBuyButton"));
		// NoAdsButton is still present because only the energy item was bought.
		Find("NoAdsButton");
	}

	[Fact]
	public void PaidCoinPackAddsItsCoinsAndAnnouncesThePurchaseAQuarterSecondLater()
	{
		Load(GameScenes.Menu);
		Click("InAppButton");
		int events = 0;
		BHInAppStoreManager.purchaseCompletedEvent.AddListener(() => events++);
		FakeStore.MarkPaid("coins_medium");
		Click("Coins1BuyButton");
		// Money goes from 0 to 1500, so coins_medium grants 1500. The coins arrive at once, but
		// purchaseCompletedEvent has not fired yet and is raised only after more run time.
		Assert.Equal(1500, BraviLinetting.Money);
		Assert.Equal(0, events);
		Host.Run(0.1f);
		Assert.Equal(1, events);
	}

	[Fact]
	public void PaidRemoveAdsOnTheBannerDisablesAdsAndStaysOwnedAfterARestart()
	{
		Load(GameScenes.Menu);
		FakeStore.MarkPaid("noads");
		BannerController banner = Banner();
		Click("RemoveAdsBannerButton");
		// A destroyed Unity object compares as false, so this shows the purchase closed the
		// banner, with no interstitial shown for it.
		Assert.False(banner);
		Assert.Equal(0, ads);
		Assert.True(Ad.Banner.IsAdDisabled());
		Assert.False(BHInAppStoreManager.instance.removeADSButton.activeSelf);

		// Resetting the host and statics, re-pointing PlayerPrefs at the saved file and
		// registering the scenes again mimics a new process. The bought flag checked next must
		// therefore come from storage.
		Host.Reset();
		NewRunStatics();
		PlayerPrefs.FilePath = prefsFile;
		GameScenes.Register();
		Load(GameScenes.Menu);
		Assert.True(DDDStoreManager.Instance.nonconsumables[0].bought);
		Assert.False(BHInAppStoreManager.instance.removeADSButton.activeSelf);
		banner = Banner();
		// Because noads is owned, the fresh banner is gone after a single step.
		Host.Step();
		Assert.False(banner);
	}

	[Fact]
	public void AmazonBackendSellsOnlyWhatIsPaid()
	{
		OwnStore(amazon: true);
		Load(GameScenes.Menu);
		Click("InAppButton");
		// The Amazon backend fills the price label from FakeAmazonStore.Price.
		Assert.Equal(FakeAmazonStore.Price, Find("Coins2Price").GetComponent<Text>().text);
		Click("Coins2BuyButton");
		Assert.Contains("Voronki: InnapWasFailed coins_large", Debug.Logged);
		FakeAmazonStore.MarkPaid("coins_large");
		FakeAmazonStore.MarkPaid("unlimited_energy");
		Click("Coins2BuyButton");
		Click("UnlimitedEnergyBuyButton");
		// coins_large is worth 3000 in OwnStore's table; nonconsumables[1] is unlimited_energy in
		// its order.
		Assert.Equal(3000, BraviLinetting.Money);
		Assert.True(DDDStoreManager.Instance.nonconsumables[1].bought);
		Assert.True(BraviLinetting.InfinityEnergy);
	}

	[Fact]
	public void BannerCountsDownThenShowsAnInterstitialAndClosesOncePerRun()
	{
		Load(GameScenes.Menu);
		BannerController banner = Banner();
		Host.Step();
		Text text = banner.text1;
		string video = Localizator.GetString("watchvideo");
		// The watchvideo text is a format with one placeholder, which the countdown fills with the
		// seconds left, starting at 10.
		Assert.Equal(string.Format(video, 10), text.text);
		Host.Run(1f);
		Assert.True(banner);
		Assert.Equal(0, ads);
		Host.Run(1.5f);
		Assert.Equal(string.Format(video, 0), text.text);
		// By 2.5 s the countdown reads 0, the banner has destroyed itself and exactly one
		// interstitial was shown.
		Assert.False(banner);
		Assert.Equal(1, ads);

		// A second banner in the same run closes without another interstitial; this once-per-run
		// state is why NewRunStatics clears BannerController.Show.
		banner = Banner();
		Host.Run(3f);
		Assert.False(banner);
		Assert.Equal(1, ads);
	}

	[Fact]
	public void BannerRemoveAdsTriesThePurchaseAndUnpaidShowsAnInterstitialAndCloses()
	{
		Load(GameScenes.Menu);
		BannerController banner = Banner();
		Host.Step();
		Click("RemoveAdsBannerButton");
		// An unpaid remove-ads tap logs the failure and closes the banner at once; the
		// interstitial follows within the next three seconds.
		Assert.Contains("Voronki: InnapWasFailed noads", Debug.Logged);
		Assert.False(banner);
		Host.Run(3f);
		Assert.Equal(1, ads);
		Assert.False(DDDStoreManager.Instance.nonconsumables[0].bought);
	}

	[Fact]
	public void NoConnectButtonShowsTheBuyButtonAfterAGoodCheckAndTheNoteAfterAFailedOne()
	{
		Load(GameScenes.Menu);
		noConnectButton check = null;
		Host.Build(() =>
		{
			check = UI("EnergyOffer", null).AddComponent<noConnectButton>();
			// The buy button starts inactive (third argument false), so finding it active shows
			// the online check switched it on.
			check.DisableObjects = new[] { UI("OfferBuyButton", check.transform, false) };
			check.noConnect = UI("OfferNoConnect", check.transform);
			check.numberOfInapp = 1;
			check.isNonConsumable = true;
		});
		Host.Step();
		Assert.True(check.DisableObjects[0].activeSelf);
		Assert.False(check.noConnect.activeSelf);

		AMUtils.AMNetwork.Connected = false;
		// Toggling the object off and on re-runs its check, now offline, which hides the buy
		// button and shows the note.
		check.gameObject.SetActive(false);
		check.gameObject.SetActive(true);
		Host.Step();
		Assert.False(check.DisableObjects[0].activeSelf);
		Assert.True(check.noConnect.activeSelf);
	}

	[Fact]
	public void RewardedVideoPaysTheGoldOrTheTwoEnergyOfTheFlowStarted()
	{
		NotificationReward reward = Rewards();
		Click("GoldVideoButton");
		Click("RewardTakeButton");
		Assert.Equal(reward.RewatdGoldCount, BraviLinetting.Money);
		// The gold reward leaves energy at 5; the later energy reward brings it to 7, while gold
		// stays unchanged.
		Assert.Equal("5", Find("EnergyText").GetComponent<Text>().text);

		Click("InAppBackButton");
		Click("EnergyButton");
		Host.Press(KeyCode.Space);
		Host.Run(0.2f);
		Click("RewardTakeButton");
		Assert.Equal("7", Find("EnergyText").GetComponent<Text>().text);
		Assert.Equal(reward.RewatdGoldCount, BraviLinetting.Money);
	}

	[Fact]
	public void AQuickSecondTapTakesNoSecondRewardAndTheEnergyVideoPaysAfterItsControllerWasDisabled()
	{
		NotificationReward reward = Rewards();
		Click("GoldVideoButton");
		// The second tap follows with no time between; only one gold reward may be paid.
		Click("RewardTakeButton", 0f);
		Click("RewardTakeButton");
		Assert.Equal(reward.RewatdGoldCount, BraviLinetting.Money);

		// Disabling and re-enabling the controller must not cost the energy video its payout,
		// checked by the 5 to 7 rise below.
		reward.RC.enabled = false;
		reward.RC.enabled = true;
		Click("InAppBackButton");
		Click("EnergyButton");
		Click("EnergyVideoButton");
		Click("RewardTakeButton");
		Assert.Equal("7", Find("EnergyText").GetComponent<Text>().text);
	}

	[Fact]
	public void ReadyEventIsHeldBackForPauseShowSecondsAfterAVideoCloses()
	{
		NotificationReward reward = Rewards();
		int ready = 0, goldReady = 0;
		reward.RC.eventReady.AddListener(() => ready++);
		reward.RCG.eventReady.AddListener(() => goldReady++);
		Click("GoldVideoButton");
		// Toggling Loaded off and on signals a newly loaded video. Right after the gold video
		// closes, neither ready event fires; after two seconds the same signal raises each once.
		Ad.RewardedVideo.Loaded = false;
		Ad.RewardedVideo.Loaded = true;
		Assert.Equal(0, ready + goldReady);
		Host.Run(2f);
		Ad.RewardedVideo.Loaded = false;
		Ad.RewardedVideo.Loaded = true;
		Assert.Equal((1, 1), (ready, goldReady));
	}

	[Fact]
	public void AVideoAfterTheMenuWasLoadedAgainCallsNoAdHandlerOfTheOldMenu()
	{
		NotificationReward old = Rewards();
		int calls = 0;
		old.RC.eventStartShow.AddListener(() => calls++);
		old.RCG.eventStartShow.AddListener(() => calls++);
		// Loading the menu again through Rewards replaces the old NotificationReward, whose
		// listeners must stay silent when the new menu's gold video plays.
		Rewards();
		Click("GoldVideoButton");
		Assert.Equal(0, calls);
	}

	[Fact]
	public void RewardButtonFollowsTheVideosReadinessAndOfflineShowsNoVideo()
	{
		NotificationReward reward = Rewards();
		Assert.True(reward.rewardButton.interactable);
		Ad.RewardedVideo.Loaded = false;
		// Five seconds per change let the button's interactable state catch up with the video's
		// readiness.
		Host.Run(5f);
		Assert.False(reward.rewardButton.interactable);
		Ad.RewardedVideo.Loaded = true;
		Host.Run(5f);
		Assert.True(reward.rewardButton.interactable);

		int shown = 0, offline = 0;
		reward.RCG.eventStartShow.AddListener(() => shown++);
		reward.RCG.eventNoConnect.AddListener(() => offline++);
		// Offline, the gold video raises eventNoConnect once and never reaches eventStartShow.
		AMUtils.AMNetwork.Connected = false;
		Click("GoldVideoButton");
		Assert.Equal(0, shown);
		Assert.Equal(1, offline);
	}

	[Fact]
	public void PlayWithNoEnergyLeftOpensTheEnergyScreenAndLoadsNothing()
	{
		PlayerPrefs.SetInt("energy", 0);
		Load(GameScenes.Menu);
		Click("Location0Button");
		Click("Location0Mission0Button");
		Click("Location0PlayButton", 2f);
		Assert.Equal(GameScenes.Menu, SceneManager.GetActiveScene().name);
		Assert.Equal(TemplateMenuUI.NMenuState.Energy, TemplateMenuUI.Instance.State);
		Assert.Equal(0, PlayerPrefs.GetInt("energy"));
		// The menu keeps its EventSystem, so it still takes input after the refused play.
		Assert.NotNull(Object.FindObjectOfType<EventSystem>());
	}

	[Fact]
	public void InfiniteEnergyPlaysWithoutSpendingEnergy()
	{
		PlayerPrefs.SetInt("energy", 0);
		PlayerPrefs.SetInt("infinityEnergy", 1);
		PlayLevel();
		// Energy stays at 0 after the level loads, so infinite energy skipped the spending.
		Assert.Equal(0, PlayerPrefs.GetInt("energy"));
	}

	[Fact]
	public void RestartButtonCostsEnergyUnlessEnergyIsInfiniteOrPastTheThirdLevel()
	{
		Restart();
		RestartEnergyButton restart = RestartButtons(false), next = RestartButtons(true);
		// Both buttons start out costing energy; thisLevel 4 turns only the next-level one plain,
		// and infinityEnergy then makes both plain.
		Assert.Equal("CostsEnergy CostsEnergy", Shown(restart, next));
		PlayerPrefs.SetInt("thisLevel", 4);
		Restart();
		Assert.Equal("CostsEnergy Plain", Shown(restart, next));
		PlayerPrefs.SetInt("infinityEnergy", 1);
		Restart();
		Assert.Equal("Plain Plain", Shown(restart, next));
	}

	/// <summary>A store manager set up before the menu (whose own then steps aside): on Amazon with every
	/// SKU, or on Unity IAP with no Google Play ids, so its initialisation fails.</summary>
	static void OwnStore(bool amazon)
	{
		Host.Build(() =>
		{
			var store = new GameObject("OwnStoreManager").AddComponent<DDDStoreManager>();
			store.amazonBuild = amazon;
			// value = 1000 * (i + 1) makes coins_small 1000, coins_medium 2000 and coins_large
			// 3000; each Amazon id equals its store id.
			store.consumables = new[] { "coins_small", "coins_medium", "coins_large" }.Select((id, i) => new DDDItemConsumable { id = id, idAmazon = id, value = 1000 * (i + 1) }).ToArray();
			store.nonconsumables = new[] { "noads", "unlimited_energy", "full" }.Select(id => new DDDItemNonconsumable { id = id, idAmazon = id }).ToArray();
		});
	}

	/// <summary>The remove-ads banner: its countdown text and its remove-ads button.</summary>
	static BannerController Banner()
	{
		BannerController banner = null;
		Host.Build(() =>
		{
			banner = UI("RemoveAdsBanner", UI("BannerCanvas", null).AddComponent<Canvas>().transform).AddComponent<BannerController>();
			banner.text1 = UI("BannerText", banner.transform).AddComponent<Text>();
			banner.removeADSkey = "noads";
			// A short wait keeps the banner quick to set up in tests; the countdown checks depend
			// on it.
			banner.waitingTimeInSecond = 0.2f;
			Btn("RemoveAdsBannerButton", banner.transform, banner.RemoveAds);
		});
		return banner;
	}

	/// <summary>The menu's rewarded-video offers, with the store (and its gold video) open.</summary>
	static NotificationReward Rewards()
	{
		Load(GameScenes.Menu);
		Click("InAppButton");
		return Object.FindObjectOfType<NotificationReward>();
	}

	static RestartEnergyButton RestartButtons(bool nextLevel)
	{
		RestartEnergyButton buttons = null;
		Host.Build(() =>
		{
			buttons = new GameObject(nextLevel ? "NextButtons" : "RestartButtons").AddComponent<RestartEnergyButton>();
			buttons.isNextLevelButton = nextLevel;
			// The component chooses between these two children, named Plain and CostsEnergy so
			// that Shown can report which one is visible.
			buttons.restartButton = UI("Plain", buttons.transform);
			buttons.restartEnergyButton = UI("CostsEnergy", buttons.transform);
		});
		return buttons;
	}

	/// <summary>Shows the buttons again (as their panel opens) and names the ones showing.</summary>
	static string Shown(params RestartEnergyButton[] buttons)
	{
		// Turning each object off and on re-runs its enable logic, as the panel opening would.
		foreach (RestartEnergyButton b in buttons) { b.gameObject.SetActive(false); b.gameObject.SetActive(true); }
		// GetComponentsInChildren without true lists only active objects, and Skip(1) drops the
		// parent's own transform. Each button set therefore yields the names of its visible
		// children joined by +, and the sets are separated by spaces.
		return string.Join(" ", buttons.Select(b => string.Join("+", b.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name))));
	}
}
