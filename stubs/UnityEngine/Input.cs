/*
 * Stands in for the Unity engine's Input, fed by the host: the mouse (button 0) at a world point,
 * seen by the game in screen pixels through the main camera, with down/up flags for one frame; a
 * key press held for one frame and released the next (Mouse1 is the right button, pressed as a
 * key); the scroll wheel turned for one frame; one touch mirroring the mouse. Each frame
 * the loop sends OnMouseEnter/Over/Exit/Down/Drag/Up/UpAsButton to the object whose collider is
 * topmost under the mouse, as Unity does.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly List<KeyCode> toRelease = new List<KeyCode>();
		static Vector3 screen, world, lastScreen;
		static float wheel;
		static bool mouseKnown;
		static GameObject over, pressedOn;

		public static Vector3 mousePosition { get { return screen; } }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key) || key >= KeyCode.Mouse0 && held[key - KeyCode.Mouse0]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key) || key >= KeyCode.Mouse0 && down[key - KeyCode.Mouse0]; }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key) || key >= KeyCode.Mouse0 && up[key - KeyCode.Mouse0]; }
		public static bool anyKey { get { return keysHeld.Count > 0 || held.Any(b => b); } }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || down.Any(b => b); } }
		/// <summary>The scroll wheel ("Mouse ScrollWheel"); no other device axes reach the console host.</summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? wheel : 0f; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool multiTouchEnabled { get; set; } = true;

		public static int touchCount { get { return held[0] || down[0] || up[0] ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			return new Touch
			{
				position = screen, deltaPosition = screen - lastScreen, tapCount = 1,
				phase = down[0] ? TouchPhase.Began : up[0] ? TouchPhase.Ended : screen != lastScreen ? TouchPhase.Moved : TouchPhase.Stationary
			};
		}
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }

		internal static void Reset()
		{
			for (int i = 0; i < 3; i++) held[i] = down[i] = up[i] = false;
			keysHeld.Clear(); keysDown.Clear(); keysUp.Clear(); toRelease.Clear();
			screen = world = lastScreen = Vector3.zero;
			wheel = 0f;
			mouseKnown = false;
			over = pressedOn = null;
		}

		/// <summary>The mouse at a world point: action 1 presses, -1 releases, 0 moves.</summary>
		internal static void Mouse(Vector3 at, int action)
		{
			mouseKnown = true;
			world = at;
			Camera cam = Camera.main;
			screen = cam ? cam.WorldToScreenPoint(at) : at;
			screen.z = 0f;
			if (action > 0) held[0] = down[0] = true;
			if (action < 0) { held[0] = false; up[0] = true; }
		}

		internal static void Scroll(float delta) { wheel = delta; }

		internal static void Press(KeyCode key)
		{
			keysHeld.Add(key);
			keysDown.Add(key);
			toRelease.Add(key);
		}

		internal static void DispatchMouse()
		{
			if (!mouseKnown) return;
			Physics.Raycast(new Ray(new Vector3(world.x, world.y, -100000f), Vector3.forward), out RaycastHit hit);
			GameObject target = hit.collider != null ? hit.collider.gameObject : null;
			if (over != target)
			{
				if (over) Send(over, "OnMouseExit");
				if (target) Send(target, "OnMouseEnter");
				over = target;
			}
			if (target) Send(target, "OnMouseOver");
			if (down[0])
			{
				pressedOn = target;
				if (target) Send(target, "OnMouseDown");
			}
			else if (held[0] && pressedOn) Send(pressedOn, "OnMouseDrag");
			if (up[0] && pressedOn)
			{
				GameObject pressed = pressedOn;
				pressedOn = null;
				Send(pressed, "OnMouseUp");
				if (target == pressed) Send(pressed, "OnMouseUpAsButton");
			}
		}

		static void Send(GameObject go, string message) { Host.Send(new[] { go }, message, null, SendMessageOptions.DontRequireReceiver); }

		internal static void EndFrame()
		{
			lastScreen = screen;
			wheel = 0f;
			for (int i = 0; i < 3; i++) down[i] = up[i] = false;
			keysDown.Clear();
			keysUp.Clear();
			foreach (KeyCode k in toRelease) { keysHeld.Remove(k); keysUp.Add(k); }
			toRelease.Clear();
		}
	}
}
