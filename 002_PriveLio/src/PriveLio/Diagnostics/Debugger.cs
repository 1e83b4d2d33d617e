/*
 * The game's checks and log lines. A failed Assert is logged as an error, "Assertion failed: " and
 * the message, and play goes on, as a Unity player does; Log and LogError hand on to Debug.
 */
using UnityEngine;

namespace PriveLio.Diagnostics
{
	public static class Debugger
	{
		public static void Assert(bool condition)
		{
			Assert(condition, string.Empty);
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
			{
				Debug.LogError("Assertion failed: " + message);
			}
		}

		public static void Log(string message)
		{
			Debug.Log(message);
		}

		public static void LogError(string message)
		{
			Debug.LogError(message);
		}
	}
}
