/*
 * A store's billing, as UncleBill uses it. Initialize and Purchase answer "success" or the reason
 * of the failure; RestoreAllTransactions answers the SKUs owned, or null when it cannot tell.
 */
using System;

namespace PriveLio.Store
{
	public interface IBillingMethod
	{
		void Initialize(Action<string> callback);
		void Purchase(string productIdentifier, bool consumable, Action<string> callback);
		void RestoreAllTransactions(Action<string[]> callback);
		void OpenStore(string storeParam = null, bool reviewPage = false);
		void SearchStore(string keyword);
	}
}
