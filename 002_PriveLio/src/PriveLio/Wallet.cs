/*
 * The player's items and coins by id, saved as one context (a JSON object of id to count) under
 * the key "Wallet" through JsonFileSystem, and pooled with the records for the cloud save. Every
 * Gain and Use saves at once, so a change that no Save follows survives a restart;
 * itemChangedCallback then tells the listeners the new count.
 */
using System.Collections.Generic;
using JsonFx.Json;
using PriveLio.Diagnostics;

namespace PriveLio
{
	public static class Wallet
	{
		const string KEY = "Wallet";

		public static event Callback<InventoryItem, int> itemChangedCallback;

		static WalletContext context;

		// Loaded at the first use.
		static WalletContext Loaded
		{
			get
			{
				if (context == null)
				{
					context = new WalletContext();
					ContextPoolAdapter.Add(context);
					context.LoadContext();
				}
				return context;
			}
		}

		public static InventoryItem Get(string id)
		{
			InventoryItem item;
			Loaded.items.TryGetValue(id, out item);
			return item;
		}

		public static int GetItemCount(string id)
		{
			InventoryItem item = Get(id);
			return item != null ? item.count : 0;
		}

		public static void Gain(string id, int count, string source)
		{
			Change(id, count);
		}

		// Grants every reward of a shop item (a purchase or a restore).
		public static void Gain(ShopItem item, string source)
		{
			foreach (ShopItem.Package reward in item.rewards)
			{
				Gain(reward.itemId, reward.count, source);
			}
		}

		public static void Use(string id, int count, string source = null)
		{
			Debugger.Assert(GetItemCount(id) >= count, "Wallet.Use : not enough " + id);
			Change(id, -count);
		}

		public static void Save()
		{
			Loaded.SaveContext();
		}

		static void Change(string id, int delta)
		{
			InventoryItem item = Get(id);
			if (item == null)
			{
				item = Loaded.items[id] = new InventoryItem { id = id };
			}
			item.count += delta;
			Save();

			if (itemChangedCallback != null)
			{
				itemChangedCallback(item, item.count);
			}
		}

		class WalletContext : IContext
		{
			public Dictionary<string, InventoryItem> items;

			public void LoadContext()
			{
				items = new Dictionary<string, InventoryItem>();
				string json = JsonFileSystem.Instance.LoadContext(KEY);
				if (json == null) return;

				foreach (KeyValuePair<string, int> pair in JsonReader.Deserialize<Dictionary<string, int>>(json))
				{
					items[pair.Key] = new InventoryItem { id = pair.Key, count = pair.Value };
				}
			}

			public void SaveContext()
			{
				Dictionary<string, int> counts = new Dictionary<string, int>();
				foreach (InventoryItem item in items.Values)
				{
					counts[item.id] = item.count;
				}
				JsonFileSystem.Instance.SaveContext(KEY, JsonWriter.Serialize(counts));
			}
		}
	}
}
