/*
 * Stands in for the Unity engine's scene loading, with no scene files: a scene is built from the
 * host's scene table (Host.Scenes) and a prefab from its prefab table (Host.Prefabs) or the naming
 * rule. LoadScene takes effect at the start of the next frame as Unity's single-mode load does:
 * the current scene's objects are destroyed (DontDestroyOnLoad ones stay), the new ones are built,
 * their serialized fields are filled, then they get Awake/OnEnable, sceneLoaded fires, and Start
 * comes before their first Update. Filling (before Awake): each null serialized field of a script
 * whose type is a GameObject, a Component or art gets the spec's link, else the child named after
 * the field, else the one component of that type in the scene, else a blank placeholder child
 * named after the field; an array or list gets the length the table gives (else its own, or 0)
 * and each element the spec's link for the field name and index, else a child of that name; a
 * value field (string, number, enum) gets the spec's value where the table sets one. A UI Image
 * with no sprite gets a blank placeholder sprite named after its object's path below the root,
 * and a renderer with no material a blank one named after its object, as a Unity renderer has one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.Hosting;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
		public bool isLoaded { get { return name != null; } }
		public bool IsValid() { return name != null; }
		public GameObject[] GetRootGameObjects() { return Host.Live.Where(g => g.transform.parent == null && !g.dontDestroy).ToArray(); }
	}

	public static class SceneManager
	{
		static string pending;
		static LoadSceneMode pendingMode;
		static Scene active;
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!Host.Scenes.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			pending = sceneName;
			pendingMode = mode;
		}

		internal static void Reset()
		{
			pending = null;
			active = default(Scene);
			sceneLoaded = null;
			prefabs.Clear();
		}

		internal static void LoadPending()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			if (pendingMode == LoadSceneMode.Single)
			{
				foreach (GameObject root in Host.Live.Where(g => g.transform.parent == null && !g.dontDestroy).ToList())
					Host.DestroyNow(root);
				active = new Scene { name = name };
				Time.levelLoadD = Time.timeD;
			}
			Build(Host.Scenes[name], false);
			if (sceneLoaded != null)
				foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
				{
					try { handler(new Scene { name = name }, pendingMode); }
					catch (Exception e) { Debug.LogException(e); }
				}
		}

		/// <summary>The prefab asset of a Resources path: never awakened, the same object on each load.</summary>
		internal static GameObject BuildPrefab(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject go) && go) return go;
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (!Host.Prefabs.TryGetValue(path, out ObjectSpec spec) && !Host.Prefabs.TryGetValue(last, out spec))
			{
				spec = new ObjectSpec(last);
				Type script = GameScript(last) ?? GameScript(last + "Handler");
				if (script != null) spec.Scripts.Add(script.FullName);
			}
			return prefabs[path] = Build(new[] { spec }, true)[0];
		}

		static Type GameScript(string name)
		{
			Type t = Host.FindScript(name);
			return t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Object).Assembly ? t : null;
		}

		#region Building
		sealed class Made { internal GameObject go; internal ObjectSpec spec; }

		static List<GameObject> Build(IEnumerable<ObjectSpec> specs, bool asset)
		{
			var made = new List<Made>();
			List<GameObject> roots;
			Host.building++;
			Host.assetMode = asset;
			try
			{
				roots = specs.Select(s => Make(s, null, made)).ToList();
				new Filler(made).Run();
				// As in Unity, every renderer of the content has a material: a blank one named after its object.
				foreach (Renderer r in roots.SelectMany(g => g.GetComponentsInChildren<Renderer>(true)).Where(r => r.sharedMaterial == null))
					r.sharedMaterial = new Material { name = r.name };
			}
			finally
			{
				Host.building--;
				Host.assetMode = false;
			}
			if (!asset)
				foreach (GameObject root in roots)
					if (root.activeInHierarchy) Host.Activate(root);
			return roots;
		}

		static GameObject Make(ObjectSpec s, Transform parent, List<Made> made)
		{
			var go = new GameObject(s.Name) { selfActive = s.Active };
			if (s.Tag != null) go.tag = s.Tag;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = s.LocalPosition;
			foreach (string name in s.Scripts)
			{
				Type t = Host.FindScript(name);
				if (t != null && !t.IsAbstract && go.GetComponent(t)?.GetType() != t) go.AddComponent(t);
			}
			made.Add(new Made { go = go, spec = s });
			foreach (ObjectSpec child in s.Children) Make(child, go.transform, made);
			return go;
		}

		sealed class Filler
		{
			readonly List<Made> made;
			readonly List<Component> present;
			readonly Queue<(Component c, ObjectSpec spec, int depth)> work = new Queue<(Component, ObjectSpec, int)>();

			internal Filler(List<Made> made)
			{
				this.made = made;
				present = made.SelectMany(m => m.go.components).ToList();
				foreach (Made m in made)
					foreach (MonoBehaviour mb in m.go.components.OfType<MonoBehaviour>()) work.Enqueue((mb, m.spec, 0));
			}

			internal void Run()
			{
				while (work.Count > 0)
				{
					var (c, spec, depth) = work.Dequeue();
					if (c is UI.Image image && !image.sprite) image.sprite = new Sprite { name = PathBelowRoot(c.transform) };
					foreach (FieldInfo f in Object.SerializedFields(c.GetType()).Where(f => f.DeclaringType.Assembly != typeof(Object).Assembly).ToList())
						FillField(c, f, spec, depth);
				}
			}

			void FillField(Component c, FieldInfo f, ObjectSpec spec, int depth)
			{
				Type ft = f.FieldType;
				if (spec != null && spec.Values.TryGetValue(f.Name, out object value))
				{
					f.SetValue(c, ft.IsEnum && value is string name ? Enum.Parse(ft, name) : Convert.ChangeType(value, ft, System.Globalization.CultureInfo.InvariantCulture));
					return;
				}
				if (spec != null && spec.Links.TryGetValue(f.Name, out string target))
				{
					f.SetValue(c, Linked(target, ft));
					return;
				}
				bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
				Type elem = ft.IsArray ? ft.GetElementType() : list ? ft.GetGenericArguments()[0] : null;
				if (elem != null)
				{
					// Unity serializes no null array: a value array or list the table leaves alone is empty.
					if (!typeof(Object).IsAssignableFrom(elem))
					{
						if (f.GetValue(c) == null) f.SetValue(c, ft.IsArray ? Array.CreateInstance(elem, 0) : Activator.CreateInstance(ft));
						return;
					}
					var cur = (IList)f.GetValue(c);
					int n = spec != null && spec.Arrays.TryGetValue(f.Name, out int len) ? len : cur?.Count ?? 0;
					IList seq = ft.IsArray ? Array.CreateInstance(elem, n) : (IList)Activator.CreateInstance(ft);
					for (int i = 0; i < n; i++)
					{
						object v = cur != null && i < cur.Count ? cur[i] : null;
						if (Object.IsNull(v as Object))
							v = spec != null && spec.Links.TryGetValue(f.Name + i, out string link) ? Linked(link, elem) : Resolve(elem, f.Name + i, c, false, depth);
						if (ft.IsArray) seq[i] = v; else seq.Add(v);
					}
					f.SetValue(c, seq);
				}
				else if (typeof(Object).IsAssignableFrom(ft) && Object.IsNull(f.GetValue(c) as Object))
					f.SetValue(c, Resolve(ft, f.Name, c, true, depth));
			}

			object Linked(string name, Type t)
			{
				GameObject go = made.FirstOrDefault(m => m.go.name == name)?.go;
				return go == null ? null : t == typeof(GameObject) ? go : (object)go.GetComponent(t);
			}

			static string PathBelowRoot(Transform t)
			{
				string path = t.name;
				for (Transform p = t.parent; p != null && p.parent != null; p = p.parent) path = p.name + "/" + path;
				return path;
			}

			/// <summary>No placeholder of the filling script's own type, and scripts only two levels deep.</summary>
			object Resolve(Type t, string childName, Component filling, bool unique, int depth)
			{
				GameObject owner = filling.gameObject;
				Transform child = owner.transform.Find(childName);
				if (t == typeof(GameObject)) return child != null ? child.gameObject : NewChild(owner, childName);
				if (typeof(Component).IsAssignableFrom(t))
				{
					if (child != null) return child.GetComponent(t) ?? Add(child.gameObject, t, depth);
					if (unique && t != typeof(Transform))
					{
						var found = present.Where(t.IsInstanceOfType).ToList();
						if (found.Count == 1) return found[0];
					}
					if (t.IsAbstract || t.IsInstanceOfType(filling) || depth >= 2 && typeof(MonoBehaviour).IsAssignableFrom(t)) return null;
					GameObject go = NewChild(owner, childName);
					return t == typeof(Transform) ? go.transform : Add(go, t, depth);
				}
				if (t.IsAbstract || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
				var art = (Object)Activator.CreateInstance(t, true);
				art.name = childName;
				return art;
			}

			static GameObject NewChild(GameObject owner, string name)
			{
				var go = new GameObject(name);
				go.transform.SetParent(owner.transform, false);
				return go;
			}

			Component Add(GameObject go, Type t, int depth)
			{
				if (t.IsAbstract) return null;
				Component c = go.AddComponent(t);
				if (c is MonoBehaviour) work.Enqueue((c, null, depth + 1));
				return c;
			}
		}
		#endregion
	}
}
