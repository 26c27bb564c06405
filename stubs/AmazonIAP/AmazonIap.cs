// Stands in for the Amazon In-App Purchasing plugin (com.amazon.device.iap.cpt), the Amazon billing
// service. It answers UNPAID: product data returns the SKUs asked for (a plain price string), every
// purchase answers FAILED, purchase updates find nothing. Only a test's own call to
// FakeAmazonStore.MarkPaid(sku) lets the next purchase of that SKU answer SUCCESSFUL (and purchase
// updates then report it). Nothing else - no setting, file, environment variable or date - can mark
// a SKU paid. Responses reach the listeners during the request call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.amazon.device.iap.cpt
{
    /// <summary>The test store's own controls. TESTS ONLY: the game never calls these.</summary>
    public static class FakeAmazonStore
    {
        static readonly HashSet<string> paid = new HashSet<string>();
        internal static readonly List<PurchaseReceipt> receipts = new List<PurchaseReceipt>();

        /// <summary>The price string every product's data carries.</summary>
        public static string Price = "$0.99";

        /// <summary>Tests only: the next purchase of <paramref name="sku"/> is paid and succeeds.</summary>
        public static void MarkPaid(string sku) { paid.Add(sku); }

        /// <summary>Tests only: forget paid marks, receipts and the listeners the game added.</summary>
        public static void Reset()
        {
            paid.Clear(); receipts.Clear();
            AmazonIapV2Impl.instance = new AmazonIapV2Impl();
        }

        internal static bool TakePaid(string sku) { return sku != null && paid.Remove(sku); }
    }

    public delegate void PurchaseResponseDelegate(PurchaseResponse eventName);
    public delegate void GetProductDataResponseDelegate(GetProductDataResponse eventName);
    public delegate void GetPurchaseUpdatesResponseDelegate(GetPurchaseUpdatesResponse eventName);

    public interface IAmazonIapV2
    {
        RequestOutput GetProductData(SkusInput skusInput);
        RequestOutput GetPurchaseUpdates(ResetInput resetInput);
        RequestOutput Purchase(SkuInput skuInput);
        void NotifyFulfillment(NotifyFulfillmentInput notifyFulfillmentInput);
        void AddPurchaseResponseListener(PurchaseResponseDelegate responseDelegate);
        void AddGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate);
        void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate);
    }

    public class AmazonIapV2Impl : IAmazonIapV2
    {
        internal static AmazonIapV2Impl instance = new AmazonIapV2Impl();
        static int nextRequest;

        PurchaseResponseDelegate purchaseListeners;
        GetProductDataResponseDelegate productDataListeners;
        GetPurchaseUpdatesResponseDelegate purchaseUpdatesListeners;

        public static IAmazonIapV2 Instance { get { return instance; } }

        static string NewRequestId() { return "req-" + (++nextRequest).ToString("D6"); }

        public void AddPurchaseResponseListener(PurchaseResponseDelegate responseDelegate) { purchaseListeners += responseDelegate; }
        public void AddGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate) { productDataListeners += responseDelegate; }
        public void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate) { purchaseUpdatesListeners += responseDelegate; }

        /// <summary>Product data for every SKU asked for (a SKU that is empty is unavailable).</summary>
        public RequestOutput GetProductData(SkusInput skusInput)
        {
            var output = new RequestOutput { RequestId = NewRequestId() };
            var map = new Dictionary<string, ProductData>();
            foreach (string sku in skusInput?.Skus ?? new List<string>())
                if (!string.IsNullOrEmpty(sku))
                    map[sku] = new ProductData { Sku = sku, Title = sku, Description = "", Price = FakeAmazonStore.Price };
            productDataListeners?.Invoke(new GetProductDataResponse { ProductDataMap = map });
            return output;
        }

        /// <summary>The receipts of purchases made in this run (only ever through FakeAmazonStore.MarkPaid).</summary>
        public RequestOutput GetPurchaseUpdates(ResetInput resetInput)
        {
            var output = new RequestOutput { RequestId = NewRequestId() };
            purchaseUpdatesListeners?.Invoke(new GetPurchaseUpdatesResponse
            {
                Status = "SUCCESSFUL", Receipts = FakeAmazonStore.receipts.ToList()
            });
            return output;
        }

        /// <summary>FAILED, unless the SKU was marked paid. A failed answer still names the SKU in its
        /// receipt (with no receipt id), so the game can tell which purchase failed.</summary>
        public RequestOutput Purchase(SkuInput skuInput)
        {
            var output = new RequestOutput { RequestId = NewRequestId() };
            string sku = skuInput?.Sku;
            var response = new PurchaseResponse { RequestId = output.RequestId };
            if (FakeAmazonStore.TakePaid(sku))
            {
                response.Status = "SUCCESSFUL";
                response.PurchaseReceipt = new PurchaseReceipt
                {
                    ReceiptId = "receipt-" + output.RequestId, Sku = sku,
                    PurchaseDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), CancelDate = 0
                };
                FakeAmazonStore.receipts.Add(response.PurchaseReceipt);
            }
            else
            {
                response.Status = "FAILED";
                response.PurchaseReceipt = new PurchaseReceipt { Sku = sku };
            }
            purchaseListeners?.Invoke(response);
            return output;
        }

        public void NotifyFulfillment(NotifyFulfillmentInput notifyFulfillmentInput) { }
    }

    public class RequestOutput { public string RequestId { get; set; } }
    public class SkuInput { public string Sku { get; set; } }
    public class SkusInput { public List<string> Skus { get; set; } }
    public class ResetInput { public bool Reset { get; set; } }
    public class NotifyFulfillmentInput
    {
        public string ReceiptId { get; set; }
        public string FulfillmentResult { get; set; }
    }

    public class ProductData
    {
        public string Sku { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Price { get; set; }
    }

    public class PurchaseReceipt
    {
        public string ReceiptId { get; set; }
        public string Sku { get; set; }
        /// <summary>Milliseconds since 1970 (UTC); 0 when never.</summary>
        public long PurchaseDate { get; set; }
        public long CancelDate { get; set; }

        public override string ToString() { return "PurchaseReceipt " + Sku + " " + ReceiptId; }
    }

    public class PurchaseResponse
    {
        public string RequestId { get; set; }
        public string Status { get; set; }
        public PurchaseReceipt PurchaseReceipt { get; set; }
    }

    public class GetProductDataResponse
    {
        public Dictionary<string, ProductData> ProductDataMap { get; set; }
    }

    public class GetPurchaseUpdatesResponse
    {
        public string Status { get; set; }
        public List<PurchaseReceipt> Receipts { get; set; }
    }
}
