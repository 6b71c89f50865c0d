// Stand-in for the OpenIAB billing plug-in: every purchase fails unpaid unless a test's own call approves it.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING }
    public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public string[] prefferedStoreNames, availableStoreNames;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Purchase
    {
        public string Sku;
        public override string ToString() => Sku;
    }

    public class Inventory
    {
        readonly HashSet<string> owned;
        public Inventory(IEnumerable<string> skus) => owned = new HashSet<string>(skus);
        public Purchase GetPurchase(string sku) => owned.Contains(sku) ? new Purchase { Sku = sku } : null;
    }

    public static class OpenIABEventManager
    {
        public static Action billingSupportedEvent;
        public static Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, consumePurchaseFailedEvent;
        public static Action<Inventory> queryInventorySucceededEvent;
        public static Action<Purchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
        public static Action<int, string> purchaseFailedEvent;
    }

    public static class OpenIAB
    {
        public static readonly HashSet<string> owned = new HashSet<string>(), approved = new HashSet<string>();

        /// <summary>
        /// Empty body: the mapping is dropped, whereas OpenIAB records it to translate SKUs for
        /// each store.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku) { }
        public static void init(Options options) => OpenIABEventManager.billingSupportedEvent?.Invoke();
        public static void queryInventory(string[] skus) => OpenIABEventManager.queryInventorySucceededEvent?.Invoke(new Inventory(owned));

        public static void purchaseProduct(string sku, string payload)
        {
            // A purchase succeeds only for an SKU placed in approved, and each approval is used
            // once. Otherwise it fails at once with code 1, with no store purchase flow as in
            // OpenIAB.
            if (!approved.Remove(sku)) { OpenIABEventManager.purchaseFailedEvent?.Invoke(1, "unpaid"); return; }
            owned.Add(sku);
            OpenIABEventManager.purchaseSucceededEvent?.Invoke(new Purchase { Sku = sku });
        }

        public static void consumeProduct(Purchase purchase)
        {
            owned.Remove(purchase.Sku);
            OpenIABEventManager.consumePurchaseSucceededEvent?.Invoke(purchase);
        }
    }
}
