/*
 * The shop catalogue, carried by Platform.Info and reached as Context.UncleBill: the shop items read
 * from the bundled Data/ShopItems, found by id or by the store's SKU (null when none matches).
 */
using JsonFx.Json;
using UnityEngine;

namespace PriveLio
{
	public class UncleBillContext : MonoBehaviour
	{
		public ShopItem[] shopItems;

		void Awake()
		{
			shopItems = JsonReader.Deserialize<ShopItem[]>(Resources.Load<TextAsset>("Data/ShopItems").text);
		}

		public ShopItem GetShopItemByID(string id)
		{
			return System.Array.Find(shopItems, item => item.id == id);
		}

		public ShopItem GetShopItemByPriceID(string priceID)
		{
			return System.Array.Find(shopItems, item => item.GetPriceID() == priceID);
		}
	}
}
