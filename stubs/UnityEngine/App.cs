/*
 * Stands in for the Unity engine's Time (fixed frames of 1/60 s: time advances with the frames,
 * never with the wall clock), Application (paths, the platform, OpenURL recorded for the host,
 * Quit quitting as the host's Quit does), SystemInfo and Debug (Log goes to Host.Log; LogError,
 * LogException and failed asserts go to Host.Errors, and play goes on).
 */
using System;
using System.IO;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public static class Time
	{
		internal const float Frame = 1f / 60f;
		internal static double timeD, unscaledD, levelLoadD;
		static int frames;

		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return Frame * timeScale; } }
		/// <summary>
		/// Unity smooths this value over recent frames. This stub returns deltaTime unchanged, so
		/// at a fixed timeScale it is the same every frame.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get { return Frame; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return (float)timeD; } }
		public static float unscaledTime { get { return (float)unscaledD; } }
		public static float realtimeSinceStartup { get { return (float)unscaledD; } }
		public static float timeSinceLevelLoad { get { return (float)(timeD - levelLoadD); } }
		public static int frameCount { get { return frames; } }

		internal static void Advance()
		{
			frames++;
			timeD += Frame * timeScale;
			unscaledD += Frame;
		}

		internal static void Reset()
		{
			frames = 0;
			timeD = unscaledD = levelLoadD = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		/// <summary>
		/// Always reports a local network here. Unity reports the device's actual connection,
		/// including NotReachable.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>The phone build's platform: Android, whose back key is Escape.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Fixed to English here. Unity gives the language the device is set to.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static string companyName { get { return "privelio"; } }
		public static string productName { get { return "PriveLio"; } }
		/// <summary>
		/// Unity gives the game's data folder. This stub gives the program's base directory with
		/// any trailing separator removed.
		/// </summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		/// <summary>The folder in PRIVELIO_DATA, or else ./save.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("PRIVELIO_DATA");
				return Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
			}
		}
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
		public static void Quit() { Host.Quit(); }
		internal static void Reset() { targetFrameRate = -1; runInBackground = false; }
	}

	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceModel { get { return "PC"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here. In Unity this is true only in the Editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Host.Log?.Invoke(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Host.Log?.Invoke("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Host.Errors.Add(Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Host.Errors.Add(exception.ToString()); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + Text(message)); }
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
