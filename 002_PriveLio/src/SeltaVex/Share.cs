/*
 * Opens the player's mail with a feedback message that names the game and its version.
 */
using System;
using UnityEngine;

namespace SeltaVex
{
	public static class Share
	{
		public static void SendFeedback()
		{
			string body = "\n\n" + NativeInterface.GetBundleIdentifier() + " " + Profile.InstallVersion;
			Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString("Feedback") + "&body=" + Uri.EscapeDataString(body));
		}
	}
}
