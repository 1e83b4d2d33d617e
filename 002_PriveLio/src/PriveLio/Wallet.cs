/*
 * The player's items and coins by id. Every Gain and Use is written through to PlayerPrefs at
 * once, as one JSON object of id to count under the key "Wallet", so a change that no Save follows
 * survives a restart; itemChangedCallback then tells the listeners the new count.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using PriveLio.Diagnostics;

namespace PriveLio
{
	public static class Wallet
	{
		const string KEY = "Wallet";

		public static event Callback<InventoryItem, int> itemChangedCallback;

		static Dictionary<string, InventoryItem> items;

		static Dictionary<string, InventoryItem> Items
		{
			get
			{
				if (items == null)
				{
					items = new Dictionary<string, InventoryItem>();
					string json = PlayerPrefs.GetString(KEY, string.Empty);
					if (json.Length > 0)
					{
						foreach (KeyValuePair<string, int> pair in JsonReader.Deserialize<Dictionary<string, int>>(json))
						{
							items[pair.Key] = new InventoryItem { id = pair.Key, count = pair.Value };
						}
					}
				}
				return items;
			}
		}

		public static InventoryItem Get(string id)
		{
			InventoryItem item;
			Items.TryGetValue(id, out item);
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

		public static void Use(string id, int count, string source = null)
		{
			Debugger.Assert(GetItemCount(id) >= count, "Wallet.Use : not enough " + id);
			Change(id, -count);
		}

		public static void Save()
		{
			Dictionary<string, int> counts = new Dictionary<string, int>();
			foreach (InventoryItem item in Items.Values)
			{
				counts[item.id] = item.count;
			}
			PlayerPrefs.SetString(KEY, JsonWriter.Serialize(counts));
			PlayerPrefs.Save();
		}

		static void Change(string id, int delta)
		{
			InventoryItem item = Get(id);
			if (item == null)
			{
				item = Items[id] = new InventoryItem { id = id };
			}
			item.count += delta;
			Save();

			if (itemChangedCallback != null)
			{
				itemChangedCallback(item, item.count);
			}
		}
	}
}
