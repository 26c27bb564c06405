/*
 * Shows details for the weapon the scroll view snaps to and lets the player buy or equip it. The
 * scroll event calls SetDisc with an index, which becomes currentWeapon and drives the rest.
 * ShowButton chooses between the buy, select and equipped displays, and the buy and select
 * handlers write through BraviLinetting. Update animates the stat bars toward that weapon's
 * values. Listeners are attached in OnEnable and detached in OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class WeaponSelectionController : MonoBehaviour {
    /// <summary>
    /// Per-weapon data filled in the Inspector. A weapon counts as owned when the pref under
    /// keyPlefsGun equals keyBuyGun, or when unlockItem is set.
    /// </summary>
    [Serializable]
    public class WeaponSelection {
        
        public int price;
        public string keyPlefsGun;
        public string keyBuyGun;
        public string name;
        public float powerValue;
        public float capacityValue;
        public float accuracyValue;
        public bool unlockItem;
        public string description;
        public string rechargeRate;

        
    }

    /// <summary>
    /// The first instance to wake keeps this; later ones leave it unchanged.
    /// </summary>
    public static WeaponSelectionController Instance;

    public WeaponSelectionController.WeaponSelection[] weaponSelection;

    public Text name;
    public Text rechargeRateText;
    
    public Image powerFill;
    
    public Text powerValue;
    
    public Image capacityFill;
    
    public Text capacityValue;
    
    public Image accuracyFill;
    
    public Text accuracyValue;
    
    public Button buyButton;
    
    public Text priceLabel;


    public Button selectButton;

    public GameObject selectWeapon;
    
    /// <summary>
    /// Index into weaponSelection. It starts at 0, so the array needs at least one entry before
    /// Update runs.
    /// </summary>
    private int currentWeapon;
    
    /// <summary>
    /// The displayed stat values, stepped toward their targets in Update.
    /// </summary>
    private float power;
    
    private float capacity;
    
    private float accuracy;


   

    private void Awake () {
        if (WeaponSelectionController.Instance == null) {
            WeaponSelectionController.Instance = this;
        }
    }

    private void OnEnable () {
        ScrollSnapRect.scrollWeaponEvent.AddListener(new UnityEngine.Events.UnityAction<int>(this.SetDisc));
        this.buyButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBuyGunButton_Click));
        this.selectButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnSelectButton_Click));
    }

    private void OnDisable () {
        // A new delegate for the same instance and method compares equal, so RemoveListener
        // detaches the one added in OnEnable.
        ScrollSnapRect.scrollWeaponEvent.RemoveListener(new UnityEngine.Events.UnityAction<int>(this.SetDisc));
        this.buyButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnBuyGunButton_Click));
        this.selectButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnSelectButton_Click));
    }
    
    /// <summary>
    /// Saves currentWeapon as the equipped gun, then refreshes the buttons.
    /// </summary>
    private void OnSelectButton_Click () {
        BraviLinetting.SetGun(this.currentWeapon);
        this.ShowButton();
    }
    
    private void OnBuyGunButton_Click () {
        // With 500 money and a price of 300, this records the purchase, sets money to 200, equips
        // the weapon and calls Voronki.WeaponBought. With 200 money, FallEvent runs instead.
        if (BraviLinetting.Money >= this.weaponSelection[this.currentWeapon].price) {
            BraviLinetting.SetBuyWeaponst(this.weaponSelection[this.currentWeapon].keyPlefsGun, this.weaponSelection[this.currentWeapon].keyBuyGun);
            int money = BraviLinetting.Money;
            BraviLinetting.SetMoney(money -= this.weaponSelection[this.currentWeapon].price);
            this.UnlockWeapon();
            this.ShowButton();
            Voronki.WeaponBought(currentWeapon);
            return;
        }
        this.FallEvent();
    }

   /// <summary>
   /// Records the purchase of entry 2 without checking or taking money.
   /// </summary>
   public void BuySpesialWeapon()
    {
        BraviLinetting.SetBuyWeaponst(this.weaponSelection[2].keyPlefsGun, this.weaponSelection[2].keyBuyGun);
        this.UnlockWeapon();
        this.ShowButton();
        Voronki.WeaponBought(2);
    }
    
    /// <summary>
    /// Runs when there is not enough money: plays a sound, animates the coin label and opens the
    /// store through the menu.
    /// </summary>
    private void FallEvent () {
        SoundPlayer.Instance.Play("no", 1f);
        BHCoinLabel.instance.PlayTween();
        TemplateMenuUI.Instance.OnInAppButton_Click();
    }
    
    private void UnlockWeapon () {
        SoundPlayer.Instance.Play("reload_rifle", 1f);
        this.OnSelectButton_Click();
        Notification.Instance.ShowNumberMessage();
    }
    
    /// <summary>
    /// An owned weapon hides the buy button and shows either the select button or the equipped
    /// marker. An unowned one shows the buy button with a label such as "&lt;buy&gt;: 300G".
    /// </summary>
    private void ShowButton () {
        if (BraviLinetting.GetBuyWeaponst(this.weaponSelection[this.currentWeapon].keyPlefsGun) == this.weaponSelection[this.currentWeapon].keyBuyGun || this.weaponSelection[this.currentWeapon].unlockItem) {
            this.buyButton.gameObject.SetActive(false);
            if (BraviLinetting.Gun != this.currentWeapon) {
                this.selectButton.gameObject.SetActive(true);
                this.selectWeapon.gameObject.SetActive(false);
                return;
            }
            this.selectButton.gameObject.SetActive(false);
            this.selectWeapon.gameObject.SetActive(true);
            return;
        }
        else {
            this.buyButton.gameObject.SetActive(true);
            this.selectButton.gameObject.SetActive(false);
            this.selectWeapon.gameObject.SetActive(false);
            this.priceLabel.text = Localizator.GetString("buy") + ": " + this.weaponSelection[this.currentWeapon].price.ToString() + "G";
        }
    }
    
    /// <summary>
    /// Scroll-snap listener. Names stay blank until Localizator is ready.
    /// </summary>
    public void SetDisc (int value) {
        this.currentWeapon = value;
        if (Localizator.isInited) {
            this.name.text = Localizator.GetString(this.weaponSelection[this.currentWeapon].name);
                this.rechargeRateText.text = Localizator.GetString(this.weaponSelection[this.currentWeapon].rechargeRate);
            this.ShowButton();
                return;
        }
        this.name.text = string.Empty;
            this.rechargeRateText.text = string.Empty;
        this.ShowButton();
    }
    
    /// <summary>
    /// Each frame moves every shown stat one unit toward its target, so going from 0 to 80 takes 80
    /// frames. Fill is value/100 for power and accuracy and value/10 for capacity, rounded to one
    /// decimal; power 47 gives 0.5.
    /// </summary>
    private void Update () {
        if (this.power != this.weaponSelection[this.currentWeapon].powerValue) {
            this.power = Mathf.MoveTowards(this.power, this.weaponSelection[this.currentWeapon].powerValue, 1f);
            this.powerFill.fillAmount = Convert.ToSingle(Math.Round((double)(this.power / 100f), 1));
            this.powerValue.text = this.power.ToString();
        }
        if (this.capacity != this.weaponSelection[this.currentWeapon].capacityValue) {
            this.capacity = Mathf.MoveTowards(this.capacity, this.weaponSelection[this.currentWeapon].capacityValue, 1f);
            this.capacityFill.fillAmount = Convert.ToSingle(Math.Round((double)(this.capacity / 10f), 1));
            this.capacityValue.text = this.capacity.ToString();
        }
        if (this.accuracy != this.weaponSelection[this.currentWeapon].accuracyValue) {
            this.accuracy = Mathf.MoveTowards(this.accuracy, this.weaponSelection[this.currentWeapon].accuracyValue, 1f);
            this.accuracyFill.fillAmount = Convert.ToSingle(Math.Round((double)(this.accuracy / 100f), 1));
            this.accuracyValue.text = this.accuracy.ToString();
        }
    }
}
