/*
 * Connects the store layer to Amazon in-app purchasing. Init registers three response listeners,
 * then requests past purchases and product details for each item's Amazon SKU. Results arrive
 * later through the listeners. These update item text and prices, mark the store initialized,
 * complete or fail purchases, and set the bought flag on nonconsumable items. Init must run before
 * Buy or Restore, which use the service it stores.
 */
using com.amazon.device.iap.cpt;
using UnityEngine;
using System.Collections.Generic;
using System;
public class PELLATORStoreAmazon : PELLATORStoreBase
{
    IAmazonIapV2 service;

    public PELLATORStoreAmazon()
    {

    }
    public override void Init(DDDItemBase[] items)
    {
        service = AmazonIapV2Impl.Instance;
        service.AddPurchaseResponseListener(EventHandler);
        service.AddGetProductDataResponseListener(EventHandlerGetProductData);
        service.AddGetPurchaseUpdatesResponseListener(EventHadlerRestorePurchases);

        // Reset true requests the full purchase history instead of only the changes since the last
        // query.
        ResetInput rInput = new ResetInput();
        rInput.Reset = true;
        RequestOutput restOutput = service.GetPurchaseUpdates(rInput);

        SkusInput skuInput = new SkusInput();
        skuInput.Skus = new List<string>();
        foreach (DDDItemBase item in items)
        {
            skuInput.Skus.Add(item.idAmazon);
        }
        RequestOutput reqOutput = service.GetProductData(skuInput);
        Debug.Log("[DDDSTORE]: product data request id=" + reqOutput.RequestId);
    }
    public override void Buy(DDDItemBase i, Action<DDDItemBase> c, Action<DDDItemBase> f)
    {
        base.Buy(i, c, f);

        SkuInput skuInput = new SkuInput();
        skuInput.Sku = i.idAmazon;

        RequestOutput reqOutput = service.Purchase(skuInput);
        Debug.Log("[DDDSTORE]: purchasing SKU=" + i.idAmazon + " request id=" + reqOutput.RequestId);
    }

    public void EventHandler(PurchaseResponse response)
    {
        Debug.Log("[DDDSTORE]: Purchase complete request id=" + response.RequestId + " status=" + response.Status + " sku=" + response.PurchaseReceipt.Sku);
        // Only the exact status "SUCCESSFUL" counts; every other status is handled as a failure.
        if (response.Status == "SUCCESSFUL")
        {
            Purchase(DDDStoreManager.Instance.FindItemByID(response.PurchaseReceipt.Sku));
            // Fulfillment is reported to Amazon after Purchase has granted the item locally.
            NotifyFulfillmentInput fInput = new NotifyFulfillmentInput();
            fInput.ReceiptId = response.PurchaseReceipt.ReceiptId;
            fInput.FulfillmentResult = "FULFILLED";
            service.NotifyFulfillment(fInput);
        }
        else
        {
            PurchaseFailed(DDDStoreManager.Instance.FindItemByID(response.PurchaseReceipt.Sku));
        }

    }
    public void EventHandlerGetProductData(GetProductDataResponse productData)
    {
        Debug.Log("[DDDSTORE]: Recieving product data:");
        Dictionary<string, ProductData> prodData = productData.ProductDataMap;

        // An empty product map leaves the store uninitialized, because Initialized is only called
        // inside this branch.
        if (prodData.Count > 0)
        {
            foreach (KeyValuePair<string, ProductData> product in prodData)
            {
                // SKUs that match no known item are skipped.
                DDDItemBase item = DDDStoreManager.Instance.FindItemByID(product.Value.Sku);
                if (item != null)
                {
                    Debug.Log("[DDDSTORE]: " + product.Key + " -- " + product.Value.Title + " - " + product.Value.Description + " - " + product.Value.Price);
                    DDDStoreManager.Instance.UpdateItemInformation(item, product.Value.Title, product.Value.Description, product.Value.Price);
                }
            }

            Initialized();
        }
    }
    private void EventHadlerRestorePurchases(GetPurchaseUpdatesResponse purchasesUpdates)
    {
        Debug.Log("Status = " + purchasesUpdates.Status + " :" + purchasesUpdates.Receipts.Count);
        if (purchasesUpdates.Status == "SUCCESSFUL")
        {
            List<PurchaseReceipt> receipts = purchasesUpdates.Receipts;
            foreach (PurchaseReceipt recpit in receipts)
            {
                Debug.Log(recpit);
            }

            if (receipts.Count > 0)
            {
                foreach (PurchaseReceipt recpit in receipts)
                {
                    Debug.Log("restoring:" + recpit.Sku);
                    Debug.Log("purchase date " + recpit.PurchaseDate);
                    Debug.Log("cancel date" + recpit.CancelDate);
                    // Items that are not nonconsumable are skipped, so consumables are never
                    // restored here.
                    DDDItemNonconsumable nitem = DDDStoreManager.Instance.FindItemByID(recpit.Sku) as DDDItemNonconsumable;
                    if (nitem == null) { continue; }
                    // An item counts as owned only when its purchase date is later than its cancel
                    // date.
                    if (recpit.PurchaseDate > recpit.CancelDate) { nitem.bought = true; } else { nitem.bought = false; }
                }
            }
        }
    }

    public override bool Restore()
    {
        bool b = false;
        ResetInput rInput = new ResetInput();
        rInput.Reset = true;
        RequestOutput restOutput = service.GetPurchaseUpdates(rInput);
        // The result depends on the request id of the outgoing call. The restored receipts are
        // applied later by EventHadlerRestorePurchases.
        if (restOutput.RequestId == "SUCCESS" || restOutput.RequestId == "SUCCESSFUL"){b = true; }else{b = false;}
        return b;
    }


}
