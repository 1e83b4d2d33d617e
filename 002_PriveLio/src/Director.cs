/*
 * Runs once at launch. Awake sets frame rate, tween pools, sound channel caps, scene transitions
 * and level data, and starts the Facebook SDK. Start then migrates an old preference, turns ads on
 * or off by purchase state and loads the main scene. The object survives scene loads, so its
 * wallet subscription keeps watching for an ad-free purchase during play.
 */
using UnityEngine;
using DG.Tweening;
using PriveLio;
using PriveLio.Resource;
using PriveLio.Json;
using PriveLio.Diagnostics;
using Facebook.Unity;
using Firebase;
using System.Collections;

public class Director : MonoBehaviour
{
	public static bool ExposuredRate = false;
	public static int verScore;
	public static int TempGetCoinAfterGame;
	public static int currentPlayedLevelIndex = 0;
	public static int currentPlayedThemeIndex = 0;
	public static bool UseForceSeed = false;
	
	static bool sendTokenToAppsFlyer = false;

	private static InitDelegate _deleFbInit;
	private void Awake()
	{
		DontDestroyOnLoad(this.gameObject);

        Application.targetFrameRate = 60;
		
		// Reserves room for 3000 tweeners and 1000 sequences up front, so DOTween does not have to
		// enlarge its pools during play.
		DOTween.SetTweensCapacity(3000, 1000);

		// -1 marks that no level or theme has been played yet.
		currentPlayedLevelIndex = -1;
		currentPlayedThemeIndex = -1;
		
		string versionNumber = Profile.InstallVersion.Replace(".", string.Empty);
		// The postfix is set before Data.Initialize is first called below, so the data loads with
		// it in place.
		DataContainer<Data.Root>.SetPostfix("A");
		Platform.Init();
		DataContainer<Data.Root>.Data.Initialize();

		// If the SDK is already up, only the activation is sent; otherwise activation waits for
		// the init callback, and the null argument passes no hide-Unity handler.
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}
		else
		{
			FB.Init(()=>
			        {
				FB.ActivateApp();
			},null);
		}

		// Each call caps how many copies of that clip may sound at once: one for most effects, two
		// for bomb and three for line.
		BMSoundHelper.SetMaxChannelForClip("coin2", 1);
		BMSoundHelper.SetMaxChannelForClip("goal_get", 1);
		BMSoundHelper.SetMaxChannelForClip("tm", 1);
		BMSoundHelper.SetMaxChannelForClip("3m", 1);
		BMSoundHelper.SetMaxChannelForClip("4m", 1);
		BMSoundHelper.SetMaxChannelForClip("5m", 1);
		
		
		BMSoundHelper.SetMaxChannelForClip("ice_destroy", 1);
		BMSoundHelper.SetMaxChannelForClip("snow_destroy", 1);
		BMSoundHelper.SetMaxChannelForClip("penguin_jump", 1);
		BMSoundHelper.SetMaxChannelForClip("penguin_destroy", 1);
		BMSoundHelper.SetMaxChannelForClip("spiralsnow_destroy", 1);
		BMSoundHelper.SetMaxChannelForClip("ground_destroy", 1);
		BMSoundHelper.SetMaxChannelForClip("sugar_destroy", 1);
		BMSoundHelper.SetMaxChannelForClip("cocoa_destroy", 1);
		BMSoundHelper.SetMaxChannelForClip("mysteryjewel_crack", 1);
		BMSoundHelper.SetMaxChannelForClip("yeti_damage", 1);
		BMSoundHelper.SetMaxChannelForClip("bomb", 2);
		BMSoundHelper.SetMaxChannelForClip("Timebomb_ticking", 1);
		BMSoundHelper.SetMaxChannelForClip("Timebomb_danger", 1);
		BMSoundHelper.SetMaxChannelForClip("Timebomb_explode2", 1);
		
		BMSoundHelper.SetMaxChannelForClip("line", 3);

		Scene.EnableAndroidEscapeEvent = true;

