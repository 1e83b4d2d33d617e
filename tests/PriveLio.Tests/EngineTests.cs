/*
 * The engine stand-in's rules that the game's jobs rest on: coroutines by name, frame time,
 * the end-of-frame Destroy with Unity's null rule, and deactivation stopping coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
	class Ticker : MonoBehaviour
	{
		public int ticks;
		public float doneAt = -1f;

		IEnumerator CoTick()
		{
			while (true)
			{
				++ticks;
				yield return null;
			}
		}

		IEnumerator CoWait(float seconds)
		{
			yield return new WaitForSeconds(seconds);
			doneAt = Time.time;
		}
	}

	static Ticker Fresh()
	{
		Host.Reset();
		return new GameObject("ticker").AddComponent<Ticker>();
	}

	[Fact]
	public void ACoroutineStartedByNameStopsByName()
	{
		Ticker t = Fresh();
		t.StartCoroutine("CoTick");
		Host.RunFrames(3);
		Assert.Equal(4, t.ticks);
		t.StopCoroutine("CoTick");
		Host.RunFrames(3);
		Assert.Equal(4, t.ticks);
	}

	[Fact]
	public void WaitForSecondsCountsFrameTime()
	{
		Ticker t = Fresh();
		t.StartCoroutine("CoWait", 1f);
		Host.RunFrames(59);
		Assert.Equal(-1f, t.doneAt);
		Host.Step();
		Assert.Equal(1f, t.doneAt, 3);
	}

	[Fact]
	public void DestroyTakesEffectAtTheEndOfTheFrameAndTheObjectThenEqualsNull()
	{
		Ticker t = Fresh();
		GameObject go = t.gameObject;
		Object.Destroy(go);
		Assert.True(go != null);
		Assert.NotNull(GameObject.Find("ticker"));
		Host.Step();
		Assert.True(go == null);
		Assert.True(t == null);
		Assert.False(go);
		Assert.Null(GameObject.Find("ticker"));
	}

	[Fact]
	public void ADisabledObjectsCoroutinesStop()
	{
		Ticker t = Fresh();
		t.StartCoroutine("CoTick");
		t.gameObject.SetActive(false);
		t.gameObject.SetActive(true);
		Host.RunFrames(3);
		Assert.Equal(1, t.ticks);
	}
}
