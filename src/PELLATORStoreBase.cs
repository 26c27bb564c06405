using System;
using UnityEngine;

/// <summary>
/// Base of the store backends (fake, Amazon, Unity IAP). A backend reports back through
/// Initialized / InitializeFailed and Purchase / PurchaseFailed; Buy keeps the caller's callbacks
/// for the purchase under way. Only Purchase makes a non-consumable owned.
/// </summary>
public abstract class PELLATORStoreBase
{
    protected bool isPurchasing;

    private DDDItemBase pending;
    private Action<DDDItemBase> done, fail;

    public abstract void Init(DDDItemBase[] items);

    public virtual void Buy(DDDItemBase item, Action<DDDItemBase> done, Action<DDDItemBase> fail)
    {
        pending = item;
        this.done = done;
        this.fail = fail;
    }

    /// <summary>
    /// A backend without restoring restores nothing.
    /// </summary>
    public virtual bool Restore()
    {
        return false;
    }

    protected void Initialized()
    {
        DDDStoreManager.Instance.inited = true;
        Debug.Log("[DDDSTORE]: initialized");
    }

    protected void InitializeFailed()
    {
        DDDStoreManager.Instance.inited = false;
        Debug.Log("[DDDSTORE]: initialization failed");
    }

    /// <summary>
    /// The store took the payment (or restored the item). The done callback runs only for the item
    /// that Buy is waiting on; an unknown item is logged and given to no one.
    /// </summary>
    protected void Purchase(DDDItemBase item)
    {
        isPurchasing = false;
        if (item == null)
        {
            Debug.LogWarning("[DDDSTORE]: purchase of an unknown item");
            return;
        }
        Debug.Log("[DDDSTORE]: purchased " + item.id);
        if (item is DDDItemNonconsumable)
        {
            item.bought = true;
        }
        if (item == pending)
        {
            Action<DDDItemBase> callback = done;
            Clear();
            if (callback != null)
                callback(item);
        }
    }

    /// <summary>
    /// A failure the store cannot name (null) is taken as the failure of the purchase under way.
    /// </summary>
    protected void PurchaseFailed(DDDItemBase item)
    {
        isPurchasing = false;
        Debug.Log("[DDDSTORE]: purchase failed " + (item != null ? item.id : "(unknown)"));
        if (pending != null && (item == null || item == pending))
        {
            DDDItemBase failed = pending;
            Action<DDDItemBase> callback = fail;
            Clear();
            if (callback != null)
                callback(failed);
        }
    }

    private void Clear()
    {
        pending = null;
        done = null;
        fail = null;
    }
}
