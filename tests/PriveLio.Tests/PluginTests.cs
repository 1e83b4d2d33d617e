/*
 * The plugin stand-ins' rules that the game loop rests on: tween callbacks come at the end of the
 * whole timeline and never after a kill, Complete jumps to the end and calls back, and a toggle
 * button sends its message only when tapped.
 */
using DG.Tweening;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class PluginTests
{
	class ToggleListener : MonoBehaviour
	{
		public int messages;

		void OnToggleSFX(tk2dUIToggleButton toggle) { messages++; }
	}

	static Transform Fresh()
	{
		Host.Reset(typeof(HOTween).Assembly);
		return new GameObject("piece").transform;
	}

	[Fact]
	public void HOTweenSequenceCompletesAfterItsWholeLength()
	{
		var t = Fresh();
		int done = 0;
		var seq = new Holoville.HOTween.Sequence(new SequenceParms().OnComplete(() => done++));
		seq.Insert(0f, HOTween.To(t, 0.5f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 2f))));
		seq.Append(HOTween.To(t, 0.25f, new TweenParms().Prop("localPosition", new Vector3(0f, 5f, 0f))));
		var sprite = t.gameObject.AddComponent<tk2dSprite>();
		seq.Insert(0.2f, HOTween.To(sprite, 0.8f, "color", new Color(1f, 1f, 1f, 0f)));
		Host.RunSeconds(0.5f);
		Assert.Equal(Vector3.one, t.localScale);
		seq.Play();
		Host.RunSeconds(0.9f);
		Assert.Equal(0, done);
		Host.RunSeconds(0.15f);
		Assert.Equal(1, done);
		Assert.Equal(new Vector3(2f, 2f, 2f), t.localScale);
		Assert.Equal((new Vector3(0f, 5f, 0f), 0f), (t.localPosition, sprite.color.a));
	}

	[Fact]
	public void KilledTweenNeverCallsBack()
	{
		var t = Fresh();
		int calls = 0;
		var tween = HOTween.To(t, 1f, new TweenParms().Prop("localScale", Vector3.zero).OnComplete(() => calls++));
		var seq = new Holoville.HOTween.Sequence(new SequenceParms().OnComplete(() => calls++));
		seq.AppendInterval(0.5f);
		seq.Play();
		Host.RunFrames(10);
		Assert.Equal(1, HOTween.Kill(t));
		seq.Kill();
		Host.RunSeconds(2f);
		Assert.Equal(0, calls);
		Assert.True(tween.destroyed);
	}

	[Fact]
	public void DOTweenCompleteByIdJumpsToTheEndAndCallsBack()
	{
		var t = Fresh();
		int calls = 0;
		t.DOMove(new Vector3(1f, 2f, 3f), 1f).SetId(7).OnComplete(() => calls++);
		Host.RunFrames(3);
		Assert.Equal(1, DOTween.Complete(7));
		Assert.Equal(new Vector3(1f, 2f, 3f), t.position);
		Assert.Equal(1, calls);
		Host.RunSeconds(1f);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void ToggleButtonSendsItsMessageOnlyOnATap()
	{
		var go = Fresh().gameObject;
		var listener = new GameObject("popup").AddComponent<ToggleListener>();
		go.AddComponent<tk2dUIItem>();
		var toggle = go.AddComponent<tk2dUIToggleButton>();
		toggle.sendMessageTarget = listener.gameObject;
		toggle.SendMessageOnToggleMethodName = "OnToggleSFX";
		int toggled = 0;
		toggle.OnToggle += b => toggled++;

		toggle.IsOn = true;
		Assert.Equal(0, listener.messages);
		Host.Tap(go);
		Assert.Equal((false, 2, 1), (toggle.IsOn, toggled, listener.messages));
		tk2dUIManager.Instance.InputEnabled = false;
		Host.Tap(go);
		Assert.Equal((false, 1), (toggle.IsOn, listener.messages));
	}
}
