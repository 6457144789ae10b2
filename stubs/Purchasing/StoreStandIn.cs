// Stand-in for the app store behind Unity IAP (the IStoreController handed to OnInitialized): it answers unpaid,
// every purchase is declined, unless a test's own call to ApproveNextPurchase lets the next one through; then the
// product gets a receipt that CrossPlatformValidator reads back, and ProcessPurchase is called.
using System;

namespace UnityEngine.Purchasing
{
    public class StoreStandIn : IStoreController, IExtensionProvider
    {
        static bool approveNext;
        static int transactions;
        readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        internal StoreStandIn(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        /// <summary>For tests: the next purchase goes through (once).</summary>
        public static void ApproveNextPurchase()
        {
            approveNext = true;
        }

        public void InitiatePurchase(Product product)
        {
            if (!approveNext) {
                Console.WriteLine("[store] purchase declined: " + product.definition.id);
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            approveNext = false;
            transactions++;
            product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"GPA." + transactions.ToString("D4")
                + "\",\"packageName\":\"" + Application.identifier + "\",\"productId\":\"" + product.definition.id + "\"}";
            Console.WriteLine("[store] purchase approved: " + product.definition.id);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
