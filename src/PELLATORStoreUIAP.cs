using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class PELLATORStoreUIAP : PELLATORStoreBase, IStoreListener
{
    private IStoreController m_StoreController;          // The Unity Purchasing system.
    private IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    private IAppleExtensions m_AppleExtensions;


    public PELLATORStoreUIAP()
    {

    }

    public override void Init(DDDItemBase[] items)
    {


        var asset_db = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //I forloop this so I can easily implmenet changes in one singular location on publish
        foreach (DDDItemBase i in items)
        {
            // Only items with a Google Play id are registered. For the others, WithID in Buy finds
            // nothing and the purchase is refused.
            if (i.idGooglePlay != string.Empty)
            {
                asset_db.AddProduct(i.id, i.type, new IDs()
                {
                    {i.idGooglePlay,"GooglePlay"}
                });
                //adding publisher key for googleplay or other verification store.
                asset_db.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
            }
        }
        UnityPurchasing.Initialize(this, asset_db);
    }
    public override void Buy(DDDItemBase i, Action<DDDItemBase> c, Action<DDDItemBase> f)
    {
        // Only one purchase may run at a time. Further calls return without invoking the
        // callbacks.
        if (isPurchasing)
        {
            return;
        }

        isPurchasing = true;
        base.Buy(i, c, f);

        Product product = m_StoreController.products.WithID(i.id);

        // If the look up found a product for this device's store and that product is ready to be sold ... 
        if (product != null && product.availableToPurchase)
        {
            Debug.Log("[DDDSTORE]: initiating purchase of " + product.definition.id);
            m_StoreController.InitiatePurchase(product);

        }
        else
        {
            // ... report the product look-up failure situation  
            Debug.LogError("[DDDSTORE]: cant buy product");
            // Cleared here, in ProcessPurchase and in OnPurchaseFailed, so a new purchase can
            // start.
            isPurchasing = false;
        }
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The base class is told of the failure first. The rest only logs the reason.
        InitializeFailed();
        Debug.Log("[DDDSTORE]: Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("[DDDSTORE]: Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("[DDDSTORE]: Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("[DDDSTORE]: No products available for purchase!");
                break;
        }
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        //when this event is fired the item has already been bought, we need to set the buy keys
        base.Purchase(DDDStoreManager.Instance.FindItemByID(e.purchasedProduct.definition.id));
        // Returning Complete tells Unity IAP the item is delivered, so it is not offered again as
        // pending.
        isPurchasing = false;
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        isPurchasing = false;
        PurchaseFailed(DDDStoreManager.Instance.FindItemByID(i.definition.id));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Initialized runs before titles and prices are copied in.
        Initialized();


        foreach (Product p in controller.products.all)
        {
            // Products the store cannot sell keep their current details.
            if (p.availableToPurchase)
            {
                DDDStoreManager.Instance.UpdateItemInformation(DDDStoreManager.Instance.FindItemByID(p.definition.id), p.metadata.localizedTitle, p.metadata.localizedDescription, p.metadata.localizedPriceString);
            }
        }

    }
    void OnDeferred(Product item)
    {
        Debug.Log("[DDDSTORE]: Purchase deferred: " + item.definition.id);
    }


    public override bool Restore()
    {
        bool result = false;
        m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(
            (bool r) =>
            {
                if (r)
                {
                    // This does not mean anything was restored,
                    // merely that the restoration process succeeded.
                    result = true;
                    Debug.Log("[DDDSTORE]: restoration process succeeded");
                }
                else
                {
                    // Restoration failed.
                    result = false;
                    Debug.Log("[DDDSTORE]: restoration failed");
                }
            });

        return result;

    }



}
