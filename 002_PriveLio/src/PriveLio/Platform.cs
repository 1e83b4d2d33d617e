/*
 * The device side of the game. Init makes the Info object, which lives for the whole run and
 * carries every service context, and fills each field of Context with them. The rest answers
 * for the device: the consent region and answer, and a system alert with two buttons.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace PriveLio
{
	public static class Platform
	{
		const string FIRST_RUN_KEY = "PriveLioPlatform.Installed";
		const string GDPR_KEY = "PriveLioPlatform.GDPRAgreed";
		// EU and EEA member states and the UK, where the consent screens apply.
		const string EU_REGIONS = "AT BE BG HR CY CZ DK EE FI FR DE GR HU IE IT LV LT LU MT NL PL PT RO SK SI ES SE IS LI NO GB";

		public static GameObject Info;

		public static bool IsGDPRAgreed
		{
			get { return PlayerPrefs.GetInt(GDPR_KEY, 0) == 1; }
			set { PlayerPrefs.SetInt(GDPR_KEY, value ? 1 : 0); PlayerPrefs.Save(); }
		}

		public static void Init()
		{
			Info = new GameObject("PlatformInfo");
			UnityEngine.Object.DontDestroyOnLoad(Info);

			Context.BMPlatform = Info.AddComponent<PlatformContext>();
			Context.BMPlatform.appID = NativeInterface.GetBundleIdentifier();
			Context.BMPlatform.isFirstRun = !PlayerPrefs.HasKey(FIRST_RUN_KEY);
			PlayerPrefs.SetInt(FIRST_RUN_KEY, 1);
			PlayerPrefs.Save();

			Context.UncleBill = Info.AddComponent<UncleBillContext>();
			Context.SocialPlatformBase = Info.AddComponent<SocialPlatformContext>();
			Context.Flurry = Info.AddComponent<FlurryHelper>();
			Context.DWATT = Info.AddComponent<DWATTHelper>();
			Context.AdManager = Info.AddComponent<AdManager>();
			Context.AppsFlyerHelper = Info.AddComponent<AppsFlyerManager>();
		}

		public static void SafeCallback<T>(Action<T> callback, T arg)
		{
			if (callback != null)
			{
				callback(arg);
			}
		}

		public static bool IsEU()
		{
			return EU_REGIONS.Contains(RegionInfo.CurrentRegion.TwoLetterISORegionName);
		}

		/// <summary>
		/// Shows title, message and the two buttons until one is pressed; done gets true for ok.
		/// </summary>
		public static void SystemAlert(string title, string message, string ok, string cancel, Action<bool> done)
		{
			SystemAlertView view = Info.AddComponent<SystemAlertView>();
			view.texts = new string[] { title, message, ok, cancel };
			view.done = done;
		}

		class SystemAlertView : MonoBehaviour
		{
			public string[] texts;
			public Action<bool> done;

			void OnGUI()
			{
				GUILayout.Label(texts[0]);
				GUILayout.Label(texts[1]);
				if (GUILayout.Button(texts[2])) Close(true);
				else if (GUILayout.Button(texts[3])) Close(false);
			}

			void Close(bool ok)
			{
				Destroy(this);
				SafeCallback(done, ok);
			}
		}
	}
}
