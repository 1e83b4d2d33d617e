/*
 * The game's framework: Scene's popup stack, queue, back key and lock, SendMessage<T>, the
 * wallet across a restart, and the pool. Screens come from a scene table loaded through
 * Scene.ChangeUnityScene, as the Player loads them.
 */
using System.Collections.Generic;
using PriveLio;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class FrameworkTests
{
	/// <summary>
	/// The log is shared by every component below and cleared in Start; the tests assert on the
	/// order of its entries.
	/// </summary>
	static readonly List<string> log = new List<string>();

	public class TestScene : MonoBehaviour, IGameScene
	{
		public void DoDataExchange() { }
		public void OnEnterScene(object param) { log.Add("Game:enter:" + param); }
		public void OnLeaveScene() { }
		void OnEscape() { log.Add("Game:escape"); }
		/// <summary>
		/// The method is private, so only SendMessage&lt;T&gt; can reach it.
		/// </summary>
		void Secret(object arg) { log.Add("Game:secret:" + arg); }
	}

	public class TestPopup : MonoBehaviour, IPopupWnd
	{
		/// <summary>
		/// The popup's first letter serves as its log tag, so "BPopup" logs as "B".
		/// </summary>
		string Id { get { return name.Substring(0, 1); } }
		public void DoDataExchange() { }
		public void OnEnterPopup(object param) { log.Add(Id + ":enter:" + param); }
		public void OnLeavePopup() { log.Add(Id + ":leave"); }
		public void OnDidEnterPopup() { log.Add(Id + ":did"); }
		void OnEscape() { log.Add(Id + ":escape"); }
	}

	// A fresh start with no saves, then the test scene entered through Scene.
	static void Start()
	{
		Host.Reset(typeof(Scene).Assembly);
		PlayerPrefs.DeleteAll();
		log.Clear();
		// The scene holds the game handler and three popups that start inactive under UI.
		Host.Scenes["FrameworkTest"] = new[]
		{
			new ObjectSpec("Game", "TestScene"),
			new ObjectSpec("UI").With(
				new ObjectSpec("APopup", "TestPopup").Inactive(),
				new ObjectSpec("BPopup", "TestPopup").Inactive(),
				new ObjectSpec("CPopup", "TestPopup").Inactive()),
		};
		// Three frames let the scene load and enter, and only the game's entry with parameter "go"
		// is logged.
		Scene.ChangeUnityScene("FrameworkTest", "Game", "go", "Loading_Splash");
		Host.RunFrames(3);
		Assert.Equal(new[] { "Game:enter:go" }, log);
	}

	[Fact]
	public void PopupsStackAndCloseLeaveFirstThenCallback()
	{
		Start();
		Scene.ShowPopup("APopup", 1);
		Scene.ShowPopup("BPopup", 2, result =>
		{
			log.Add("B:callback:" + result + ":" + GameObject.Find("BPopup"));
			Scene.ShowPopup("CPopup");
		});
		GameObject b = Scene.CurrentPopup();
		Assert.Equal("BPopup", b.name);
		Assert.True(GameObject.Find("APopup") != null && b.activeSelf);

		Scene.ClosePopup("BPopup", "ok");
		// A second close of the same popup adds nothing; the leave is logged at once, but the
		// callback waits for the next Step.
		Scene.ClosePopup("BPopup", "again");
		Assert.Equal("B:leave", log[log.Count - 1]);
		Host.Step();

		// The callback gets the first close's "ok" and finds no active BPopup, which logs as
		// empty; the popup it opens, C, then enters and finishes entering.
		Assert.Equal(new[] { "Game:enter:go", "A:enter:1", "A:did", "B:enter:2", "B:did", "B:leave", "B:callback:ok:", "C:enter:", "C:did" }, log);
		Assert.False(b.activeSelf);
		Assert.Equal("CPopup", Scene.CurrentPopup().name);
	}

	[Fact]
	public void QueuedPopupWaitsBehindAClosingPopup()
	{
		Start();
		Scene.ShowPopup("APopup");
		Scene.ClosePopup("APopup");
		Scene.QueuePopup("BPopup", 5, null);
		Assert.DoesNotContain("B:enter:5", log);
		Host.Step();
		// Entries 3 and 4 follow the game's entry and A's enter and did: B enters only after A has
		// left.
		Assert.Equal(new[] { "A:leave", "B:enter:5" }, log.GetRange(3, 2));
		Assert.Equal("BPopup", Scene.CurrentPopup().name);
	}

	[Fact]
	public void EscapeGoesToTheTopPopupElseToTheScene()
	{
		Start();
		// Escape handling is switched on before the key press.
		Scene.EnableAndroidEscapeEvent = true;
		Scene.ShowPopup("APopup");
		Scene.ShowPopup("BPopup");
		Host.KeyPress(KeyCode.Escape);
		Host.Step();
		Assert.Contains("B:escape", log);
		Assert.DoesNotContain("A:escape", log);

		Scene.ClosePopup("BPopup");
		Scene.ClosePopup("APopup");
		// The Step lets both closes finish, so escape then falls through to the scene.
		Host.Step();
		Host.KeyPress(KeyCode.Escape);
		Host.Step();
		Assert.Equal("Game:escape", log[log.Count - 1]);
	}

	[Fact]
	public void LockIgnoresTaps()
	{
		Start();
		int clicks = 0;
		tk2dUIItem button = new GameObject("Button").AddComponent<tk2dUIItem>();
		button.OnClick += () => ++clicks;
		Scene.Lock(true, "Loading");
		// While locked, the tap reaches no click handler; after the unlock the same tap counts
		// once.
		Host.Tap(button.gameObject);
		Assert.Equal(0, clicks);
		Scene.Unlock();
		Host.Tap(button.gameObject);
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void SendMessageReachesAPrivateMethodOfTheLiveHandler()
	{
		Start();
		Scene.SendMessage<TestScene>("Secret", 7);
		Assert.Equal("Game:secret:7", log[log.Count - 1]);
		// No popup is shown, so there is no live TestPopup, and with RequireReceiver exactly one
		// error is logged.
		Scene.SendMessage<TestPopup>("OnEscape", null, SendMessageOptions.RequireReceiver);
		Assert.Single(Host.Errors);
	}

	[Fact]
	public void WalletChangesCallBackAndSurviveARestartWithoutSave()
	{
		Start();
		var seen = new List<string>();
		Wallet.itemChangedCallback += (item, count) => seen.Add(item.id + count);
		Wallet.Gain("coin", 10, "test");
		Wallet.Use("coin", 3);
		Assert.Equal(new[] { "coin10", "coin7" }, seen);

		// The restart comes without any explicit save, yet the balance of 7 is still read.
		Host.Reset(typeof(Scene).Assembly);
		Assert.Equal(7, Wallet.GetItemCount("coin"));
		// An item never gained comes back as null.
		Assert.Null(Wallet.Get("hammer"));
	}

	[Fact]
	public void PoolGivesBackAnAbandonedObject()
	{
		Start();
		GameObject first = BMPool.GetItem("Effect");
		Assert.NotSame(first, BMPool.GetItem("Effect"));
		// An abandoned object is deactivated, then handed out again and reactivated by the next
		// GetItem for the same name.
		BMPool.Abandon(first);
		Assert.False(first.activeSelf);
		Assert.Same(first, BMPool.GetItem("Effect"));
		Assert.True(first.activeSelf);
	}
}
