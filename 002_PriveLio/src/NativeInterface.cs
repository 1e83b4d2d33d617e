/*
 * Calls into the device: the application's bundle id, and quitting the application.
 */
using UnityEngine;

public static class NativeInterface
{
	public static string GetBundleIdentifier()
	{
		return "com." + Application.companyName + "." + Application.productName.ToLower();
	}

	public static void ApplicationQuit()
	{
		Application.Quit();
	}
}
