/*
 * The device's file system: each context is a JSON string in PlayerPrefs under its key, saved to
 * disk at once; text data is read from the bundled resources under Data/text/, the folder the
 * cloud file system reads from too. Bundled resources cannot be written.
 */
using UnityEngine;

public class ResourceFileSystem : IJsonFileSystem
{
	public string LoadContext(string key)
	{
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
	}

	public void SaveContext(string key, string json)
	{
		PlayerPrefs.SetString(key, json);
		PlayerPrefs.Save();
	}

	public string Read(string path)
	{
		TextAsset asset = Resources.Load<TextAsset>("Data/text/" + path);
		return asset == null ? null : asset.text;
	}

	public void Write(string path, string content)
	{
		Debug.LogWarning("ResourceFileSystem.Write: bundled resources are read-only (" + path + ")");
	}
}
