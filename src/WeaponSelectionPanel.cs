/*
 * Drives the weapon shop screen. A weapon counts as owned when its stored purchase string equals
 * keyBuyGun, or when unlockItem is set. Clicking a weapon shows its model and selects it through
 * BraviLinetting.SetGun. This raises GunChanged, which ShowButton handles by swapping buy and
 * start buttons and refreshing prices. Buying charges the selected gun's price and saves
 * ownership. Each frame, stat bars ease toward the selected weapon's power, accuracy and capacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSelectionPanel : MonoBehaviour {	
	[System.Serializable]
	public class WeaponSelect{
		public string name;
		public int price;
		public string keyPlefsGun;
		public string keyBuyGun;
		public float pawer;
		public float capacity;
		public float accuracy;
		public bool unlockItem;
		public GameObject weapon;
		public GameObject chooser;
		public GameObject bought;
		public Button weaponButton;
		public Text priceText;
		public Text nameText;
	}
    [System.Serializable]
    public class Parameters{
        public Image Ipawer;
        public Image Icapacity;
        public Image Iaccuracy;
        public Text Tpawer;
        public Text Tcapacity;
        public Text Taccuracy;
    }
	
	/// <summary>
	/// Indexed by BraviLinetting.Gun, so the saved gun index must stay below this array's length.
	/// </summary>
	public WeaponSelect[] weaponSelect;
    public Parameters parameters;
	public GameObject buyButton;
    public GameObject startButton;
	public Text priceLabel;
	public Text name;
	public float speedUpdateParameter;

    /// <summary>
    /// ShowButton runs here before Start, so BraviLinetting.Gun must already hold a valid index
    /// when the panel is enabled.
    /// </summary>
    private void OnEnable(){
        ShowButton();
        BraviLinetting.GunChanged += ShowButton;
    }
	
	// Use this for initialization
	void Start () {
		buyButton.GetComponent<Button>().onClick.AddListener(() => OnBuyGunButton_Click());

		for(int i = 0 ; i<weaponSelect.Length;++i){
			// A for loop shares one variable across iterations, so a copy is needed here. Without
			// it, every button would select the final index.
			int index = i;
			weaponSelect[i].weaponButton.onClick.AddListener(() => ChooseWeapon(index));
			weaponSelect[i].nameText.text = weaponSelect[i].name;
			if(BraviLinetting.GetBuyMap(weaponSelect[i].keyPlefsGun)==weaponSelect[i].keyBuyGun || weaponSelect[i].unlockItem == true)
				weaponSelect[i].priceText.gameObject.SetActive(false);
			else
				weaponSelect[i].priceText.text = ""+weaponSelect[i].price;
		}

		// Restores the saved selection. SetGun also re-saves it and raises GunChanged, which
		// refreshes the buttons.
		ChooseWeapon(BraviLinetting.Gun);
	}
	
	void Update(){
        //Pawer
        if(parameters.Ipawer.fillAmount != weaponSelect[BraviLinetting.Gun].pawer/100f){
            // Each frame moves the bar by at most speedUpdateParameter, regardless of frame time.
            // A power of 75 targets a fill of 0.75, and the label shows the truncated fill×100.
            parameters.Ipawer.fillAmount = Mathf.MoveTowards(parameters.Ipawer.fillAmount,weaponSelect[BraviLinetting.Gun].pawer/100f,speedUpdateParameter);
            float f = parameters.Ipawer.fillAmount*100f;
            parameters.Tpawer.text = ""+(int)f;
        }
        //Accuracy
        if(parameters.Iaccuracy.fillAmount != weaponSelect[BraviLinetting.Gun].accuracy/10f){
            parameters.Iaccuracy.fillAmount = Mathf.MoveTowards(parameters.Iaccuracy.fillAmount,weaponSelect[BraviLinetting.Gun].accuracy/100f,speedUpdateParameter);
            float f = parameters.Iaccuracy.fillAmount*100f;
            parameters.Taccuracy.text = ""+(int)f;
        }
        //Capacity
        if(parameters.Icapacity.fillAmount != weaponSelect[BraviLinetting.Gun].capacity/10f){
            // Capacity uses a 0–10 scale, so the bar targets capacity/10 and the label shows
            // fill×10.
            parameters.Icapacity.fillAmount = Mathf.MoveTowards(parameters.Icapacity.fillAmount,weaponSelect[BraviLinetting.Gun].capacity/10f,speedUpdateParameter);
            float f = parameters.Icapacity.fillAmount*10f;
            parameters.Tcapacity.text = ""+(int)f;
        }
	}
	
	/// <summary>
	/// Always buys the currently selected gun, not a weapon passed in.
	/// </summary>
	void OnBuyGunButton_Click() {
		if(BraviLinetting.Money >= weaponSelect[BraviLinetting.Gun].price){
			BraviLinetting.SetBuyWeaponst(weaponSelect[BraviLinetting.Gun].keyPlefsGun,weaponSelect[BraviLinetting.Gun].keyBuyGun);
			int a = BraviLinetting.Money;
			// With 500 money and a price of 300, this saves 200 and raises MoneyChanged.
			BraviLinetting.SetMoney(a-=weaponSelect[BraviLinetting.Gun].price);
			// SetMoney does not raise GunChanged, so the buttons are refreshed directly here.
			UnlockWeapon();
		}else{
			FallEvent();
		}
	}

	void FallEvent() {
		// Plays a refusal sound and animates the coin label when money is short.
		SoundPlayer.Instance.Play("no", 1f);
		BHCoinLabel.instance.PlayTween();
	}
	
	void UnlockWeapon() {
		ShowButton();
		SoundPlayer.Instance.Play("reload_rifle", 1f);
	}
	
	void ShowButton () {
		if(BraviLinetting.GetBuyMap(weaponSelect[BraviLinetting.Gun].keyPlefsGun)==weaponSelect[BraviLinetting.Gun].keyBuyGun || weaponSelect[BraviLinetting.Gun].unlockItem == true){
			buyButton.SetActive(false);
			startButton.SetActive(true);
		}else{
			buyButton.SetActive(true);
			startButton.SetActive(false);
			priceLabel.text = ""+weaponSelect[BraviLinetting.Gun].price;

		}
		// Every entry is rechecked, so price tags and bought markers stay correct after any
		// purchase.
		for(int i = 0 ; i<weaponSelect.Length;++i){
			if(BraviLinetting.GetBuyMap(weaponSelect[i].keyPlefsGun)==weaponSelect[i].keyBuyGun || weaponSelect[i].unlockItem == true){
				weaponSelect[i].priceText.gameObject.SetActive(false);
				weaponSelect[i].bought.SetActive(true);
			}else{
				weaponSelect[i].priceText.text = ""+weaponSelect[i].price;
				weaponSelect[i].bought.SetActive(false);
			}
		}
		name.text = weaponSelect[BraviLinetting.Gun].name;
	}

	void ChooseWeapon(int index) {
		for(int i = 0; i<weaponSelect.Length; i++){
			if(i == index){
				weaponSelect[i].weapon.SetActive(true);
				weaponSelect[i].chooser.SetActive(true);
			}else{
				weaponSelect[i].weapon.SetActive(false);
				weaponSelect[i].chooser.SetActive(false);			
			}
		}
		// Persists the selection and raises GunChanged, which triggers ShowButton while the panel
		// is enabled.
		BraviLinetting.SetGun(index);
	}
	
	void ShowWeapon() {

	}
	
    /// <summary>
    /// Matches the subscription in OnEnable, so repeated enabling never stacks handlers.
    /// </summary>
    private void OnDisable(){
        BraviLinetting.GunChanged -= ShowButton;
    }
}
