/*
 * Stands in for the Unity engine's player loop, as the host (the console Player and the tests)
 * drives it: a fresh start (Reset), frames of 1/60 s (Step), the live objects, the lifecycle
 * messages found by reflection (private ones too), SendMessage, Destroy at the end of the frame,
 * the input the host feeds, and the scene and prefab tables the host fills.
 * Each frame: time, a pending scene load, mouse messages, Start, Update, invokes and coroutines,
 * LateUpdate, OnGUI, end-of-frame coroutines, then the destroys that are due.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine.Hosting
{
	/// <summary>A component that can say what it would draw; the Player's `show` prints it.</summary>
	public interface IShowable
	{
		string Show();
	}

	/// <summary>One object of a scene or prefab: its scripts, children and the lengths of its array fields.</summary>
	public class ObjectSpec
	{
		public string Name;
		public List<string> Scripts = new List<string>();
		public bool Active = true;
		public List<ObjectSpec> Children = new List<ObjectSpec>();
		public Dictionary<string, int> Arrays = new Dictionary<string, int>();
		public Vector3 LocalPosition;
		public string Tag;
		/// <summary>Field name (or an array field's name and element index, "tools3") to the name of another object of the same scene or prefab, set where Unity's scene wires it.</summary>
		public Dictionary<string, string> Links = new Dictionary<string, string>();
		/// <summary>Serialized value field (string, number, bool, enum by name) to the value the scene gives it.</summary>
		public Dictionary<string, object> Values = new Dictionary<string, object>();

		public ObjectSpec(string name, params string[] scripts) { Name = name; Scripts.AddRange(scripts); }
		public ObjectSpec Inactive() { Active = false; return this; }
		public ObjectSpec With(params ObjectSpec[] children) { Children.AddRange(children); return this; }
		public ObjectSpec Array(string field, int length) { Arrays[field] = length; return this; }
		public ObjectSpec At(float x, float y, float z = 0f) { LocalPosition = new Vector3(x, y, z); return this; }
		public ObjectSpec Tagged(string tag) { Tag = tag; return this; }
		public ObjectSpec Link(string field, string objectName) { Links[field] = objectName; return this; }
		public ObjectSpec Set(string field, object value) { Values[field] = value; return this; }
	}

	public static class Host
	{
		public static readonly Dictionary<string, ObjectSpec[]> Scenes = new Dictionary<string, ObjectSpec[]>();
		public static readonly Dictionary<string, ObjectSpec> Prefabs = new Dictionary<string, ObjectSpec>();
		public static readonly List<string> Errors = new List<string>();
		public static Action<string> Log;
		/// <summary>What the last OnGUI pass showed ("label: ...", "button: ...").</summary>
		public static readonly List<string> Gui = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;

		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		internal static int building;
		internal static bool assetMode;

		/// <summary>Every live object, active or not, in the order made.</summary>
		public static IReadOnlyList<GameObject> Objects { get { return live; } }
		public static IReadOnlyDictionary<string, object> Prefs { get { return PlayerPrefs.All; } }
		internal static List<GameObject> Live { get { return live; } }
		internal static List<MonoBehaviour> Behaviours { get { return behaviours; } }

		#region Reset
		/// <summary>A fresh start, as a new process; the static fields of the given assemblies go back to their start values.</summary>
		public static void Reset(params Assembly[] resetStaticsOf)
		{
			foreach (GameObject go in live)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			live.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			building = 0;
			assetMode = false;
			Coroutines.Reset();
			Object.ResetIds();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Load();
			Errors.Clear();
			Gui.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			Random.InitState(0);
			LayerMask.Reset();
			Resources.Reset();
			SceneManager.Reset();
			Application.Reset();
			foreach (Assembly asm in resetStaticsOf) ResetStatics(asm);
		}

		/// <summary>
		/// Non-readonly statics go to default and each static constructor runs again. A readonly
		/// static keeps its object (compiled code may hold it), refilled when it is a list or a
		/// dictionary.
		/// </summary>
		static void ResetStatics(Assembly asm)
		{
			Type[] types;
			try { types = asm.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
			types = types.Where(t => !t.ContainsGenericParameters && !t.IsDefined(typeof(CompilerGeneratedAttribute), false)).ToArray();
			foreach (Type t in types) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			var kept = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type t in types)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral) continue;
					if (!f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
					else if (!f.FieldType.IsValueType) kept.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
				}
			// The static constructors draw from the seeded Random in the same order on every reset.
			Random.InitState(0);
			foreach (Type t in types)
				if (t.TypeInitializer != null)
				{
					try { Emit(t.TypeInitializer, null)(null); }
					catch (Exception e) { Debug.LogException(e); }
				}
			foreach (var k in kept)
			{
				object fresh = k.Key.GetValue(null), old = k.Value;
				if (fresh == old) continue;
				if (old is IList list && !list.IsFixedSize && fresh is IList items) { list.Clear(); foreach (object x in items) list.Add(x); }
				else if (old is IDictionary dict && fresh is IDictionary entries) { dict.Clear(); foreach (DictionaryEntry e in entries) dict[e.Key] = e.Value; }
				Emit(null, k.Key)(old);
			}
		}

		/// <summary>A call of a static constructor, or a store into a readonly static, which reflection no longer does.</summary>
		static Action<object> Emit(ConstructorInfo cctor, FieldInfo field)
		{
			Type owner = cctor?.DeclaringType ?? field.DeclaringType;
			var dm = new DynamicMethod("reset", null, new[] { typeof(object) }, owner.Module, true);
			ILGenerator il = dm.GetILGenerator();
			if (cctor != null) il.Emit(OpCodes.Call, cctor);
			else
			{
				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Castclass, field.FieldType);
				il.Emit(OpCodes.Stsfld, field);
			}
			il.Emit(OpCodes.Ret);
			return (Action<object>)dm.CreateDelegate(typeof(Action<object>));
		}
		#endregion

		#region Frames
		public static void Step()
		{
			Time.Advance();
			SceneManager.LoadPending();
			Input.DispatchMouse();
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (Ready(mb) && !mb.started)
				{
					mb.started = true;
					SendLifecycle(mb, "Start");
				}
			Phase("Update");
			Coroutines.RunInvokes();
			Coroutines.Resume(false);
			Phase("LateUpdate");
			Gui.Clear();
			Phase("OnGUI");
			GUI.pressed = null;
			Coroutines.Resume(true);
			foreach (var d in pendingDestroy.ToList())
				if (d.Value <= Time.timeD + 1e-6)
				{
					pendingDestroy.Remove(d);
					DestroyNow(d.Key);
				}
			Input.EndFrame();
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }
		public static void RunSeconds(float s) { RunFrames((int)Math.Ceiling(s / Time.Frame - 1e-4)); }

		static bool Ready(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void Phase(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (mb.started && Ready(mb)) SendLifecycle(mb, message);
		}

		/// <summary>Sends OnApplicationQuit and saves PlayerPrefs, as Unity does when the app quits.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (Ready(mb)) SendLifecycle(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			QuitRequested = true;
		}
		#endregion

		#region Input
		public static void MouseDown(Vector3 world) { Input.Mouse(world, 1); }
		public static void MouseMove(Vector3 world) { Input.Mouse(world, 0); }
		public static void MouseUp(Vector3 world) { Input.Mouse(world, -1); }
		public static void KeyPress(KeyCode key) { Input.Press(key); }
		/// <summary>The scroll wheel turned by delta in the next frame (Input.GetAxis("Mouse ScrollWheel")).</summary>
		public static void Wheel(float delta) { Input.Scroll(delta); }
		/// <summary>A click straight on the object: OnMouseDown, OnMouseUp, OnMouseUpAsButton.</summary>
		public static void Tap(GameObject go)
		{
			// As in Unity, an object whose colliders are all switched off gets no mouse messages.
			Collider[] colliders = go.GetComponents<Collider>();
			if (colliders.Length > 0 && colliders.All(c => !c.enabled)) return;
			foreach (string m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
				Send(new[] { go }, m, null, SendMessageOptions.DontRequireReceiver);
		}
		/// <summary>The GUI button with this label reports a press in the next OnGUI pass.</summary>
		public static void PressGui(string label) { GUI.pressed = label; }
		#endregion

		#region Lifecycle
		internal static void Register(GameObject go) { if (!go.isAsset) live.Add(go); }

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb) || c.gameObject.isAsset) return;
			behaviours.Add(mb);
			if (building == 0 && c.gameObject.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				SendLifecycle(mb, "Awake");
			}
			if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enableSent = true;
				SendLifecycle(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb, bool stopCoroutines)
		{
			if (stopCoroutines) mb.StopAllCoroutines();
			if (!mb.enableSent) return;
			mb.enableSent = false;
			SendLifecycle(mb, "OnDisable");
		}

		/// <summary>Awake and OnEnable for an object that became active in the hierarchy, and its active children.</summary>
		internal static void Activate(GameObject go)
		{
			if (building > 0 || go.isAsset || go.destroyed) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed && go.activeInHierarchy) Wake(mb);
			foreach (Transform t in go.transform.children.ToList())
				if (t.gameObject.selfActive && t.gameObject.activeInHierarchy) Activate(t.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			if (building > 0 || go.isAsset) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Sleep(mb, true);
			foreach (Transform t in go.transform.children.ToList())
				if (t.gameObject.selfActive) Deactivate(t.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now) return;
			if (now) Activate(go);
			else Deactivate(go);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || mb.gameObject == null || !mb.awoken || building > 0 || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Wake(mb);
			else Sleep(mb, false);
		}

		internal static void QueueDestroy(Object obj, float t) { pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			switch (obj)
			{
				case GameObject go:
					List<GameObject> tree = go.Subtree();
					var mbs = tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
					foreach (MonoBehaviour mb in mbs) { mb.invokes.Clear(); Sleep(mb, true); }
					foreach (MonoBehaviour mb in mbs) if (mb.awoken) SendLifecycle(mb, "OnDestroy");
					go.transform.parentTransform?.children.Remove(go.transform);
					foreach (GameObject g in tree)
					{
						g.destroyed = true;
						foreach (Component c in g.components) c.destroyed = true;
						live.Remove(g);
					}
					behaviours.RemoveAll(b => b.destroyed);
					break;
				case Transform t:
					Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					break;
				case Component c:
					if (c is MonoBehaviour m)
					{
						m.invokes.Clear();
						Sleep(m, true);
						if (m.awoken) SendLifecycle(m, "OnDestroy");
						behaviours.Remove(m);
					}
					c.gameObject.components.Remove(c);
					c.destroyed = true;
					break;
				default:
					obj.destroyed = true;
					break;
			}
		}
		#endregion

		#region Messages
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>The methods of that name with 0 or 1 parameter, private ones and base classes' too, most derived first.</summary>
		internal static MethodInfo[] FindMethods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
						&& !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition() && x.GetParameters().Length == m.GetParameters().Length))
						list.Add(m);
			return methods[(type, name)] = list.ToArray();
		}

		/// <summary>Calls the method; an exception inside is logged and play goes on. An IEnumerator result starts as a coroutine.</summary>
		internal static object Call(object target, MethodInfo m, object arg, bool startCoroutine = false)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			object result;
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + m.Name + " of class " + m.DeclaringType.Name + ": " + e.Message); return null; }
			if (startCoroutine && result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			return result;
		}

		internal static void SendLifecycle(Object target, string message)
		{
			MethodInfo m = FindMethods(target.GetType(), message).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m != null) Call(target, m, null, true);
		}

		/// <summary>Unity's SendMessage: every script of each active object that has the method gets it, with the value when it takes one.</summary>
		internal static void Send(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets.ToList())
			{
				if (!go || !go.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				{
					MethodInfo[] ms = FindMethods(mb.GetType(), name);
					MethodInfo m = value == null
						? ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms.FirstOrDefault()
						: ms.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value))
							?? ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms.FirstOrDefault();
					if (m == null || mb.destroyed) continue;
					received = true;
					Call(mb, m, value, true);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		#endregion

		#region Scripts
		static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type>();

		/// <summary>A component type by FullName or Name (the game's before the engine's), or null.</summary>
		public static Type FindScript(string name)
		{
			if (scripts.TryGetValue(name, out Type t) && t != null) return t;
			var all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
				.Where(x => typeof(Component).IsAssignableFrom(x) && !x.ContainsGenericParameters).ToList();
			t = all.FirstOrDefault(x => x.FullName == name)
				?? all.Where(x => x.Name == name).OrderBy(x => x.Assembly == typeof(Object).Assembly ? 1 : 0).FirstOrDefault();
			return scripts[name] = t;
		}
		#endregion
	}
}
