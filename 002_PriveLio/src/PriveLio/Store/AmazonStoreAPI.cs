/*
 * Adapts the Amazon IAP v2 plugin to the game's billing interface through the shared
 * AmazonIapV2Impl instance. Initialize registers four response listeners. On a later frame it
 * requests product data for cash-priced shop items. The product-data response sets shop prices,
 * disables SKUs the store lacks, updates inventory and reports "success" through the stored
 * initialize callback. Purchase stores its callback and sends the request, and
 * PurchaseResponseHandler later reports the outcome through that stored field. Dispose removes the
 * same listeners, and restoring transactions answers null on a later frame.
 */
using UnityEngine;
using System.Collections.Generic;

using com.amazon.device.iap.cpt;

namespace PriveLio.Store
{
    public partial class AmazonStoreAPI : IBillingMethod, System.IDisposable
    {
        /// <summary>
        /// Set by Initialize and called with "success", either once product data has been handled
        /// or on the deferred frame when the shop has no items.
        /// </summary>
        private System.Action<string> _initializeCallback;
        private System.Action<string[]> _restoreTransactionCallback;
        /// <summary>
        /// Holds only the callback from the most recent Purchase call; purchase outcomes are
        /// reported through it as "success" or a failure string.
        /// </summary>
        private System.Action<string> _purchaseCallback;
        
        public void Initialize(System.Action<string> callback)
        {
            Diagnostics.Debugger.Log("AmazonStoreAPI.Initialize");

            // Stored before any request is made, because GetProductDataResponseHandler reports
            // through this field rather than through the argument.
            _initializeCallback = callback;

            IAmazonIapV2 iap = AmazonIapV2Impl.Instance;

            // Listen for callbacks from Amazon IAP API
            iap.AddGetPurchaseUpdatesResponseListener (GetPurchaseUpdatesResponseEvent);
            iap.AddGetUserDataResponseListener (GetUserDataResponseHandler);
            iap.AddGetProductDataResponseListener (GetProductDataResponseHandler);
            iap.AddPurchaseResponseListener (PurchaseResponseHandler);

            // The product request runs on a later frame, not inside Initialize; with zero shop
            // items the callback gets "success" and the store is never contacted.
            TaskManager.DoNextFrame(() =>
            {
                if (Context.UncleBill.shopItems.Length == 0)
                {
                    Platform.SafeCallback(_initializeCallback, "success");
                }
                else
                {
                    // Initiate receiving product data from the Amazon IAP service
                    var listSKUs = new List<string>();
        
                    // Only cash-priced items with a non-empty price id become SKUs, and other
                    // items are skipped silently; for example, three cash items, one with an empty
                    // price id, give two SKUs and one error log.
                    foreach (var shopItem in Context.UncleBill.shopItems) 
                    {
                        if (shopItem.IsCashPrice())
                        {
                            string priceID = shopItem.GetPriceID();
                            if (!string.IsNullOrEmpty(priceID))
                            {
                                listSKUs.Add(priceID);
                                Diagnostics.Debugger.Log("SKU Request : " + shopItem.id + " : " + shopItem.GetPriceID());
                            }
                            else
                            {
                                Debug.LogError("PriceID for Item " + shopItem.id + " is empty!");
                    
                            }
                        }
                    }
                    SkusInput skuInputs = new SkusInput();
                    skuInputs.Skus = listSKUs;
                    // Does not wait for the result, which arrives in GetProductDataResponseHandler
                    // through the listener added above; if every price id was empty, an empty SKU
                    // list is still sent.
                    iap.GetProductData (skuInputs);
                }
            }, 1);
                        
        }
        
        private void GetUserDataResponseHandler(GetUserDataResponse args)
        {
        }
        
        /// <summary>
        /// The status is compared as a string: "SUCCESSFUL" sends "success", and any other status
        /// is passed to the callback unchanged, so callers must treat anything but "success" as
        /// failure.
        /// </summary>
        private void PurchaseResponseHandler(PurchaseResponse args)
        {
            System.String status = args.Status;
            switch (status) {
                case "SUCCESSFUL":
                {
                    PriveLio.Diagnostics.Debugger.Log("purchaseSuccessfulEvent: " + args.PurchaseReceipt);
                    Platform.SafeCallback(_purchaseCallback, "success");
                    break;
                }

                default:
                {
                    PriveLio.Diagnostics.Debugger.LogError("purchaseFailedEvent: " + args.Status);
                    Platform.SafeCallback(_purchaseCallback, args.Status);
                    break;
                }
            }
        }

        // When receiving custom product data, filter & validate them into finished list in main thread
        private void GetProductDataResponseHandler(GetProductDataResponse args)
        {
            // Null entries in the product map are dropped; the unavailable SKU list is passed on
            // exactly as the response gives it.
            List<ProductData> validItems = new List<ProductData>();
            foreach (ProductData item in args.ProductDataMap.Values)
            {
                if (item != null)
                {
                    validItems.Add(item);

                }
            }

            List<System.String> unavailableSkus = args.UnavailableSkus;
            itemDataRequestFinishedEvent(unavailableSkus, validItems);
        }
        
        private void GetPurchaseUpdatesResponseEvent(GetPurchaseUpdatesResponse args)
        {

        }

        public void Dispose()
        {
            Diagnostics.Debugger.Log("AmazonStoreAPI.Dispose");

            IAmazonIapV2 iap = AmazonIapV2Impl.Instance;

            // Removes the same four delegates that Initialize added, so no responses reach this
            // object afterwards.
            iap.RemoveGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseEvent);
            iap.RemoveGetUserDataResponseListener(GetUserDataResponseHandler);
            iap.RemoveGetProductDataResponseListener(GetProductDataResponseHandler);
            iap.RemovePurchaseResponseListener(PurchaseResponseHandler);
        }

