/*
 * The game's texts by key, read from the "Locale" text resource (key=text a line, \n for a line
 * break); a key it lacks comes back as itself.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Locale
{
	static Dictionary<string, string> texts;

	public static string GetString(string key)
	{
		if (texts == null)
		{
			texts = new Dictionary<string, string>();
			TextAsset asset = Resources.Load<TextAsset>("Locale");
			foreach (string line in asset != null ? asset.text.Split('\n') : new string[0])
			{
				int eq = line.IndexOf('=');
				if (eq > 0) texts[line.Substring(0, eq)] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
