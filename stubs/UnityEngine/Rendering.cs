/*
 * Stands in for the Unity engine's drawing side, which here draws nothing and keeps state instead:
 * art placeholders that keep their names (Sprite, Texture, Material with its shader, Shader,
 * AudioClip, Font, Mesh, TextAsset), renderers (material, sorting layer, sprite, colour), particle
 * systems and animators (what plays), orthographic cameras over a 720x1280 screen, Screen, Gizmos
 * (no-ops) and GUI/GUILayout, which record what they show; a button reports the press the host
 * asked for (Host.PressGui). Renderers say what they would draw through IShowable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.Hosting;

namespace UnityEngine
{
	#region Art placeholders
	public class Sprite : Object { }
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			// An unknown name makes and keeps a new shader of that name, unlike Unity, where
			// Shader.Find gives null for a shader it can't find.
			if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}
	public class Material : Object
	{
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; name = string.Empty; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}
	public class AudioClip : Object { }
	public class Font : Object { }
	public class Mesh : Object { }
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public byte[] bytes { get { return data; } }
		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}
	#endregion

	#region Renderers and effects
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		[SerializeField] string m_SortingLayerName = "Default";
		[SerializeField] int m_SortingOrder;
		bool instanced;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// Visible here means enabled on an active object; in Unity it means some camera sees the
		/// renderer.
		/// </summary>
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; instanced = false; } }
		/// <summary>As in Unity, the first read makes this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!instanced && m_Material != null) m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
				instanced = true;
				return m_Material;
			}
			set { m_Material = value; instanced = true; }
		}
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		/// <summary>Blank art has no extent: the bounds are the object's position.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer, IShowable
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public string Show() { return "sprite " + (m_Sprite ? m_Sprite.name : "none") + (m_Color != Color.white ? " " + m_Color : ""); }
	}

	public class ParticleSystem : Component, IShowable
	{
		[SerializeField] bool m_Loop = true;
		[SerializeField] float m_Duration = 5f, m_StartLifetime = 5f;
		[SerializeField] Color m_StartColor = Color.white;
		bool playing;
		double playedAt;

		public float duration { get { return m_Duration; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		/// <summary>Playing until stopped, or, without loop, until the last particle's life ends.</summary>
		public bool isPlaying { get { return playing && (m_Loop || Time.timeD - playedAt < m_Duration + m_StartLifetime); } }
		public bool isStopped { get { return !isPlaying; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren) { return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.playing = true; p.playedAt = Time.timeD; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.playing = false; }
		/// <summary>
		/// Clear does nothing here, as there are no particles; Unity removes the live particles
		/// without stopping the system.
		/// </summary>
		public void Clear(bool withChildren = true) { }
		public string Show() { return "particles " + (isPlaying ? "playing" : "stopped"); }
	}

	public struct AnimatorStateInfo
	{
		readonly string name;
		public float length { get; }
		public float normalizedTime { get; }
		internal AnimatorStateInfo(string name, float length, float normalizedTime) { this.name = name; this.length = length; this.normalizedTime = normalizedTime; }
		public bool IsName(string name) { return this.name == name; }
	}

	/// <summary>Plays named states; with no clips (blank art) a state runs one second a pass, as an empty state does.</summary>
	public class Animator : Behaviour, IShowable
	{
		const float StateLength = 1f;
		string state = string.Empty;
		double startedAt;
		public float speed { get; set; } = 1f;
		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			startedAt = Time.timeD - (normalizedTime > 0f ? normalizedTime * StateLength : 0f);
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state, StateLength, (float)((Time.timeD - startedAt) * speed / StateLength));
		}
		public string Show() { return "animator " + (state.Length > 0 ? state : "idle"); }
	}
	#endregion

	#region Cameras and screen
	public static class Screen
	{
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;
		/// <summary>
		/// The dpi is fixed here; Unity reports the display's own, or 0 when it can't tell.
		/// </summary>
		public static float dpi { get { return 320f; } }
		/// <summary>
		/// The fullscreen flag is ignored here; Unity switches the window mode with it.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	/// <summary>An orthographic camera (perspective is not stood in for): world and screen meet through its size and aspect.</summary>
	public class Camera : Behaviour
	{
		float? aspectSet;
		/// <summary>
		/// Setting orthographic to false changes none of the conversions below, which stay
		/// orthographic; Unity would project with perspective.
		/// </summary>
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return aspectSet ?? (float)pixelWidth / pixelHeight; } set { aspectSet = value; } }
		public void ResetAspect() { aspectSet = null; }

		static IEnumerable<Camera> Live() { return Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled); }
		public static Camera main { get { return Live().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera[] allCameras { get { return Live().ToArray(); } }
		public static int allCamerasCount { get { return Live().Count(); } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = orthographicSize, w = h * aspect;
			return transform.position + transform.rotation * new Vector3((v.x * 2f - 1f) * w, (v.y * 2f - 1f) * h, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = orthographicSize, w = h * aspect;
			return new Vector3((l.x / w + 1f) / 2f, (l.y / h + 1f) / 2f, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward); }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
	#endregion

	#region Immediate-mode GUI
	public sealed class GUILayoutOption { }

	public static class GUI
	{
		internal static string pressed;
		public static Color color { get; set; } = Color.white;
		public static void Label(Rect position, string text) { Host.Gui.Add("label: " + text); }
		public static bool Button(Rect position, string text) { return Pressed("button", text); }
		public static bool Toggle(Rect position, bool value, string text) { return Pressed("toggle", text) ? !value : value; }

		/// <summary>A label is matched as read: the spaces around it don't count.</summary>
		internal static bool Pressed(string kind, string text)
		{
			text = text.Trim();
			Host.Gui.Add(kind + ": " + text);
			if (pressed != text) return false;
			pressed = null;
			return true;
		}
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { Host.Gui.Add("label: " + text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed("button", text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Pressed("toggle", text) ? !value : value; }
		/// <summary>
		/// Layout options carry nothing here and change no layout; in Unity they fix the width or
		/// height of the control laid out.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
	#endregion
}