        /// <summary>
        /// Returns once the request is sent; the result comes later in PurchaseResponseHandler
        /// through _purchaseCallback.
        /// </summary>
        public void Purchase(string productIdentifier, bool consumable, System.Action<string> callback)
        {
            // Overwrites any earlier pending callback, so if two purchases overlap, both responses
            // go to the second caller.
            _purchaseCallback = callback;
            
            IAmazonIapV2 iap = AmazonIapV2Impl.Instance;

            // Initiate the purchase request
            SkuInput skuInput = new SkuInput();
            skuInput.Sku = productIdentifier;

            RequestOutput requestOutput = iap.Purchase (skuInput);
            // The request id is only logged and is not used to match the later response.
            System.String requestId = requestOutput.RequestId;

            Diagnostics.Debugger.Log("AmazonStoreAPI.Purchase - requestID : " + requestId);
        }

        public void RestoreAllTransactions(System.Action<string[]> callback)
        {
            Debug.LogWarning("AmazonStoreAPI.RestoreAllTransactions is unsupported on Amazon Store");

            // Callers get null rather than an empty array and must handle that case.
            TaskManager.DoNextFrame(() =>
            {
                Platform.SafeCallback(callback, (string[])null);
            }, 1);
        }
        
        public void OpenStore(string storeParam = null, bool reviewPage = false)
        {
            Application.OpenURL("amzn://apps/android?p=" + NativeInterface.GetBundleIdentifier());
        }
        
        public void SearchStore(string keyword)
        {
            // Builds an Amazon Appstore search for the keyword, with showAll=1.
            Application.OpenURL("amzn://apps/android?s=" + keyword + "&showAll=1");
        }


        #region Private functions

        private void itemDataRequestFailedEvent()
        {
            PriveLio.Diagnostics.Debugger.Log("itemDataRequestFailedEvent");

            UncleBill.DisableCashPurchase();
            Platform.SafeCallback(_initializeCallback, "itemDataRequestFailed");

        }

        /// <summary>
        /// Example: available A and B, unavailable C. A and B get the store's price, C is disabled,
        /// inventory is updated with [A, B] and the initialize callback gets "success".
        /// </summary>
        private void itemDataRequestFinishedEvent(List<string> unavailableSkus, List<ProductData> availableItems)
        {
            PriveLio.Diagnostics.Debugger.Log("itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count);
            foreach (var pd in availableItems)
            {
                PriveLio.Diagnostics.Debugger.Log(string.Format("avail product - ID: {0} Price: {1}", pd.Sku, pd.Price));
            }

            var context = Platform.Info;
            var uncleBillContext = context.GetComponent<UncleBillContext>();

            // merge unavailable requests to shopItems

            List<string> available = new List<string>();

            foreach (var item in availableItems)
            {
                // Matches each returned SKU back to its shop item by price id and stores the price
                // the store reported.
                ShopItem shopItem = uncleBillContext.GetShopItemByPriceID(item.Sku);
                shopItem.SetServerPrice(item.Price);

                available.Add(item.Sku);
            }

            // With no available products, all cash purchases are disabled at once, and the
            // unavailable list is not walked item by item.
            if (availableItems.Count == 0)
            {
                // Only test sku requested. when any other sku don't exists, disable cash purchase
                UncleBill.DisableCashPurchase();
            }
            else
            {
                // disable unavailable sku request
                
                foreach (var item in unavailableSkus)
                {
                    UncleBill.DisableShopItemByPriceID(item);
                }

            }

            // Runs even when the list is empty, so inventory is updated on every product-data
            // response.
            UncleBill.UpdateInventory(available.ToArray());

            // send callback to engine

            Platform.SafeCallback(_initializeCallback, "success");
        }

        private void purchaseFailedEvent(string reason)
        {
            PriveLio.Diagnostics.Debugger.LogError("purchaseFailedEvent: " + reason);

            Platform.SafeCallback(_purchaseCallback, reason);
        }
                
        private void purchaseSuccessfulEvent(PurchaseReceipt receipt)
        {
            PriveLio.Diagnostics.Debugger.Log("purchaseSuccessfulEvent: " + receipt);
        
            Platform.SafeCallback(_purchaseCallback, "success");
        }

        /// <summary>
        /// Reports through the purchase callback, so the current purchase caller receives
        /// "purchaseUpdatesRequestFailed".
        /// </summary>
        private void purchaseUpdatesRequestFailedEvent()
        {
            PriveLio.Diagnostics.Debugger.Log ("purchaseUpdatesRequestFailedEvent");

            Platform.SafeCallback(_purchaseCallback, "purchaseUpdatesRequestFailed");
        }
        

        private void purchaseUpdatesRequestSuccessfulEvent(List<string> revokedSkus, List<PurchaseReceipt> receipts)
        {
            // Revoked SKUs are only counted here; nothing else in this method uses them.
            PriveLio.Diagnostics.Debugger.Log("purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count);
            foreach (var receipt in receipts)
            {
                PriveLio.Diagnostics.Debugger.Log(receipt.ToString());
            }

            // Example: receipts for SKUs X and Y give ["X", "Y"]; duplicate SKUs are kept.
            string[] transactionIdentifiers = receipts.ConvertAll<string>(item => item.Sku).ToArray();

            // restore items
            UncleBill.UpdateInventory(transactionIdentifiers);
        }

        #endregion
    }
}
