/*
 * The game's screens in three layers: one game scene, overlays over it and a stack of popups on
 * top, each a GameObject found by name (in the loaded Unity scene, where popups and overlays wait
 * inactive, or else made from the prefab of that name) whose handler implements IGameScene,
 * IUIOverlay or IPopupWnd. A popup closes over one frame: OnLeavePopup, then it hides, then its
 * callback gets the result, then a queued popup may show. A hidden driver object runs those steps
 * and the scene change, and turns the back key into "OnEscape" for the top popup, or for the scene
 * and its overlays when no popup is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PriveLio.Diagnostics;

public static class Scene
{
	#region Settings
	public static bool EnableAndroidEscapeEvent = false;
	public static float SceneChangeTime = 0f;
	public static string TransitionName = string.Empty;
	#endregion

	class Popup
	{
		public GameObject go;
		public Action<object> callback;
		public bool closing;
	}

	static Component scene;
	static List<GameObject> overlays = new List<GameObject>();
	static List<Popup> popups = new List<Popup>();
	static Queue<Action> queue = new Queue<Action>();
	static Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
	static bool locked;

	#region Game scene
	/// <summary>
	/// Leaves the current scene, waits the change time, loads the Unity scene and enters the game
	/// scene named sceneName in it with param.
	/// </summary>
	public static void ChangeUnityScene(string unityScene, string sceneName, object param, string loading)
	{
		Driver.Instance.StartCoroutine(CoChangeScene(unityScene, sceneName, param));
	}

	static IEnumerator CoChangeScene(string unityScene, string sceneName, object param)
	{
		if (scene != null) ((IGameScene)scene).OnLeaveScene();
		scene = null;
		overlays.Clear();
		popups.Clear();
		queue.Clear();
		objects.Clear();

		yield return new WaitForSeconds(SceneChangeTime);
		UnityEngine.SceneManagement.SceneManager.LoadScene(unityScene);
		yield return null;

		GameObject go = Find<IGameScene>(sceneName);
		IGameScene handler = go != null ? go.GetComponent<IGameScene>() : null;
		if (handler == null)
		{
			Debug.Log("Scene : " + unityScene + " has no game scene " + sceneName);
			yield break;
		}
		scene = (Component)handler;
		go.SetActive(true);
		handler.OnEnterScene(param);
	}

	public static Component CurrentScene()
	{
		return scene;
	}

	/// <summary>
	/// The camera of the current scene, else the main camera.
	/// </summary>
	public static Camera SceneCamera
	{
		get
		{
			Camera cam = scene != null ? scene.GetComponentInChildren<Camera>() : null;
			return cam != null ? cam : Camera.main;
		}
	}
	#endregion

	#region Overlay
	public static void ShowOverlay(string name, object param)
	{
		GameObject go = Find<IUIOverlay>(name);
		Debugger.Assert(go != null, "Scene.ShowOverlay : no overlay " + name);
		if (go == null) return;

		if (!overlays.Contains(go)) overlays.Add(go);
		go.SetActive(true);
		go.GetComponent<IUIOverlay>().OnEnterUIOveray(param);
	}

	/// <summary>
	/// Closing an overlay that is not open does nothing.
	/// </summary>
	public static void CloseOverlay(string name)
	{
		GameObject go = overlays.Find(o => o != null && o.name == name);
		if (go == null) return;

		overlays.Remove(go);
		go.GetComponent<IUIOverlay>().OnLeaveUIOveray();
		go.SetActive(false);
	}
	#endregion

	#region Popup
	public static void ShowPopup(string name, object param = null, Action<object> callback = null)
	{
		GameObject go = Find<IPopupWnd>(name);
		Debugger.Assert(go != null, "Scene.ShowPopup : no popup " + name);
		if (go == null) return;

		popups.Add(new Popup { go = go, callback = callback });
		go.SetActive(true);
		go.GetComponent<IPopupWnd>().OnEnterPopup(param);
		go.SendMessage("OnDidEnterPopup", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Shows the popup once no popup is open or closing.
	/// </summary>
	public static void QueuePopup(string name, object param = null, Action<object> callback = null)
	{
		queue.Enqueue(() => ShowPopup(name, param, callback));
		ShowQueued();
	}

	/// <summary>
	/// Closing a popup that is not open, or already closing, does nothing.
	/// </summary>
	public static void ClosePopup(string name, object result = null)
	{
		Popup popup = popups.Find(p => p.go.name == name && !p.closing);
		if (popup == null) return;

		popup.closing = true;
		popup.go.GetComponent<IPopupWnd>().OnLeavePopup();
		Driver.Instance.StartCoroutine(CoClosePopup(popup, result));
	}

	static IEnumerator CoClosePopup(Popup popup, object result)
	{
		// The hide transition takes a frame.
		yield return null;

		if (popup.go != null) popup.go.SetActive(false);
		popups.Remove(popup);
		if (popup.callback != null) popup.callback(result);
		ShowQueued();
	}

	static void ShowQueued()
	{
		while (popups.Count == 0 && queue.Count > 0)
		{
			queue.Dequeue()();
		}
	}

	public static bool IsPopupOpen()
	{
		return popups.Count > 0;
	}

	public static GameObject CurrentPopup()
	{
		return popups.Count > 0 ? popups[popups.Count - 1].go : null;
	}
	#endregion

	#region Input
	public static bool IsLocked
	{
		get { return locked; }
	}

	public static void Lock()
	{
		Lock(false, string.Empty);
	}

	/// <summary>
	/// Blocks taps on the UI until Unlock; the indicator text goes to the log.
	/// </summary>
	public static void Lock(bool showIndicator, string text)
	{
		if (showIndicator) Debug.Log("Scene.Lock : " + text);
		SetLocked(true);
	}

	public static void Unlock()
	{
		SetLocked(false);
	}

	static void SetLocked(bool value)
	{
		locked = value;
		tk2dUIManager.Instance.InputEnabled = !value;
	}

	/// <summary>
	/// Sends the message to the live handler of type T, private methods too.
	/// </summary>
	public static void SendMessage<T>(string method, object arg = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver) where T : Component
	{
		T handler = UnityEngine.Object.FindObjectOfType<T>();
		if (handler != null) handler.SendMessage(method, arg, options);
		else if (options == SendMessageOptions.RequireReceiver) Debug.LogError("Scene.SendMessage : no " + typeof(T).Name + " for " + method);
	}

	static void OnEscape()
	{
		if (popups.Count > 0)
		{
			Popup top = popups[popups.Count - 1];
			if (!top.closing) top.go.SendMessage("OnEscape", SendMessageOptions.DontRequireReceiver);
			return;
		}

		if (scene != null) scene.SendMessage("OnEscape", SendMessageOptions.DontRequireReceiver);
		foreach (GameObject overlay in overlays.ToArray())
		{
			if (overlay != null) overlay.SendMessage("OnEscape", SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion

	#region Bounds and cameras
	/// <summary>
	/// The bounds of the object's renderers and its children's, around its position.
	/// </summary>
	public static Bounds GetRenderBound(GameObject go)
	{
		Bounds bound = new Bounds(go.transform.position, Vector3.zero);
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>())
		{
			bound.Encapsulate(r.bounds);
		}
		return bound;
	}

	/// <summary>
	/// The camera that draws the object's layer, or null.
	/// </summary>
	public static Camera FindCameraForObject(GameObject go)
	{
		foreach (Camera cam in Camera.allCameras)
		{
			if ((cam.cullingMask & (1 << go.layer)) != 0) return cam;
		}
		return null;
	}
	#endregion

	/// <summary>
	/// The object of that name in the loaded scene, inactive ones too, else an instance of the
	/// prefab of that name if it carries a handler T.
	/// </summary>
	static GameObject Find<T>(string name) where T : class
	{
		// The driver starts with the first screen looked for.
		Driver.Instance.enabled = true;

		GameObject go;
		if (objects.TryGetValue(name, out go) && go != null) return go;

		go = null;
		foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				if (go == null && t.name == name) go = t.gameObject;
			}
		}
		if (go == null)
		{
			GameObject prefab = Resources.Load<GameObject>(name);
			if (prefab != null && prefab.GetComponent<T>() != null)
			{
				go = (GameObject)UnityEngine.Object.Instantiate(prefab);
				go.name = name;
			}
		}
		if (go != null) objects[name] = go;
		return go;
	}

	/// <summary>
	/// Lives for the whole run and polls the back key each frame.
	/// </summary>
	class Driver : SingletonMonoBehaviour<Driver>
	{
		void Awake()
		{
			gameObject.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad(gameObject);
		}

		void Update()
		{
			if (EnableAndroidEscapeEvent && !locked && Input.GetKeyDown(KeyCode.Escape)) OnEscape();
		}
	}
}
