/*
 * The billing side of the shop. IsRich: the player has paid ads off, the wallet holds "adsfree".
 * The rest goes to the store's billing (AmazonStoreAPI), made and initialized at its first use,
 * which asks the store about the catalogue's SKUs: those the store does not sell are disabled,
 * or every cash purchase when it sells none, and a SKU it sells again is enabled. A purchase
 * answers true only when the store says "success"; granting the items is the caller's part.
 */
using System;
using System.Collections.Generic;
using PriveLio.Diagnostics;

namespace PriveLio.Store
{
	public static class UncleBill
	{
		static IBillingMethod billing;
		static bool cashPurchaseDisabled;
		static HashSet<string> disabledPriceIDs = new HashSet<string>();

		public static bool IsRich
		{
			get { return Wallet.GetItemCount("adsfree") > 0; }
		}

		static IBillingMethod Billing
		{
			get
			{
				if (billing == null)
				{
					billing = new AmazonStoreAPI();
					billing.Initialize(result => Debugger.Log("UncleBill.Initialize : " + result));
				}
				return billing;
			}
		}

		public static void AskForBuy(string priceID, bool consumable, Action<bool> callback)
		{
			if (cashPurchaseDisabled || disabledPriceIDs.Contains(priceID))
			{
				Debugger.Log("UncleBill.AskForBuy : not for sale " + priceID);
				Platform.SafeCallback(callback, false);
				return;
			}
			Billing.Purchase(priceID, consumable, result => Platform.SafeCallback(callback, result == "success"));
		}

		public static void RestoreAllPurchases(Action<string[]> callback)
		{
			Billing.RestoreAllTransactions(callback);
		}

		public static void OpenStore(string storeParam = null, bool reviewPage = false)
		{
			Billing.OpenStore(storeParam, reviewPage);
		}

		public static void DisableCashPurchase()
		{
			cashPurchaseDisabled = true;
		}

		public static void DisableShopItemByPriceID(string priceID)
		{
			disabledPriceIDs.Add(priceID);
		}

		public static void UpdateInventory(string[] priceIDs)
		{
			disabledPriceIDs.ExceptWith(priceIDs);
		}
	}
}