		Scene.SceneChangeTime = 0.7f;
		Scene.TransitionName = "Delay";

		// Packs the dotted version into one integer with weights 100, 10 and 1, e.g. "1.2.3" gives
		// 123; a fourth part gets weight (int)0.1 = 0, "1.10.0" gives 200, and a non-numeric part
		// makes Convert.ToInt32 throw.
		string[] versionElements = Profile.InstallVersion.Split(new char[1] { '.' });
		verScore = 0;
		for (int i = 0, n = versionElements.Length; i < n; ++i)
		{
			verScore += (int)System.Math.Pow(10, 2 - i) * System.Convert.ToInt32(versionElements[i]);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		DataMigration();

		// Ads run only when IsRich is false, and a first run also delays interstitials; otherwise
		// ads stop and the banner hides, the same step OnChangeItem takes after a purchase.
		if (!PriveLio.Store.UncleBill.IsRich)
		{
			Context.AdManager.Run(273);

			if (Context.BMPlatform.isFirstRun)
			{
				Context.AdManager.SkipInterstitial(180);
			}
		}
		else
		{
			Context.AdManager.Stop();

			BannerAnchor.BannerActive = false;
		}

		Scene.ChangeUnityScene("MainScene", "MainScene", null, "Loading_Splash");
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect(0, 0, 1, 1), string.Empty);
	}

	// Update is called once per frame
	void Update ()
	{
	}

	private void OnEnable()
	{
		// Subscribed on enable and removed on disable so the static event never calls into a
		// disabled Director.
		Wallet.itemChangedCallback += OnChangeItem;
	}

	private void OnDisable()
	{
		Wallet.itemChangedCallback -= OnChangeItem;
	}

	private void OnChangeItem(InventoryItem item, int count)
	{
		Debugger.Assert(null != item, "Director.InventoryItem : Item is null.");

		switch (item.id)
		{
		case "adsfree":
			// Only a positive adsfree count while the banner still shows turns ads off; later
			// changes do nothing.
			if (BannerAnchor.BannerActive && 0 < count)
			{
				Context.AdManager.Stop();
				BannerAnchor.BannerActive = false;
			}
			break;
		default:
			break;
		}
	}

	void OnApplicationPause(bool isPause)
	{
		// 게임 서비스 수동 로그아웃 오류가 있어 임시 조치
		if (false == isPause
			&& Scene.IsPopupOpen()
			&& Scene.CurrentPopup().name == "GameServicePopup")
		{
			Scene.SendMessage<GameServicePopupHandler>("SetButtonSignOut", null);
		}
	}

	void OnApplicationQuit()
	{
	}

	void DataMigration()
	{
		// Copies ReceiveDaily to ReceiveNotification and deletes the old key, so this runs once;
		// the default 1 is never used since the key exists.
		if (PlayerPrefs.HasKey("ReceiveDaily"))
		{
			PlayerPrefs.SetInt("ReceiveNotification", PlayerPrefs.GetInt("ReceiveDaily", 1));
			PlayerPrefs.DeleteKey("ReceiveDaily");
			PlayerPrefs.Save();
		}
	}

	public static void InspectPublicField(System.Object o)
	{

	}

	IEnumerator CoWarmUpLevel()
	{
		// One warm-up call per frame with counts 5, 10, ... 200, spreading the work over 40
		// frames.
		for (int i = 0; i < 40; ++i)
		{		
			BMPool.WarmUpItem("Level", (i + 1) * 5);
			yield return null;
		}
	}

	IEnumerator CoWarmUpBlockCrash()
	{
		for (int i = 0; i < 20; ++i)
		{		
			BMPool.WarmUpItem("BlockCrash", (i + 1) * 2);
			yield return null;
		}
	}

	IEnumerator CoWarmUpGainedMissionItem2()
	{
		for (int i = 0; i < 20; ++i)
		{		
			BMPool.WarmUpItem("GainedMissionItem2", (i + 1));
			yield return null;
		}
	}
}
