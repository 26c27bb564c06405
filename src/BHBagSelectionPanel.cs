/*
 * Shows a buy button and price for the selected bag and lets the player buy it with in-game money.
 * The panel refreshes whenever BraviLinetting raises BagChanged. It subscribes in OnEnable and
 * unsubscribes in OnDisable. Ownership is written through SetBuyBags and read back with GetBuyMap.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BHBagSelectionPanel : MonoBehaviour
{
    /// <summary>
    /// There is one entry per bag, indexed by BraviLinetting.Bag. keyPlefsBag names the stored slot
    /// and keyBuyBag is the value that marks the bag as bought.
    /// </summary>
    [Serializable]
    public class BagSelect
    {
        public string name;
        public int price;
        public string keyPlefsBag;
        public string keyBuyBag;
        public int capacity;
        public bool unlockItem;
    }

    [Header("Bags")]
    public BagSelect[] bagSelect;

    public GameObject buyButton;

    public Text priceLabel;
    // The bag on show is the selected one (BraviLinetting.Bag), as ShowButton reads it.
    internal int bagIsSelected { get { return BraviLinetting.Bag; } }

    private void OnEnable()
    {
        ShowButton();
        BraviLinetting.BagChanged += ShowButton;
    }

    private void Start()
    {
        this.buyButton.GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBuyBagButton_Click));
    }

    private void OnBuyBagButton_Click()
    {
        // Having exactly enough is enough: with 100 coins and a price of 100, the purchase goes
        // through and leaves 0.
        if (BraviLinetting.Money >= this.bagSelect[this.bagIsSelected].price)
        {
            BraviLinetting.SetBuyBags(this.bagSelect[this.bagIsSelected].keyPlefsBag, this.bagSelect[this.bagIsSelected].keyBuyBag);
            var _money = BraviLinetting.Money;
            BraviLinetting.SetMoney(_money -= this.bagSelect[this.bagIsSelected].price);
            ShowButton();
        }
        else
        {
            SoundPlayer.Instance.Play("no", 1f);
            BHCoinLabel.instance.PlayTween();
            // Cancelling first means repeated taps restart the half-second timer, so the coin shop
            // opens once, 0.5 s after the last tap.
            CancelInvoke("OnCoinButton_Click");
            Invoke("OnCoinButton_Click", 0.5f);
        }
    }

    private void OnCoinButton_Click()
    {
        NMenu.Instance.OnCoinButton_Click();
    }

    private void ShowButton()
    {
        // The button is hidden when the stored value matches keyBuyBag or the bag is flagged
        // unlockItem. Otherwise it is shown with the price.
        if (BraviLinetting.GetBuyMap(this.bagSelect[BraviLinetting.Bag].keyPlefsBag) == this.bagSelect[BraviLinetting.Bag].keyBuyBag || this.bagSelect[BraviLinetting.Bag].unlockItem)
        {
            this.buyButton.SetActive(false);
        }
        else
        {
            this.buyButton.SetActive(true);
            this.priceLabel.text = string.Empty + this.bagSelect[BraviLinetting.Bag].price;
        }
    }

    private void OnDisable()
    {
        BraviLinetting.BagChanged -= ShowButton;
    }
}
