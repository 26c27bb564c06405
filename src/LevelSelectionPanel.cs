/*
 * Drives the location selection screen. Each Location shows a buy button with its price when
 * locked, plus a star count and progress read from its mission panel. UnlockMap refreshes all
 * locations, saves each star total under "AllStart" plus the index and hides the mission panels;
 * it runs 0.1 seconds after Start and again after a purchase. Buying deducts money and stores the
 * ownership key, while selecting stores the map index and hands over to TemplateMenuUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionPanel : MonoBehaviour
{
    [System.Serializable]
    public class Location
    {
        public GameObject buyButton;
        public int price;
        public Text pliceLabel;
        public Text stars;
        public Text progress;
        public string keyPlefsMap;
        public string keyBuyMap;
        public bool unlockItem;
        public BHMissionPanelControll winterMissionPanelControll;
        public string key;
    }
    public Location[] location;

    public Text locationName;

    #region Unity methods
    void Start()
    {
        BraviLinetting.ReadPrefs();
        // The refresh is scheduled 0.1 seconds after Start instead of running inside it.
        Invoke("UnlockMap", 0.1f);
    }
    #endregion

    #region My methods
    public void UnlockMap()
    {
        for (int i = 0; i < location.Length; i++)
        {
            if (BraviLinetting.GetBuyMap(location[i].keyPlefsMap) == location[i].keyBuyMap)
            { 
                MapUnloked(i); 
            }
            else
            { 
                MapLoked(i);
            }

            // unlockItem unlocks the map whatever the stored key says, overriding a locked result
            // from the check above.
            if(location[i].unlockItem)
            {
                MapUnloked(i);
            }

            float starsF = location[i].winterMissionPanelControll.stars;
            location[i].stars.text = starsF.ToString();

            // Progress is stars out of 25, rounded to a whole percent; for example, 12 stars gives
            // 48% and 13 gives 52%, and more than 25 stars gives over 100%.
            float percent = Mathf.Round(starsF * 100 / 25f);
            location[i].progress.text = percent.ToString() + "%";

            PlayerPrefsHelper.SetInt("AllStart" + i, (int)starsF);
            location[i].winterMissionPanelControll.gameObject.SetActive(false);
        }

        AchivementCheck();
    }

    private void AchivementCheck()
    {
        int counter = 0;

        for (int i = 0; i < location.Length; i++)
        {
            if (BraviLinetting.GetBuyMap(location[i].keyPlefsMap) == location[i].keyBuyMap || location[i].unlockItem)
            {
                counter++;

                // The counter reaches location.Length only when every location counts as owned,
                // and the achievement event then fires on each UnlockMap call.
                if(counter == location.Length)
                {
                    AchivementsControll.instance.Event("openLocation", 3);
                }
            }
        }
    }

    void MapUnloked(int index)
    {
        location[index].buyButton.SetActive(false);
    }

    void MapLoked(int index)
    {
        location[index].buyButton.SetActive(true);
        location[index].pliceLabel.text = location[index].price.ToString();
    }
    
    public void OnBuyMapButton_Click(int index)
    {
        // Money equal to the price is enough; after buying, UnlockMap reruns to refresh every
        // location and recheck the achievement.
        if (BraviLinetting.Money >= location[index].price)
        {
            BraviLinetting.SetBuyMap(location[index].keyPlefsMap, location[index].keyBuyMap);
            int t = BraviLinetting.Money;
            BraviLinetting.SetMoney(t -= location[index].price);
            SoundPlayer.Instance.Play("reload_rifle", 1f);
            UnlockMap();
        }
        else
        {
            FallEvent();
        }
    }

    public void OnMissionSelectionButton_Click(int index)
    {
        // The index is stored as the chosen map before the menu moves on.
        BraviLinetting.SetMap(index); 
        locationName.text = Localizator.GetString(location[index].key);
        TemplateMenuUI.Instance.OnSelectButton_Click();
    }

    void FallEvent()
    {
        SoundPlayer.Instance.Play("no", 1f);
        BHCoinLabel.instance.PlayTween();
        TemplateMenuUI.Instance.OnInAppButton_Click();
    }
    #endregion
}
