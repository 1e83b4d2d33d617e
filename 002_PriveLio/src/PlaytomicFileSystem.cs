/*
 * Adapts PlaytomicCloud's in-memory dictionary to IJsonFileSystem so context code can load and
 * save through it. LoadContext returns a key's object re-serialized as JSON, or null when the key
 * is absent. SaveContext parses JSON into a dictionary before storing it. Read takes text from
 * files under Data/text.
 */
using static PriveLio.Context;
using JsonFx.Json;
using System.IO;
using UnityEngine;

public class PlaytomicFileSystem : IJsonFileSystem
{
	public PlaytomicFileSystem()
	{
		if (!PlaytomicCloud.IsLoaded)
		{
			Debug.LogError("PlaytomicCloud is not loaded yet.");
		}
	}

	public string LoadContext(string key)
	{
		if (PlaytomicCloud.HasKey(key))
		{
			return JsonWriter.Serialize(PlaytomicCloud.ObjectForKey(key));
		}
		else
		{
			return null;
		}
	}

	public void SaveContext(string key, string content)
	{
		if (PlayerPrefs.HasKey(key))
		{
			var obj = JsonReader.Deserialize<System.Collections.Generic.Dictionary<string, object>>(content);
			PlaytomicCloud.SetObject(key, obj);
		}
	}

	public string Read(string path)
	{
		return File.ReadAllText(Application.dataPath + "/Data/text/" + path + ".txt");
	}

	public void Write(string path, string content)
	{
		Debug.LogWarning("PlaytomicFileSystem.Write not Implemented");
	}
}
