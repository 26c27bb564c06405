/*
 * Links the store UI to DDDStoreManager: Start binds each button to a purchase request for its
 * item id, and CheckPrice refreshes price labels every ten seconds once the store is ready.
 * Purchase, restore and banner-finished callbacks call Done, which reads the bought flags of store
 * non-consumables 0 to 2. Done then hides ads, grants infinite energy or hides offers as those
 * flags require. Completed purchases are reported through Voronki and, 0.25 seconds later, through
 * purchaseCompletedEvent; consumables also add coins. Clicks on the ad cross go to Noads.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

using UnityEngine.UI;
using AMEvents;

/// <summary>
/// Parameterless event raised by Event after a completed purchase.
/// </summary>
public class PurchaseCompletedEvent : UnityEvent
{

}

public class BHInAppStoreManager : MonoBehaviour
{
	public static BHInAppStoreManager instance;

    /// <summary>
    /// Entry i is tied to DDDStoreManager.Instance.consumables[i] by position.
    /// </summary>
    [System.Serializable]
    public class consumables
    {
        public GameObject consumablesButtons;
        public Text price;

    }
    /// <summary>
    /// index selects the store's non-consumable item. When it is owned, additionalElementsDisable
    /// is hidden and additionalElementsEnable is shown.
    /// </summary>
    [System.Serializable]
    public class nonconsumables
    {
        public int index;
        public GameObject nonconsumablesButtons;
        public GameObject additionalElementsDisable; 
        public GameObject additionalElementsEnable;
        public Text price;
    }
    [System.Serializable]
    public class subscriptions
    {
        public GameObject subscriptionsButtons;
        public GameObject additionalElementsDisable;
        public GameObject additionalElementsEnable;
        public Text price;
        public bool[] AddBought;
    }

	/// <summary>
	/// Static, so it is shared by all instances and outlives this component.
	/// </summary>
	public static PurchaseCompletedEvent purchaseCompletedEvent = new PurchaseCompletedEvent();
	public consumables[]    consumablesElements;
    public nonconsumables[] nonconsumablesElements;
    public subscriptions[]  subscriptionsElement;

	public GameObject restoreButton;
	public GameObject NoConnect;

    public GameObject[] energyCost;
	public GameObject[] needActivateAfterBuyInapp;
    [Header("SpecialOffer")] 
	public GameObject specialOfferPanel;
	public GameObject specialOfferButton;
    public Text specialOfferPrice;
	public GameObject bannerController;
	public GameObject removeADSButton;

	void OnEnable(){
		
	}

	void Awake()
    {
		instance = this;
		// With ads active, cross clicks are routed to Noads; otherwise the banner is turned off
		// and hidden.
		if (!Ad.Banner.IsAdDisabled ()) {
			Ad.EnableCross (false);
			Ad.CrossClicked += Noads;
		} else {
			Ad.Banner.DisableAd ();
			Ad.Banner.SetBannerVisible (false);
		}
		BannerController.FinishedEvent.AddListener (Done);
    }

    void Start()
    {
		for(int i=0;i< nonconsumablesElements.Length; i++){		
			Button button = nonconsumablesElements[i].nonconsumablesButtons.GetComponent<Button>();
			button.onClick.RemoveAllListeners();
			// id is copied into a local on each iteration so each lambda keeps its own item; a
			// lambda capturing i would see its final value.
			string id = DDDStoreManager.Instance.nonconsumables[nonconsumablesElements[i].index].id;
			button.onClick.AddListener(() => PurchaseRequestNonconsumables(id));
		}
        for (int i = 0; i < consumablesElements.Length; i++)
        {
            Button button = consumablesElements[i].consumablesButtons.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            // Consumables map to the store list by position i, not through an index field.
            string id = DDDStoreManager.Instance.consumables[i].id;
			button.onClick.AddListener(() => PurchaseRequestConsumables(id));
        }
		if (restoreButton) {
			Button button = restoreButton.GetComponent<Button> ();
			button.onClick.RemoveAllListeners ();
			button.onClick.AddListener (() => Restore ());
		}
		if (NoConnect) {			
			HideNoConnect ();
		}
		// Applies items already owned before any new purchase.
		Done ();

        // First price check runs at once, then every 10 seconds.
        InvokeRepeating("CheckPrice", 0, 10f);

		// Random.Range(0, 100) gives 0 to 99, so x <= 20 opens the offer 21 times in 100, only
		// while ads are active and no bannerController is set.
		if ((!Ad.Banner.IsAdDisabled ()) && (bannerController == null) && specialOfferPanel != null) {
			int x = UnityEngine.Random.Range (0, 100);
			if (x <= 20)
				specialOfferPanel.SetActive (true);
		} 
    }

    /// <summary>
    /// Does nothing until the store reports inited. Uses fixed slots: nonconsumablesElements 0 and
    /// 1, consumablesElements 0 to 2, and store non-consumable 2 for the special offer, so those
    /// arrays need at least that many entries. Consumable and offer prices update only when
    /// NMenu.Instance exists.
    /// </summary>
    void CheckPrice()
    {
		if (DDDStoreManager.Instance.inited) {
			if (nonconsumablesElements [0].price)
				nonconsumablesElements [0].price.text = DDDStoreManager.Instance.FindItemByID (DDDStoreManager.Instance.nonconsumables [nonconsumablesElements [0].index].id).price;
			if (nonconsumablesElements [1].price)
				nonconsumablesElements [1].price.text = DDDStoreManager.Instance.FindItemByID (DDDStoreManager.Instance.nonconsumables [nonconsumablesElements [1].index].id).price;
            if (NMenu.Instance)
            {
                if (consumablesElements[0].price)
                    consumablesElements[0].price.text = DDDStoreManager.Instance.FindItemByID(DDDStoreManager.Instance.consumables[0].id).price;
                if (consumablesElements[1].price)
                    consumablesElements[1].price.text = DDDStoreManager.Instance.FindItemByID(DDDStoreManager.Instance.consumables[1].id).price;
                if (consumablesElements[2].price)
                    consumablesElements[2].price.text = DDDStoreManager.Instance.FindItemByID(DDDStoreManager.Instance.consumables[2].id).price;
                if (specialOfferPrice != null)
                    specialOfferPrice.text = DDDStoreManager.Instance.FindItemByID(DDDStoreManager.Instance.nonconsumables[2].id).price;
            }
		}
    }

    /// <summary>
    /// With the store ready, buys "full" unless non-consumable 2 is owned and at least one of 0 and
    /// 1 is; in that case it buys "noads". Without the store it opens the coin screen in the menu
    /// and, in game, shows the no-connection notice.
    /// </summary>
    public void Noads()
    {
		if (DDDStoreManager.Instance.inited) {
			if (!DDDStoreManager.Instance.nonconsumables [2].bought || (!DDDStoreManager.Instance.nonconsumables [0].bought && !DDDStoreManager.Instance.nonconsumables [1].bought))
			{
				DDDStoreManager.Instance.BuyItem (DDDStoreManager.Instance.FindItemByID ("full"), PurchaseCompletedNonconsumables, OnFail);
			}
			else
			{
				DDDStoreManager.Instance.BuyItem (DDDStoreManager.Instance.FindItemByID ("noads"), PurchaseCompletedNonconsumables, OnFail);
			}
        }
		else {
			if (NMenu.Instance) {
				NMenu.Instance.OnCoinButton_Click();
			}
			if (NGameMenu.Instance && NoConnect)
				ShowNoConnect ();
		}
		
	}
	/// <summary>
	/// Notice hides itself after 2 seconds.
	/// </summary>
	public void ShowNoConnect()
	{		
		NoConnect.SetActive (true);
		Invoke ("HideNoConnect",2);
	}
	void HideNoConnect()
	{		
		NoConnect.SetActive (false);
	}
    private void PurchaseRequestNonconsumables(string id)
    {
		DDDStoreManager.Instance.BuyItem(DDDStoreManager.Instance.FindItemByID(id), PurchaseCompletedNonconsumables, OnFail);
    }
    private void PurchaseRequestConsumables(string id)
    {
        DDDStoreManager.Instance.BuyItem(DDDStoreManager.Instance.FindItemByID(id), PurchaseCompletedConsumables, OnFail);
    }
    private void PurchaseCompletedNonconsumables(DDDItemBase item)
    {
		Voronki.InnapIsBought (item.id);
		
        // Ownership is reapplied before listeners hear of the purchase.
        Done();
		Invoke ("Event", 0.25f);
    }

    private void PurchaseCompletedConsumables(DDDItemBase item)
    {
		Voronki.InnapIsBought (item.id);
		Invoke ("Event", 0.25f);
        // The item must be a DDDItemConsumable; its value is the number of coins added.
        DDDItemConsumable it = item as DDDItemConsumable;
		CoinsAccrued (it.value);		
    }

    /// <summary>
    /// Reports the failure, then shows an interstitial and records it as viewed.
    /// </summary>
    private void OnFail(DDDItemBase item)
    {
		Voronki.InnapWasFailed (item.id);
			
		Ad.Interstitial.Show ();
		Voronki.VideoViewed ();
    }

	public void Event(){
		purchaseCompletedEvent.Invoke ();
	}

    private void CoinsAccrued(int value)
    {
        int money = BraviLinetting.Money + value;
        BraviLinetting.SetMoney(money);		
    }

	/// <summary>
	/// Checks non-consumables 0, 1 and 2 in turn. Item 0 disables the banner and hides
	/// removeADSButton. Item 1 grants infinite energy, hides energy costs and
	/// needActivateAfterBuyInapp, and swaps the elements of nonconsumablesElements[0]. Item 2
	/// repeats the ad and energy steps, hides the special offer, swaps nonconsumablesElements[1]
	/// and, in the menu, grants the special weapon. Repeated calls only repeat the same hides and
	/// sets.
	/// </summary>
	public void Done(){
		if (DDDStoreManager.Instance.nonconsumables [0].bought) {
			Ad.Banner.DisableAd ();
			removeADSButton.SetActive (false);
		}

		if (DDDStoreManager.Instance.nonconsumables [1].bought) {
			BraviLinetting.BuyInfinityEnergy (true);
			for (int i = 0; i < energyCost.Length; i++) {
				energyCost [i].SetActive (false);
			}
            if (needActivateAfterBuyInapp != null)
            {
                for (int i = 0; i < needActivateAfterBuyInapp.Length; i++)
                {
                    needActivateAfterBuyInapp[i].SetActive(false);
                }
            }
			for (int i = 0; i < energyCost.Length; i++) {
				if (energyCost [i].activeSelf)
					energyCost [i].SetActive (false);
			}
			if(nonconsumablesElements[0].nonconsumablesButtons!=null)
				nonconsumablesElements[0].nonconsumablesButtons.SetActive (false);
			if(nonconsumablesElements[0].additionalElementsDisable!=null)
				nonconsumablesElements[0].additionalElementsDisable.SetActive (false);
			if(nonconsumablesElements[0].additionalElementsEnable!=null)
				nonconsumablesElements[0].additionalElementsEnable.SetActive (true);
		}

		if (DDDStoreManager.Instance.nonconsumables [2].bought) {
			Ad.Banner.DisableAd ();
			removeADSButton.SetActive (false);
			// Marking items 0 and 1 owned makes later checks, such as the next Done call and
			// Noads, treat them as bought.
			DDDStoreManager.Instance.nonconsumables [0].bought = true;
			DDDStoreManager.Instance.nonconsumables [1].bought = true;
			if (specialOfferButton != null)
				specialOfferButton.SetActive (false);
			if ((specialOfferPanel != null) && (specialOfferPanel.activeInHierarchy))
				specialOfferPanel.SetActive (false);

			BraviLinetting.BuyInfinityEnergy (true);
			if (needActivateAfterBuyInapp != null)
			{
				for (int i = 0; i < needActivateAfterBuyInapp.Length; i++)
				{
					needActivateAfterBuyInapp[i].SetActive(false);
				}
			}
			for (int i = 0; i < energyCost.Length; i++) {
				if (energyCost [i].activeSelf)
					energyCost [i].SetActive (false);
			}
			if(nonconsumablesElements[1].nonconsumablesButtons!=null)
				nonconsumablesElements[1].nonconsumablesButtons.SetActive (false);
			if(nonconsumablesElements[1].additionalElementsDisable!=null)
				nonconsumablesElements[1].additionalElementsDisable.SetActive (false);
			if(nonconsumablesElements[1].additionalElementsEnable!=null)
				nonconsumablesElements[1].additionalElementsEnable.SetActive (true);
			
			// WeaponSelectionController is used only when the menu exists.
			if (NMenu.Instance != null)
				WeaponSelectionController.Instance.BuySpesialWeapon ();
		}
	}

	/// <summary>
	/// With the store ready, requests a restore and reapplies the current flags through Done;
	/// otherwise it shows the no-connection notice.
	/// </summary>
	void Restore(){	
		if (DDDStoreManager.Instance.inited) {			
			DDDStoreManager.Instance.Restore ();	    	
			Done ();
		} else {
			ShowNoConnect ();
		}
	}
    public void OpenPanel()
    {
		specialOfferPanel.SetActive(true);
    }

    public void ClosePanel()
    {
		specialOfferPanel.SetActive(false);
    }

	/// <summary>
	/// Removes the cross handler added in Awake; removing a handler that was never added has no
	/// effect.
	/// </summary>
	void OnDisable(){
		Ad.CrossClicked -= Noads;
	}
}
