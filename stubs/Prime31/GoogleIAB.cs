// Stands in for Prime31's Google Play billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): the store is unpaid here, so billing is unavailable, nothing is owned and every query, purchase and consume fails.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public enum GooglePurchaseState { Purchased, Canceled, Refunded }

        public string productId;
        public string originalJson;
        public GooglePurchaseState purchaseState;

        public override string ToString()
        {
            return "<GooglePurchase> productId: " + productId + ", purchaseState: " + purchaseState;
        }
    }

    public class GoogleSkuInfo
    {
        public string productId;
        public string price;
        public string priceCurrencyCode;

        public override string ToString()
        {
            return "<GoogleSkuInfo> productId: " + productId + ", price: " + price;
        }
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        static GoogleIABManager()
        {
            EngineHost.OnReset += () =>
            {
                billingSupportedEvent = null; billingNotSupportedEvent = null; purchaseCompleteAwaitingVerificationEvent = null;
                queryInventorySucceededEvent = null; queryInventoryFailedEvent = null; purchaseSucceededEvent = null;
                purchaseFailedEvent = null; consumePurchaseSucceededEvent = null; consumePurchaseFailedEvent = null;
            };
        }

        internal static void BillingNotSupported(string error) { NativeCallbacks.Post(() => billingNotSupportedEvent?.Invoke(error)); }
        internal static void QueryInventoryFailed(string error) { NativeCallbacks.Post(() => queryInventoryFailedEvent?.Invoke(error)); }
        internal static void PurchaseFailed(string error, int response) { NativeCallbacks.Post(() => purchaseFailedEvent?.Invoke(error, response)); }
        internal static void ConsumePurchaseFailed(string error) { NativeCallbacks.Post(() => consumePurchaseFailedEvent?.Invoke(error)); }
    }

    public static class GoogleIAB
    {
        const string Unavailable = "Billing service unavailable on device.";
        const string NotSetUp = "IAB helper is not set up: billing unavailable.";
        const int BillingUnavailable = 3;
        static bool logging;

        public static void enableLogging(bool shouldEnable) { logging = shouldEnable; }

        public static void setAutoVerifySignatures(bool shouldVerify) { Log("auto verify signatures " + shouldVerify); }

        public static void init(string publicKey)
        {
            Debug.Log("Google Play billing: " + Unavailable);
            GoogleIABManager.BillingNotSupported(Unavailable);
        }

        public static void queryInventory(string[] skus)
        {
            Debug.Log("Google Play billing: query " + string.Join(",", skus) + " failed: " + NotSetUp);
            GoogleIABManager.QueryInventoryFailed(NotSetUp);
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            Debug.Log("Google Play: the purchase of " + sku + " failed. " + Unavailable);
            GoogleIABManager.PurchaseFailed(NotSetUp, BillingUnavailable);
        }

        public static void consumeProduct(string sku)
        {
            Debug.Log("Google Play billing: consume " + sku + " failed: " + NotSetUp);
            GoogleIABManager.ConsumePurchaseFailed(NotSetUp);
        }

        public static void unbindService() { Log("unbind service"); }

        static void Log(string text)
        {
            if (logging) Debug.Log("Google Play billing: " + text);
        }
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            var list = obj as System.Collections.IEnumerable;
            if (list == null || obj is string) { Debug.Log(obj); return; }
            foreach (var item in list) Debug.Log(item);
        }
    }
}
