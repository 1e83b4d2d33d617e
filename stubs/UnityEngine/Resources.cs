/*
 * Stands in for the Unity engine's Resources: TextAssets from the files in the Resources folder
 * beside the running assembly (<path>.txt, .json or .bytes); a GameObject is a prefab asset built
 * from the host's prefab table or by the naming rule (SceneManager.BuildPrefab); art (Sprite,
 * Material, AudioClip ...) is a blank placeholder keeping the name. Each path gives the same object
 * on every load.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes" };

		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
		internal static void Reset() { cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			if (cache.TryGetValue(key, out Object found) && found) return found;
			Object o = null;
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(Folder, path + ext);
					if (o == null && File.Exists(file)) o = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			if (o == null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
			{
				GameObject prefab = SceneManagement.SceneManager.BuildPrefab(path);
				o = type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
			}
			else if (o == null && !type.IsAbstract && type != typeof(TextAsset) && typeof(Object).IsAssignableFrom(type))
			{
				o = (Object)Activator.CreateInstance(type, true);
				o.name = Path.GetFileName(path);
			}
			return cache[key] = o;
		}
	}
}
