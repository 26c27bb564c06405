/*
 * Polls money each frame against every item. The first time money reaches an item's price, it
 * spawns a notification from a template and stores a persistent flag so that item is not announced
 * again. Spawned notifications and their item indices are kept in two parallel lists, which are
 * used to enable each buy button only while its item is affordable. Buying unlocks a weapon or
 * map, deducts the price, plays a sound and removes the notification.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationPurchase : MonoBehaviour
{
    public GameObject root;
    public GameObject itemTemp;
    public Items[] items;

    public List<GameObject> itemsObj = new List<GameObject>();

    /// <summary>
    /// ind[i] is the item index for itemsObj[i]; Exit removes from both at the same position so the
    /// pairing stays aligned.
    /// </summary>
    public List<int> ind = new List<int>();

    public int Money { get { return BraviLinetting.Money; } set { BraviLinetting.SetMoney(value); } }

    public bool test;
    [System.Serializable]
    public class Items
    {
        public Sprite icon;
        public string title;
        public int price;
        public bool gun;
        public bool map;
        public string namePlefs;
        public string key;
        /// <summary>
        /// The flag is keyed by title, so items that share a title share one flag.
        /// </summary>
        public bool Show { get { return PlayerPrefsHelper.GetBool(title); } set { PlayerPrefsHelper.SetBool(title, value); } }
    }

    void Update()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (Money >= items[i].price)
            {
                // For example, with price 100 and money rising from 90 to 120, the next frame
                // shows the message once. A later drop below 100 and rise again does not show it
                // again.
                if (!items[i].Show)
                {
                    ShowMessage(i);
                    items[i].Show = true;
                }
            }
        }


        for (int i = 0; i < itemsObj.Count; i++)
        {
            if (Money >= items[ind[i]].price)
            {
                // This is the first Button under the notification, the same one ShowMessage wires
                // to Buy.
                itemsObj[i].GetComponentInChildren<Button>().interactable = true;
            }
            else
            {
                itemsObj[i].GetComponentInChildren<Button>().interactable = false;
            }
        }
    }

    void ShowMessage(int index)
    {
        var obj = Instantiate(itemTemp, itemTemp.transform.position, itemTemp.transform.rotation);
        obj.transform.parent = root.transform;
        obj.transform.localScale = itemTemp.transform.localScale;
        itemsObj.Add(obj);
        ind.Add(index);
        // Find looks only at direct children by name; a missing child is skipped below rather than
        // failing.
        Transform exit = obj.transform.Find("Exit");
        Transform icon = obj.transform.Find("Icon");
        Transform title = obj.transform.Find("Title");
        Transform price = obj.transform.Find("Price");
        Transform buy = obj.transform.Find("Buy");


        if (exit)
        {
            exit.GetComponent<Button>().onClick.AddListener(() => Exit(obj));
        }
        if (icon)
        {
            icon.GetComponent<Image>().sprite = items[index].icon;
        }
        if (title)
        {
            title.GetComponent<Text>().text = items[index].title;
        }
        if (price)
        {
            price.GetComponent<Text>().text = items[index].price.ToString();
        }

        var btn = obj.GetComponentInChildren<Button>();
        // The lambda captures this item's index and notification object, so each button buys its
        // own item.
        btn.onClick.AddListener(() => Buy(index, obj));
        obj.SetActive(true);



    }

    public void Buy(int index, GameObject g)
    {
        // Money is checked again at click time, since it may have changed since the button was
        // enabled.
        if (BraviLinetting.Money >= items[index].price)
        {
            // If both gun and map are set, only the weapon purchase runs.
            if (items[index].gun)
                BraviLinetting.SetBuyWeaponst(items[index].namePlefs, items[index].key);
            else if (items[index].map)
            {
                BraviLinetting.SetBuyMap(items[index].namePlefs, items[index].key);
                BHLevelSelectionPanel panel = (BHLevelSelectionPanel)FindObjectOfType(typeof(BHLevelSelectionPanel));
                if (panel != null)
                {
                    panel.UnlockMap();
                }
            }
            int money = BraviLinetting.Money;
            // For example, 350 money and a price of 200 leave 150.
            BraviLinetting.SetMoney(money - items[index].price);
            SoundPlayer.Instance.Play("reload_rifle", 1);
            Exit(g);

        }
    }

    private void Exit(GameObject g)
    {
        // IndexOf returns -1 for an object no longer in the list, and the guard skips the index
        // removal then.
        int position = itemsObj.IndexOf(g);
        if (position >= 0)
            ind.RemoveAt(position);
        itemsObj.Remove(g);
        Destroy(g);
    }
}
