/*
 * The loaded data, one object per type, read at its first use from the bundled JSON
 * "Data/<type name><postfix>" (Data/RootA for the Root with postfix "A"). The postfix picks the
 * data set and must be set before that first use. The loaded objects live in the non-generic
 * holder, so a fresh start of the player, which clears static fields, drops them.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

public static class DataContainer<T> where T : class
{
	public static T Data
	{
		get
		{
			object data;
			if (!DataContainer.loaded.TryGetValue(typeof(T), out data))
			{
				TextAsset asset = Resources.Load<TextAsset>("Data/" + typeof(T).Name + DataContainer.postfix);
				data = JsonReader.Deserialize<T>(asset.text);
				DataContainer.loaded[typeof(T)] = data;
			}
			return (T)data;
		}
	}

	public static void SetPostfix(string postfix)
	{
		DataContainer.postfix = postfix;
	}
}

public static class DataContainer
{
	internal static Dictionary<Type, object> loaded = new Dictionary<Type, object>();
	internal static string postfix = "";

	public static global::Data.Root Data
	{
		get { return DataContainer<global::Data.Root>.Data; }
	}
}
