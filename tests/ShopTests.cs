/*
 * Tests for the weapon and bag shops, the swipe carousels, coin offers, coin labels and the timed
 * free bonus. Shops are opened from the loaded menu or built in code with placeholder UI, then
 * driven by clicks and drags. Results are read from shown and hidden objects, label text, saved
 * preferences and the money total. `AssertRefused` checks the shared refusal path, and `Shown`
 * turns object visibility into a short 1/0 string.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;
using Xunit;

/// <summary>Weapon and bag shops, coin offers, coin labels and the free coin bonus.</summary>
public class ShopTests : GameTest
{
	static WeaponSelectionController Shop { get { return WeaponSelectionController.Instance; } }

	static int Played(string clip)
	{
		// Counts how many times a clip of that name has been played on the sound player's source,
		// so a test compares counts taken before and after an action.
		return SoundPlayer.Instance.GetComponent<AudioSource>().Played.Count(c => c.name == clip);
	}

	static T Add<T>(Transform parent, string name = "UI") where T : Component { return UI(name, parent).AddComponent<T>(); }

	/// <summary>Which of the objects are shown, as 1s and 0s.</summary>
	static string Shown(params UnityEngine.Object[] objects)
	{
		// Builds the string in argument order, taking components by their game object; for
		// example, buy hidden, select hidden and mark shown gives "001".
		return string.Concat(objects.Select(o => (o is Component c ? c.gameObject : (GameObject)o).activeSelf ? "1" : "0"));
	}

	/// <summary>
	/// Order is buy, select, equipped mark: "001" means equipped, "100" means not owned, and "010"
	/// means owned but not equipped.
	/// </summary>
	static string WeaponShown() { return Shown(Shop.buyButton, Shop.selectButton, Shop.selectWeapon); }

	/// <summary>The refusal of a buy: the "no" sound, the coin label swelling, and the coins left as they were.</summary>
	static void AssertRefused(Action buy, int coins)
	{
		// Takes the count first, because earlier refusals in the same test have already played
		// "no".
		int no = Played("no");
		buy();
		Host.Run(0.6f);
		Assert.Equal(no + 1, Played("no"));
		// After 0.6 s the coin label must still be scaled above 1.2, which shows that it swelled.
		Assert.True(BHCoinLabel.instance.transform.localScale.x > 1.2f);
		Assert.Equal(coins, BraviLinetting.Money);
	}

	[Fact]
	public void WeaponPageShowsNameRechargeStatsAndPriceOrTheEquippedMark()
	{
		Load(GameScenes.Menu);
		Click("WeaponButton");
		Assert.Equal("Rifle", Shop.name.text);
		Assert.Equal("001", WeaponShown());

		// Two pages to the left is the Ak_47.
		Drag(-800);
		Host.Run(1.5f);
		Assert.Equal(new[] { "Ak_47", "fast", "Buy: 1500G" }, new[] { Shop.name.text, Shop.rechargeRateText.text, Shop.priceLabel.text });
		Assert.Equal("100", WeaponShown());
		Assert.Equal(new[] { "70", "10", "60" }, new[] { Shop.powerValue.text, Shop.capacityValue.text, Shop.accuracyValue.text });
		// The asserted fills equal power/100, capacity/10 and accuracy/100 for these stats.
		Assert.Equal(new[] { 0.7f, 1f, 0.6f }, new[] { Shop.powerFill.fillAmount, Shop.capacityFill.fillAmount, Shop.accuracyFill.fillAmount });
	}

	[Fact]
	public void WeaponBuyRefusesTooFewCoinsElseShowsTheNewItemBadgeAndSelectEquipsAnOwnedOne()
	{
		Load(GameScenes.Menu);
		BraviLinetting.SetMoney(499);
		Click("WeaponButton");
		// One page to the left is the Glock, at 500.
		Drag(-400);
		// At 499 coins the buy is refused, nothing is saved under the Glock's key, and the menu
		// switches to the coin store (`InApp`).
		AssertRefused(() => Click("WeaponBuyButton"), 499);
		Assert.Equal("", PlayerPrefs.GetString("weapon_Glock"));
		Assert.Equal(TemplateMenuUI.NMenuState.InApp, TemplateMenuUI.Instance.State);

		BraviLinetting.SetMoney(500);
		// Reopening the weapon screen returns from the coin store to the Glock page the refusal
		// left on.
		Click("WeaponButton");
		Click("WeaponBuyButton");
		Assert.Equal(0, BraviLinetting.Money);
		// The new-item badge is expected to show a count of 1 after the purchase.
		Assert.Equal("1", Notification.Instance.numberText.text);
		Assert.True(Notification.Instance.numberMessage.activeSelf);
		Drag(400);
		// Back on the Rifle, it shows as owned but not equipped, since the new Glock is expected
		// to be equipped instead.
		Assert.Equal("010", WeaponShown());
		Click("WeaponSelectButton");
		Assert.Equal((int)WeaponName.Rifle, BraviLinetting.Gun);
		Assert.Equal("001", WeaponShown());
	}

	[Fact]
	public void FullPackGrantsTheSpecialWeaponWithoutCoins()
	{
		Load(GameScenes.Menu);
		// The fake store reports the "full" pack as paid, so this buy goes through without coins.
		UnityEngine.Purchasing.FakeStore.MarkPaid("full");
		Click("InAppButton");
		Click("FullBuyButton", 1f);
		Assert.Equal("bought", PlayerPrefs.GetString("weapon_Ak_47"));
		// Money stays at 0, so the special weapon is granted without charging coins.
		Assert.Equal(0, BraviLinetting.Money);
		Assert.True(Notification.Instance.numberMessage.activeSelf);
	}

	static WeaponSelectionPanel.WeaponSelect ListGun(string name, int price, float power, float capacity, float accuracy, Transform t)
	{
		return new WeaponSelectionPanel.WeaponSelect
		{
			name = name, price = price, keyPlefsGun = "weapon_" + name, keyBuyGun = "bought", pawer = power, capacity = capacity,
			accuracy = accuracy, unlockItem = price == 0, weapon = UI("UI", t), chooser = UI("UI", t), bought = UI("UI", t),
			weaponButton = Add<Button>(t), priceText = Add<Text>(t), nameText = Add<Text>(t),
		};
	}

	[Fact]
	public void WeaponListChoosesBuysAndAnimatesTheStatBars()
	{
		Load(GameScenes.Menu);
		WeaponSelectionPanel list = null;
		Host.Build(() =>
		{
			list = Add<WeaponSelectionPanel>(null);
			Transform t = list.transform;
			list.weaponSelect = new[] { ListGun("Rifle", 0, 60, 5, 70, t), ListGun("Glock", 500, 35, 8, 50, t) };
			list.parameters = new WeaponSelectionPanel.Parameters
			{
				Ipawer = Add<Image>(t), Icapacity = Add<Image>(t), Iaccuracy = Add<Image>(t),
				Tpawer = Add<Text>(t), Tcapacity = Add<Text>(t), Taccuracy = Add<Text>(t),
			};
			list.buyButton = Add<Button>(t).gameObject;
			list.startButton = UI("UI", t);
			list.priceLabel = Add<Text>(t);
			list.name = Add<Text>(t);
			// `speedUpdateParameter` is set to 0.05 on the list before the run.
			list.speedUpdateParameter = 0.05f;
		});
		Host.Run(0.2f);
		WeaponSelectionPanel.WeaponSelect rifle = list.weaponSelect[0], glock = list.weaponSelect[1];
		WeaponSelectionPanel.Parameters bars = list.parameters;
		// At start, the Rifle's chooser, its bought mark and the start button show, and the
		// Glock's chooser does not.
		Assert.Equal("1110", Shown(rifle.chooser, rifle.bought, list.startButton, glock.chooser));

		Assert.True(Host.Click(glock.weaponButton.gameObject));
		// One second lets the stat bars reach the Glock's values: 35/100, 8/10 and 50/100.
		Host.Run(1f);
		// Choosing an unowned gun still saves it as the current gun, but it swaps the start button
		// for the buy button.
		Assert.Equal((int)WeaponName.Glock, BraviLinetting.Gun);
		Assert.Equal("11100", Shown(glock.chooser, glock.weapon, list.buyButton, rifle.chooser, list.startButton));
		Assert.Equal(new[] { "Glock", "500", "35", "8", "50" }, new[] { list.name.text, list.priceLabel.text, bars.Tpawer.text, bars.Tcapacity.text, bars.Taccuracy.text });
		Assert.Equal(new[] { 0.35f, 0.8f, 0.5f }, new[] { bars.Ipawer.fillAmount, bars.Icapacity.fillAmount, bars.Iaccuracy.fillAmount });

		BraviLinetting.SetMoney(499);
		AssertRefused(() => Assert.True(Host.Click(list.buyButton)), 499);
		BraviLinetting.SetMoney(500);
		Assert.True(Host.Click(list.buyButton));
		Assert.Equal(0, BraviLinetting.Money);
		Assert.Equal("bought", PlayerPrefs.GetString("weapon_Glock"));
		// After the buy, start and the bought mark show, while the buy button and the price text
		// are hidden.
		Assert.Equal("1100", Shown(list.startButton, glock.bought, list.buyButton, glock.priceText));
	}

	/// <summary>A carousel with its Content and slots; the tests move Content as a swipe would.</summary>
	static RectTransform Carousel<T>(int slots, out T carousel) where T : MonoBehaviour
	{
		T made = null;
		RectTransform content = null;
		Host.Build(() =>
		{
			made = Add<T>(null);
			// Both carousel types have public `Content` and `panel_1`, `panel_2` and so on fields,
			// so reflection fills them for either type; a missing field name makes `GetField`
			// return null and fails the build.
			typeof(T).GetField("Content").SetValue(made, content = (RectTransform)UI("UI", made.transform).transform);
			for (int i = 1; i <= slots; i++) typeof(T).GetField("panel_" + i).SetValue(made, Add<CanvasGroup>(content).transform);
		});
		// `made` is set inside the build callback, so it is copied out only after `Build` has run
		// it.
		carousel = made;
		Host.Run(0.2f);
		return content;
	}

	[Fact]
	public void WeaponCarouselStartsAtTheSavedGunAndSavesTheSlotItSnapsTo()
	{
		Load(GameScenes.Menu);
		BraviLinetting.SetGun((int)WeaponName.Glock);
		RectTransform content = Carousel(5, out BHScrollWeaponControll carousel);
		// With the Glock saved, the carousel is expected to open with `Content` at x = 600, and
		// the saved gun to stay the Glock.
		Assert.Equal(600f, content.anchoredPosition.x);
		Assert.Equal((int)WeaponName.Glock, BraviLinetting.Gun);

		int clicks = Played("click");
		// The test moves `Content` to x = -350 by hand, as a swipe would; after one second it must
		// have snapped to -200, saved the Mp5 as the gun and played one click.
		content.anchoredPosition = new Vector2(-350f, 0f);
		Host.Run(1f);
		Assert.Equal(-200f, content.anchoredPosition.x);
		Assert.Equal((int)WeaponName.Mp5, PlayerPrefs.GetInt("gun"));
		Assert.Equal(clicks + 1, Played("click"));
	}

	[Fact]
	public void HeadCarouselSnapsAndClicksOncePerSlot()
	{
		Load(GameScenes.Menu);
		RectTransform content = Carousel(6, out BHScrollHeadControll carousel);
		int clicks = Played("click");
		// From x = 650 the head carousel is expected to snap to 600, choose index 1, and click
		// once.
		content.anchoredPosition = new Vector2(650f, 0f);
		Host.Run(1f);
		Assert.Equal(600f, content.anchoredPosition.x);
		Assert.Equal(1, carousel.ChooseIndex);
		Assert.Equal(clicks + 1, Played("click"));
	}

	/// <summary>
	/// One price per bag: bag 0 is free and so unlocked, bag 1 costs 300 and bag 2 costs 800.
	/// </summary>
	static readonly int[] bagPrices = { 0, 300, 800 };

	static BagSelectionController BagShop()
	{
		BagSelectionController shop = null;
		Host.Build(() =>
		{
			shop = Add<BagSelectionController>(null);
			Transform t = shop.transform;
			shop.bagSelection = bagPrices.Select((p, i) => new BagSelectionController.BagSelection
				{ name = "Bag" + i, price = p, keyPlefsBag = "bag" + i, keyBuyBag = "bought", capacityValue = 2 + i * 2, unlockItem = p == 0 }).ToArray();
			shop.name = Add<Text>(t);
			shop.capacityFill = Add<Image>(t);
			shop.capacityValue = Add<Text>(t);
			shop.buyButton = Add<Button>(t, "BagBuyButton");
			shop.priceLabel = Add<Text>(t);
			shop.selectButton = Add<Button>(t, "BagSelectButton");
			shop.selectBag = UI("UI", t);
			var scroll = Add<ScrollSnapRectBag>(t);
			scroll.content = (RectTransform)UI("UI", scroll.transform).transform;
			// One scroll page per bag, so a drag of one page moves the shop one bag along.
			foreach (int page in bagPrices) UI("UI", scroll.content);
		});
		Host.Run(0.2f);
		return shop;
	}

	[Fact]
	public void BagShopShowsPriceAndCapacityRefusesTooFewCoinsBuysAndSelects()
	{
		Load(GameScenes.Menu);
		BraviLinetting.SetMoney(299);
		BagSelectionController shop = BagShop();
		Func<string> shown = () => Shown(shop.buyButton, shop.selectButton, shop.selectBag);
		Assert.Equal("001", shown());
		Drag(-400);
		// Bag 1 shows "300G" and a capacity of 4, with its bar at 0.8.
		Assert.Equal(new[] { "Bag1", "300G", "4" }, new[] { shop.name.text, shop.priceLabel.text, shop.capacityValue.text });
		Assert.Equal(0.8f, shop.capacityFill.fillAmount);
		Assert.Equal("100", shown());
		AssertRefused(() => Click("BagBuyButton"), 299);
		Assert.Equal(TemplateMenuUI.NMenuState.InApp, TemplateMenuUI.Instance.State);

		BraviLinetting.SetMoney(300);
		Click("BagBuyButton");
		Assert.Equal(0, BraviLinetting.Money);
		Assert.Equal("bought", PlayerPrefs.GetString("bag1"));
		// Buying is also expected to save bag 1 as the chosen bag, which is why the view reads
		// "001" at once.
		Assert.Equal(1, PlayerPrefs.GetInt("bag"));
		Assert.Equal("001", shown());
		Drag(400);
		Assert.Equal("010", shown());
		Click("BagSelectButton");
		// Selecting the owned free bag sets the chosen bag back to 0.
		Assert.Equal(0, BraviLinetting.Bag);
	}

	[Fact]
	public void BagAndWeaponShopsShownAgainChargeABuyOnce()
	{
		Load(GameScenes.Menu);
		BraviLinetting.SetMoney(2000);
		BagSelectionController bags = BagShop();
		Click("WeaponButton");
		// Turning each shop off and on again must not make one click buy twice.
		foreach (GameObject shop in new[] { bags.gameObject, Shop.gameObject }) { shop.SetActive(false); shop.SetActive(true); }
		Drag(-400);
		Click("BagBuyButton");
		Click("WeaponBuyButton");
		// One page along brings up Bag 1 (300) and the Glock (500), so 2000 must drop to 1200
		// exactly.
		Assert.Equal(2000 - 300 - 500, BraviLinetting.Money);
	}

	[Fact]
	public void BagPanelBuysTheChosenBagOrSendsToTheStore()
	{
		Load(GameScenes.Menu);
		// The panel prices whatever bag is saved as chosen, here bag 1 at 300.
		BraviLinetting.SetBag(1);
		BHBagSelectionPanel panel = null;
		Host.Build(() =>
		{
			panel = Add<BHBagSelectionPanel>(null);
			panel.bagSelect = bagPrices.Select((p, i) => new BHBagSelectionPanel.BagSelect
				{ name = "Bag" + i, price = p, keyPlefsBag = "bag" + i, keyBuyBag = "bought", unlockItem = p == 0 }).ToArray();
			panel.buyButton = Add<Button>(panel.transform).gameObject;
			panel.priceLabel = Add<Text>(panel.transform);
		});
		Host.Run(0.2f);
		Assert.Equal("300", panel.priceLabel.text);
		BraviLinetting.SetMoney(300);
		Assert.True(Host.Click(panel.buyButton));
		Assert.Equal(0, BraviLinetting.Money);
		Assert.Equal("bought", PlayerPrefs.GetString("bag1"));
		Assert.False(panel.buyButton.activeSelf);

		BraviLinetting.SetBag(2);
		// Changing the saved bag to 2 is expected to update the label to 800 without any click.
		Assert.Equal("800", panel.priceLabel.text);
		NMenu.Instance.backButton = UI("TemplateBackButton", null, false);
		// With 0 coins against 800 the buy is refused, and the menu switches to the coin store
		// with its back button shown.
		AssertRefused(() => Assert.True(Host.Click(panel.buyButton)), 0);
		Assert.Equal(NMenu.NMenuState.InApp, NMenu.Instance.State);
		Assert.True(NMenu.Instance.backButton.activeSelf);
	}

	/// <summary>Offers of the Glock (500) and the winter map (1000).</summary>
	static NotificationPurchase Offers()
	{
		NotificationPurchase offers = null;
		Host.Build(() =>
		{
			offers = Add<NotificationPurchase>(null);
			offers.root = offers.gameObject;
			// The inactive template holds Buy, Exit, Title, Price and Icon children; each offer is
			// expected to be a copy of it.
			Transform t = (offers.itemTemp = UI("OfferTemplate", offers.transform, false)).transform;
			Add<Button>(t, "Buy"); Add<Button>(t, "Exit"); Add<Text>(t, "Title"); Add<Text>(t, "Price"); Add<Image>(t, "Icon");
			offers.items = new[]
			{
				new NotificationPurchase.Items { title = "Glock", price = 500, gun = true, namePlefs = "weapon_Glock", key = "bought" },
				new NotificationPurchase.Items { title = "Winter", price = 1000, map = true, namePlefs = "map1", key = "open1" },
			};
		});
		Host.Run(0.2f);
		return offers;
	}

	static void Press(GameObject offer, string button)
	{
		// `Host.Click` returns false when nothing could be clicked, which fails the test.
		Assert.True(Host.Click(offer.transform.Find(button).gameObject));
		Host.Run(0.2f);
	}

	[Fact]
	public void OfferPopsOnceWhenCoinsFirstReachItsPriceAndClosesOnExit()
	{
		Load(GameScenes.Menu);
		BraviLinetting.SetMoney(999);
		NotificationPurchase offers = Offers();
		// At 999 coins only the Glock (500) is affordable, so exactly one offer is open.
		GameObject gun = Assert.Single(offers.itemsObj);
		Assert.True(gun.activeInHierarchy);
		// The offer's texts, Title then Price, read "Glock" and "500".
		Assert.Equal("Glock 500", string.Join(" ", gun.GetComponentsInChildren<Text>().Select(x => x.text)));

		// Reaching 1000 opens the map offer as a second entry.
		BraviLinetting.SetMoney(1000);
		Host.Run(0.2f);
		GameObject map = offers.itemsObj[1];
		Press(gun, "Exit");
		// Unity's bool conversion is false for a destroyed object, so Exit destroys the offer.
		Assert.False(gun);
		BraviLinetting.SetMoney(999);
		Host.Run(0.1f);
		// Dropping to 999 keeps the map offer open, but its first button, Buy, can no longer be
		// clicked.
		Assert.Equal(new[] { map }, offers.itemsObj);
		Assert.False(map.GetComponentInChildren<Button>().interactable);
		Press(map, "Exit");
		BraviLinetting.SetMoney(1000);
		Host.Run(0.2f);
		// Back at 1000 the closed map offer does not pop again: each offer appears only once.
		Assert.Empty(offers.itemsObj);
	}

	[Fact]
	public void OfferBuyUnlocksTheGunOrMapTakesTheCoinsAndCloses()
	{
		Load(GameScenes.Menu);
		BraviLinetting.SetMoney(1500);
		NotificationPurchase offers = Offers();
		GameObject gun = offers.itemsObj[0], map = offers.itemsObj[1];

		Press(gun, "Buy");
		// The Glock's 500 comes off the 1500, leaving 1000 for the map.
		Assert.Equal(1000, BraviLinetting.Money);
		Assert.Equal("bought", PlayerPrefs.GetString("weapon_Glock"));
		Assert.False(gun);
		Press(map, "Buy");
		Assert.Equal(0, BraviLinetting.Money);
		// The map's key stores "open1" under "map1", and both offers close once bought.
		Assert.Equal("open1", BraviLinetting.GetBuyMap("map1"));
		Assert.Empty(offers.itemsObj);
	}

	[Fact]
	public void CoinLabelsShowEveryChangeAndTheRewardCreditsItsCoins()
	{
		// 100 coins are saved before the menu loads, so the coin label starts at 100.
		PlayerPrefs.SetInt("money", 100);
		Load(GameScenes.Menu);
		Text label = Find("CoinText").GetComponent<Text>();
		Assert.Equal("100", label.text);
		Button reward = null;
		Host.Build(() =>
		{
			reward = Add<Button>(null);
			var gold = reward.gameObject.AddComponent<AddGoldToRewatd>();
			gold.RewatdGoldCount = 50;
			reward.onClick.AddListener(gold.CoinsAccrued);
		});
		Assert.True(Host.Click(reward.gameObject));
		// The label shows 150 right after the reward, without reloading the menu.
		Assert.Equal("150", label.text);

		// A `GameCurrency` built outside the scene writes the current 150 into its labels when
		// `MoneyLabels` is called.
		var currency = new GameCurrency { moneyLabel = new[] { Add<Text>(null) } };
		currency.MoneyLabels();
		Assert.Equal("150", currency.moneyLabel[0].text);
	}

	static FreeBonus Bonus()
	{
		FreeBonus bonus = null;
		Host.Build(() =>
		{
			bonus = Add<FreeBonus>(null);
			bonus.bonusPanel = UI("UI", bonus.transform);
			bonus.prizeButton = Add<Button>(bonus.bonusPanel.transform);
			bonus.prizeButton.onClick.AddListener(bonus.GetPrize);
			bonus.ButtonTimerText = Add<Text>(bonus.prizeButton.transform);
			bonus.TimerText = Add<Text>(bonus.transform);
			// A wait of 30, with the 30-minute range asserted below, and a prize of 100 coins.
			bonus.waitingTime = 30;
			bonus.value = 100;
		});
		Host.Run(0.2f);
		return bonus;
	}

	static TimeSpan Countdown(FreeBonus bonus)
	{
		// Both timer texts must match, and the prize button must be disabled while the countdown
		// runs.
		Assert.Equal(bonus.TimerText.text, bonus.ButtonTimerText.text);
		Assert.False(bonus.prizeButton.interactable);
		// Parsed with the invariant culture, so the timer text must be in `TimeSpan` form, such as
		// hours:minutes:seconds.
		return TimeSpan.Parse(bonus.TimerText.text, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>The bonus times itself by the system clock (System.DateTime.Now), which a test cannot
	/// move: the countdown is seen to tick over one real second, and to carry over a restart.</summary>
	[Fact]
	public void FreeBonusIsReadyAtFirstGivesItsCoinsThenCountsDownAcrossARestart()
	{
		Load(GameScenes.Menu);
		FreeBonus bonus = Bonus();
		Assert.True(bonus.bonusPanel.activeSelf && bonus.prizeButton.interactable);
		Assert.Equal("Get a prize", bonus.TimerText.text);

		Assert.True(Host.Click(bonus.prizeButton.gameObject));
		Assert.Equal(100, BraviLinetting.Money);
		TimeSpan left = Countdown(bonus);
		Assert.InRange(left, TimeSpan.FromMinutes(29.9), TimeSpan.FromMinutes(30));
		// Real time must pass, because the bonus reads the system clock; the frame run then
		// updates the text.
		System.Threading.Thread.Sleep(1100);
		Host.Run(1.1f);
		Assert.True(Countdown(bonus) < left);

		Restart();
		Load(GameScenes.Menu);
		bonus = Bonus();
		Assert.False(bonus.bonusPanel.activeSelf);
		// After a restart the panel stays closed, and the countdown continues from the saved time
		// rather than starting again, so it is at most the earlier value.
		Assert.InRange(Countdown(bonus), TimeSpan.FromMinutes(29.9), left);
		bonus.OpenPanel();
		// The click is expected to fail while the countdown runs, and the money stays at 100.
		Assert.False(Host.Click(bonus.prizeButton.gameObject));
		Assert.Equal(100, BraviLinetting.Money);
	}
}
