/*
 * One item of the shop catalogue (Resources/Data/ShopItems): its id, the store's SKU (priceID), how
 * it is paid for, whether a purchase is used up (consumable) or owned for good, and the wallet items
 * it grants. The store tells its own price through SetServerPrice.
 */
namespace PriveLio
{
	public class ShopItem
	{
		public class Package
		{
			public string itemId;
			public int count;
		}

		public string id;
		public string priceID;
		public PriceType priceType;
		public bool consumable;
		public Package[] rewards;
		public string serverPrice;

		public bool IsCashPrice() { return priceType == PriceType.Cash; }
		public string GetPriceID() { return priceID; }
		public void SetServerPrice(string price) { serverPrice = price; }
	}
}
