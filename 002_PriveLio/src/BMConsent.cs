/*
 * The consent screens. ShowOptOutAdsSetting opens the screen where the player gives consent again:
 * TOSKor on a Korean device, TOSWorld elsewhere, filled from the bundled consent setting
 * (Resources/BMConsentSetting); the screen goes away once the player agrees.
 */
using JsonFx.Json;
using PriveLio.Diagnostics;
using UnityEngine;

public static class BMConsent
{
	public static void ShowOptOutAdsSetting()
	{
		BMConsentSetting setting = JsonReader.Deserialize<BMConsentSetting>(Resources.Load<TextAsset>("BMConsentSetting").text);
		Debugger.Assert(setting.DidFillEverything(), "BMConsent.ShowOptOutAdsSetting : the consent setting is not filled");

		if (Application.systemLanguage == SystemLanguage.Korean)
		{
			TOSKor screen = Object.Instantiate(Resources.Load<GameObject>("TOSKor")).GetComponent<TOSKor>();
			screen.OnDidAgreedAllTOSKor = () => Object.Destroy(screen.gameObject);
			screen.Initialize(setting);
			screen.Show();
		}
		else
		{
			TOSWorld screen = Object.Instantiate(Resources.Load<GameObject>("TOSWorld")).GetComponent<TOSWorld>();
			screen.OnDidAcceptTOSWorld = () => Object.Destroy(screen.gameObject);
			screen.Initialize(setting);
			screen.Show();
		}
	}
}
