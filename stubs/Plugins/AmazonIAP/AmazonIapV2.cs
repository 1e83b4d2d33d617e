/*
 * Stands in for the Amazon In-App Purchasing plugin v2 for Unity (com.amazon.device.iap.cpt): the
 * members AmazonStoreAPI calls. No Appstore is behind it, so it answers as a store where nothing is
 * paid: the product data of every SKU asked for comes back (with no price, none being known), and
 * every purchase fails. The answer reaches the listeners at once. Only the tests may put another
 * store in its place (Instance has an internal setter, and the tests alone see the internals).
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("PriveLio.Tests")]

namespace com.amazon.device.iap.cpt
{
	public delegate void GetProductDataResponseDelegate(GetProductDataResponse eventName);
	public delegate void GetPurchaseUpdatesResponseDelegate(GetPurchaseUpdatesResponse eventName);
	public delegate void GetUserDataResponseDelegate(GetUserDataResponse eventName);
	public delegate void PurchaseResponseDelegate(PurchaseResponse eventName);

	public class SkuInput { public string Sku { get; set; } }
	public class SkusInput { public List<string> Skus { get; set; } }
	public class RequestOutput { public string RequestId { get; set; } }
	public class ProductData { public string Sku { get; set; } public string Price { get; set; } }
	public class PurchaseReceipt { public string Sku { get; set; } public override string ToString() { return "PurchaseReceipt " + Sku; } }
	public class PurchaseResponse { public string Status { get; set; } public PurchaseReceipt PurchaseReceipt { get; set; } }
	public class GetProductDataResponse { public Dictionary<string, ProductData> ProductDataMap { get; set; } public List<string> UnavailableSkus { get; set; } }
	public class GetPurchaseUpdatesResponse { }
	public class GetUserDataResponse { }

	public interface IAmazonIapV2
	{
		RequestOutput GetProductData(SkusInput skusInput);
		RequestOutput Purchase(SkuInput skuInput);
		void AddGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate);
		void RemoveGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate);
		void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate);
		void RemoveGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate);
		void AddGetUserDataResponseListener(GetUserDataResponseDelegate responseDelegate);
		void RemoveGetUserDataResponseListener(GetUserDataResponseDelegate responseDelegate);
		void AddPurchaseResponseListener(PurchaseResponseDelegate responseDelegate);
		void RemovePurchaseResponseListener(PurchaseResponseDelegate responseDelegate);
	}

	public class AmazonIapV2Impl : IAmazonIapV2
	{
		static IAmazonIapV2 instance;
		int requests;
		GetProductDataResponseDelegate productData;
		GetPurchaseUpdatesResponseDelegate purchaseUpdates;
		GetUserDataResponseDelegate userData;
		PurchaseResponseDelegate purchase;

		public static IAmazonIapV2 Instance
		{
			get { return instance ?? (instance = new AmazonIapV2Impl()); }
			internal set { instance = value; }
		}

		public RequestOutput GetProductData(SkusInput skusInput)
		{
			var map = new Dictionary<string, ProductData>();
			foreach (string sku in skusInput.Skus)
				map[sku] = new ProductData { Sku = sku };
			// Every SKU asked for comes back as found, so UnavailableSkus is always empty, where
			// the Appstore lists there the SKUs it does not sell; with no listener added, the
			// answer is simply dropped.
			if (productData != null) productData(new GetProductDataResponse { ProductDataMap = map, UnavailableSkus = new List<string>() });
			return Output();
		}

		public RequestOutput Purchase(SkuInput skuInput)
		{
			string status = PurchaseStatus(skuInput.Sku);
			var response = new PurchaseResponse { Status = status, PurchaseReceipt = status == "SUCCESSFUL" ? new PurchaseReceipt { Sku = skuInput.Sku } : null };
			if (purchase != null) purchase(response);
			return Output();
		}

		/// <summary>Nothing is paid here; a test's store answers "SUCCESSFUL".</summary>
		protected virtual string PurchaseStatus(string sku) { return "FAILED"; }

		/// <summary>
		/// Request ids here are a count kept per instance, starting at "1", so a store the tests
		/// swap in starts over; the plugin's ids are opaque strings made for each request.
		/// </summary>
		RequestOutput Output() { return new RequestOutput { RequestId = (++requests).ToString() }; }

		public void AddGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate) { productData += responseDelegate; }
		public void RemoveGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate) { productData -= responseDelegate; }
		public void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate) { purchaseUpdates += responseDelegate; }
		public void RemoveGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate) { purchaseUpdates -= responseDelegate; }
		public void AddGetUserDataResponseListener(GetUserDataResponseDelegate responseDelegate) { userData += responseDelegate; }
		public void RemoveGetUserDataResponseListener(GetUserDataResponseDelegate responseDelegate) { userData -= responseDelegate; }
		public void AddPurchaseResponseListener(PurchaseResponseDelegate responseDelegate) { purchase += responseDelegate; }
		public void RemovePurchaseResponseListener(PurchaseResponseDelegate responseDelegate) { purchase -= responseDelegate; }
	}
}
