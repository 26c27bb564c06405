/*
 * Drives the location map screen, where each Location entry pairs a stored unlock value with its
 * own controls and shows a cover and buy button until that location is bought. Start reads prefs,
 * adds the next-mission listeners, and has UnlockMap sort every location into locked or unlocked.
 * UnlockMap then refreshes the next-mission controls and checks the all-locations achievement. A
 * buy click spends money, stores the location's key and runs UnlockMap again, so the whole screen
 * is rebuilt after each purchase. MapChanged events only refresh the next-mission controls.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;

public class BHLevelSelectionPanel : MonoBehaviour {

    [Serializable]
    public class Location {
        public GameObject nextButton; // кнопка следующей миссии
        public GameObject next; // фото следующей миссии
        public GameObject buyButton; // кнопка покупки доступа к миссии
        public GameObject castle; // заслонка карты
        public GameObject starsPanel; // панель количества звезд
        public int price; // цена за снятие заслонки
        public UnityEngine.UI.Text pliceLabel; // ценник
        public string keyPlefsMap; // ключ префа для разблокировки карты
        public string keyBuyMap; // версионный ключ карты
        public bool unlockItem; // анлок по предмету
    }

    /// <summary>
    /// Array position is the map index, since ShowNextButton compares position i with
    /// BraviLinetting.Map.
    /// </summary>
    public Location[] location;

    void Awake () {
        // Subscribed in Awake and released in OnDestroy.
        BraviLinetting.MapChanged += ShowNextButton;
	}

    void OnDestroy() {
        BraviLinetting.MapChanged -= ShowNextButton;
    }

    void Start() {
        // Prefs are read before the first GetBuyMap comparison made in CheckLocedLocation.
        BraviLinetting.ReadPrefs();
        CheckLocedLocation();
        // Listeners are added here, once per Start; ShowNextButton only changes which of these
        // buttons are visible.
        OnFunctionNextButton();
    }

    public void CheckLocedLocation() {
        UnlockMap();
    }

    public void UnlockMap() {
        for (int i = 0; i < location.Length; i++) {
            // A location counts as bought only when its stored value equals keyBuyMap exactly; any
            // other stored value locks it.
            if (BraviLinetting.GetBuyMap(location[i].keyPlefsMap) == location[i].keyBuyMap) {
                MapUnloked(i);
            }
            else {
                MapLoked(i);
            }

            // unlockItem overrides the check above: MapLoked may already have run for this index
            // and set its price label and buy listener, but the cover and buy button still end up
            // hidden.
            if (location[i].unlockItem) {
                MapUnloked(i);
            }
        }
        ShowNextButton();
        AchivementCheck();
    }

    private void AchivementCheck() {
        int count = 0;
        for (int i = 0; i < location.Length; i++)
        {
            if (BraviLinetting.GetBuyMap(location[i].keyPlefsMap) == location[i].keyBuyMap
                || location[i].unlockItem) {
                count++;
                // The event fires when the counter reaches the array length, which happens only if
                // every location is open; with three locations it fires on the third. An empty
                // array never fires it.
                if (count == location.Length){
                    AchivementsControll.instance.Event("openLocation", 3);
                }
            }
        }
    }

    private void MapUnloked(int index) {
        location[index].castle.SetActive(false);
        location[index].buyButton.SetActive(false);
    }

    private void MapLoked(int index) {
        location[index].castle.SetActive(true);
        location[index].buyButton.SetActive(true);
        location[index].pliceLabel.text = "" + location[index].price;
        var b = location[index].buyButton.GetComponent<UnityEngine.UI.Button>();
        // Clearing first keeps a single buy handler per button, because UnlockMap runs again after
        // every purchase.
        b.onClick.RemoveAllListeners();
        // index is a method parameter, so each lambda keeps its own location index.
        b.onClick.AddListener(() => OnBuyMapButton_Click(index));
    }

    private void ShowNextButton() {
        for (int i = 0; i < location.Length; i++) {
            // Next-mission controls are shown only for the location at the current map index, and
            // only when it is bought or unlocked by item; every other location has them hidden.
            if (BraviLinetting.GetBuyMap(location[i].keyPlefsMap) == location[i].keyBuyMap && i == BraviLinetting.Map
                || location[i].unlockItem && i == BraviLinetting.Map) {
                if (location[i].nextButton) {
                    location[i].nextButton.SetActive(true);
                }
                if (location[i].next) {
                    location[i].next.SetActive(true);
                }
            }
            else {
                if (location[i].nextButton) {
                    location[i].nextButton.SetActive(false);
                }
                if (location[i].next) {
                    location[i].next.SetActive(false);
                }
            }
        }
    }

    private void OnFunctionNextButton() {
        for (int i = 0; i < location.Length; i++) {
            location[i].nextButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => OnMissionSelectionButton_Click(i));
            location[i].next.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => OnMissionSelectionButton_Click(i));
        }
    }

    private void OnBuyMapButton_Click(int index) {
        // Equal money is enough: with 300 money and a price of 300, the buy succeeds and leaves 0.
        if (BraviLinetting.Money >= location[index].price) {
            BraviLinetting.SetBuyMap(location[index].keyPlefsMap, location[index].keyBuyMap);
            var m = BraviLinetting.Money;
            BraviLinetting.SetMoney(m -= location[index].price);
            SoundPlayer.Instance.Play("reload_rifle", 1f);
            // Rebuilding hides the bought location's cover and checks the achievement again.
            UnlockMap();
        }
        else FallEvent();
    }

    private void OnMissionSelectionButton_Click(int index) {
        TemplateSelectionUI.instance.OnMissionButton_Click();
    }

    private void FallEvent() {
        SoundPlayer.Instance.Play("no", 1f);
        BHCoinLabel.instance.PlayTween();
    }

}
