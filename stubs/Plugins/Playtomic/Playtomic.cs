/*
 * Stands in for the Playtomic API client for Unity (Playtomic, PRequest, PResponse, PDictionary,
 * PlayerAchievement) and for the Playtomic server behind it, which is not here: a request goes out
 * as JSON, as it would over HTTP, and is answered a frame later from a local store, the JSON file
 * Playtomic.json under Application.persistentDataPath, holding the server's player variables by
 * public key, player id and name. "playervars" takes "save" (keep the value), "single" (give it
 * back) and "query" with method "select" (give it back) or "update" (its "$set" of dotted paths
 * under "value").
 */
using System;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using UnityEngine;

public class Playtomic : MonoBehaviour
{
	static Playtomic api;

	/// <summary>The object the requests run their coroutines on; made on first use, it lives for the whole run.</summary>
	public static Playtomic API
	{
		get
		{
			if (api == null)
			{
				GameObject go = new GameObject("Playtomic");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				api = go.AddComponent<Playtomic>();
			}
			return api;
		}
	}

	public static void Initialize(string publicKey, string privateKey, string apiUrl)
	{
		PRequest.PUBLICKEY = publicKey;
	}
}

public class PRequest
{
	public static string PUBLICKEY;

	readonly string section, action, post;

	PRequest(string section, string action, string post)
	{
		this.section = section;
		this.action = action;
		this.post = post;
	}

	public static PRequest Prepare(string section, string action, Dictionary<string, object> postdata)
	{
		return new PRequest(section, action, JsonWriter.Serialize(postdata));
	}

	/// <summary>The server's work: reads and writes the local store, and answers.</summary>
	public static PResponse Process(PRequest request)
	{
		var post = JsonReader.Deserialize<Dictionary<string, object>>(request.post);
		if (request.section != "playervars") return Fail("unknown section " + request.section);

		string file = Path.Combine(Application.persistentDataPath, "Playtomic.json");
		var store = File.Exists(file) ? JsonReader.Deserialize<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
		var filter = request.action == "query" ? (Dictionary<string, object>)post["filter"] : post;
		string name = (string)filter["name"], key = PUBLICKEY + "/" + filter["playerid"] + "/" + name;
		object value;
		store.TryGetValue(key, out value);

		string method = post.ContainsKey("method") ? (string)post["method"] : null;
		if (request.action == "save" || method == "update")
		{
			if (request.action == "save") value = post["value"];
			else if (post.ContainsKey("doc"))
				foreach (var set in (Dictionary<string, object>)((Dictionary<string, object>)post["doc"])["$set"])
					value = Set(value as Dictionary<string, object>, set.Key.Split('.'), 1, set.Value);
			store[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, JsonWriter.Serialize(store));
			return new PResponse { success = true, json = new Dictionary<string, object>() };
		}
		if (request.action != "single" && method != "select") return Fail("unknown action " + request.action);
		if (value == null) return Fail("no player variable " + name);
		var found = new Dictionary<string, object> { { "name", name }, { "value", value } };
		return new PResponse { success = true, json = new Dictionary<string, object> { { "playervars", new[] { found } } } };
	}

	// Sets path[i..] (the fields under "value") inside node, making the objects on the way.
	static Dictionary<string, object> Set(Dictionary<string, object> node, string[] path, int i, object value)
	{
		node = node ?? new Dictionary<string, object>();
		object child;
		node.TryGetValue(path[i], out child);
		node[path[i]] = i == path.Length - 1 ? value : Set(child as Dictionary<string, object>, path, i + 1, value);
		return node;
	}

	static PResponse Fail(string message)
	{
		return new PResponse { success = false, errormessage = message };
	}
}

public class PResponse
{
	public bool success { get; set; }
	public string errormessage;
	public Dictionary<string, object> json;
}

public class PDictionary : Dictionary<string, object>
{
	public string GetString(string key) { return ContainsKey(key) ? this[key] as string : null; }
	public long GetLong(string key) { return ContainsKey(key) ? Convert.ToInt64(this[key]) : 0; }
	public void SetProperty(string key, object value) { this[key] = value; }
}

public class PlayerAchievement : PDictionary
{
	public PlayerAchievement(Dictionary<string, object> data)
	{
		foreach (var pair in data) this[pair.Key] = pair.Value;
	}
}
