/*
 * Shows the bag picked in a snapping scroll list and lets the player buy or equip it.
 * ScrollSnapRectBag's event calls SetDisc with the new index, which sets currentBag and the
 * localized name, and through ShowButton picks which of buy, select or the selected marker is
 * visible. Buying checks and deducts money through BraviLinetting, stores the ownership key, then
 * selects the bag. Update animates the capacity bar toward the current bag's capacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagSelectionController : MonoBehaviour
{
	/// <summary>
	/// Per-bag data; a bag counts as owned when the value stored under keyPlefsBag equals
	/// keyBuyBag, or when unlockItem is set.
	/// </summary>
	[System.Serializable]
	public class BagSelection
	{
		public int price;
		public string keyPlefsBag;
		public string keyBuyBag;
		public string name;
		public float capacityValue;
		public bool unlockItem;
		public string description;
	}
	public BagSelection[] bagSelection;

	public Text name;
	public Image capacityFill;
	public Text capacityValue;
	public Button buyButton;
	public Button selectButton;
	public GameObject selectBag;
	public Text priceLabel;

	private int currentBag;
	private float capacity;

	#region Unity methods
	/// <summary>
	/// Listeners are added here and removed in OnDisable, so the handlers only run while the object
	/// is enabled and are not stacked across re-enables.
	/// </summary>
	void OnEnable()
	{
		ScrollSnapRectBag.scrollBagEvent.AddListener(SetDisc);
		buyButton.onClick.AddListener(OnBuyBagButton_Click);
		selectButton.onClick.AddListener(OnSelectButton_Click);
	}

	void OnDisable()
	{
		ScrollSnapRectBag.scrollBagEvent.RemoveListener(SetDisc);
		buyButton.onClick.RemoveListener(OnBuyBagButton_Click);
		selectButton.onClick.RemoveListener(OnSelectButton_Click);
	}

	void Start()
	{
	}

	void OnSelectButton_Click()
	{
		BraviLinetting.SetBag(currentBag);
		ShowButton();
	}

	void OnBuyBagButton_Click()
	{
		// Money equal to the price is enough; for example, 100 money and price 100 leaves 0 after
		// the purchase.
		if (BraviLinetting.Money >= bagSelection[currentBag].price)
		{
			BraviLinetting.SetBuyBags(bagSelection[currentBag].keyPlefsBag, bagSelection[currentBag].keyBuyBag);
			int t = BraviLinetting.Money;
			BraviLinetting.SetMoney(t -= bagSelection[currentBag].price);
			UnlockBag();
			ShowButton();

			Voronki.BagBought(currentBag);
		}
		else
		{
			FallEvent();
		}
	}

	void FallEvent()
	{
		SoundPlayer.Instance.Play("no", 1f);
		BHCoinLabel.instance.PlayTween();
		TemplateMenuUI.Instance.OnInAppButton_Click();
	}

	/// <summary>
	/// Selecting right after buying equips the new bag at once; ShowButton then runs once inside
	/// OnSelectButton_Click and again in the buy handler.
	/// </summary>
	void UnlockBag()
	{
		SoundPlayer.Instance.Play("reload_rifle", 1f);
		OnSelectButton_Click();
	}

	void ShowButton()
	{
		// Owned bags hide the buy button and show either the select button or the selected marker,
		// depending on whether this index is the stored BraviLinetting.Bag.
		if (BraviLinetting.GetBuyWeaponst(bagSelection[currentBag].keyPlefsBag) == bagSelection[currentBag].keyBuyBag || bagSelection[currentBag].unlockItem)
		{
			buyButton.gameObject.SetActive(false);

			if (BraviLinetting.Bag != currentBag)
			{
				selectButton.gameObject.SetActive(true);
				selectBag.gameObject.SetActive(false);
			}
			else
			{
				selectButton.gameObject.SetActive(false);
				selectBag.gameObject.SetActive(true);
			}
		}
		else
		{
			buyButton.gameObject.SetActive(true);
			selectButton.gameObject.SetActive(false);
			selectBag.gameObject.SetActive(false);
			priceLabel.text = bagSelection[currentBag].price.ToString() + "G";
		}
	}

	public void SetDisc(int value)
	{
		currentBag = value;
		if (Localizator.isInited)
			name.text = Localizator.GetString(bagSelection[currentBag].name);
		else name.text = string.Empty;

		ShowButton();
	}

	/// <summary>
	/// capacity starts at 0 and moves at most 1 per frame toward the target. For example, with a
	/// target of 3 it shows 1, 2 and 3 on three frames, and the fill is capacity/5 rounded to one
	/// decimal, so 3 gives 0.6. Once the values are equal, nothing is updated.
	/// </summary>
	void Update()
	{
		if (capacity != bagSelection[currentBag].capacityValue)
		{
			capacity = Mathf.MoveTowards(capacity, bagSelection[currentBag].capacityValue, 1f);
			capacityFill.fillAmount = (float)System.Math.Round(capacity / 5f, 1);
			capacityValue.text = capacity.ToString();
		}
	}
	#endregion
}
