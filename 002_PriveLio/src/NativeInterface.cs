/*
 * Calls into the device: the application's bundle id, and quitting the application.
 */
using UnityEngine;

public static class NativeInterface
{
	public static string GetBundleIdentifier()
	{
		return Application.identifier;
	}

	public static void ApplicationQuit()
	{
		Application.Quit();
	}
}
