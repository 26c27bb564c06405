using UnityEngine;

/// <summary>
/// The in-app store: the coin packs and the one-time items set in the scene, sold through a backend
/// picked at start (the fake store in the editor, Amazon on an Amazon build, else Unity IAP). Kept
/// across scene loads; a second manager removes itself. An item is owned only after the backend
/// reports a purchase or a restore.
/// </summary>
public class DDDStoreManager : MonoBehaviour
{
    public static DDDStoreManager Instance;

    public bool amazonBuild;
    public DDDItemConsumable[] consumables = new DDDItemConsumable[0];
    public DDDItemNonconsumable[] nonconsumables = new DDDItemNonconsumable[0];

    /// <summary>
    /// True once the backend has answered with the product list.
    /// </summary>
    public bool inited { get; internal set; }

    private PELLATORStoreBase store;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        if (Application.isEditor)
            store = new PELLATORStoreFake();
        else if (amazonBuild)
            store = new PELLATORStoreAmazon();
        else
            store = new PELLATORStoreUIAP();

        DDDItemBase[] items = new DDDItemBase[consumables.Length + nonconsumables.Length];
        consumables.CopyTo(items, 0);
        nonconsumables.CopyTo(items, consumables.Length);
        store.Init(items);
    }

    /// <summary>
    /// Matches the store id, or the Amazon SKU the Amazon store answers with; null when none does.
    /// </summary>
    public DDDItemBase FindItemByID(string id)
    {
        if (string.IsNullOrEmpty(id))
            return null;
        foreach (DDDItemBase item in consumables)
            if (item != null && (item.id == id || item.idAmazon == id))
                return item;
        foreach (DDDItemBase item in nonconsumables)
            if (item != null && (item.id == id || item.idAmazon == id))
                return item;
        return null;
    }

    /// <summary>
    /// Hands the purchase to the backend, which calls done or fail; fails at once while the store is
    /// not ready.
    /// </summary>
    public void BuyItem(DDDItemBase item, System.Action<DDDItemBase> done, System.Action<DDDItemBase> fail)
    {
        if (item == null)
        {
            Debug.LogError("[DDDSTORE]: no such item");
            return;
        }
        if (!inited)
        {
            Debug.Log("[DDDSTORE]: store not ready, cannot buy " + item.id);
            if (fail != null)
                fail(item);
            return;
        }
        store.Buy(item, done, fail);
    }

    /// <summary>
    /// Asks the backend for the owned items, which it marks bought as it reports them.
    /// </summary>
    public bool Restore()
    {
        if (!inited)
            return false;
        return store.Restore();
    }

    public void UpdateItemInformation(DDDItemBase item, string title, string description, string price)
    {
        if (item == null)
            return;
        item.Title = title;
        item.description = description;
        item.price = price;
    }
}
