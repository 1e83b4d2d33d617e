/*
 * Stand-in for DOTween (Demigiant), the tween engine of the board's pumps and pieces: the DOMove,
 * DOScale, DORotate and DOColor shortcuts and DOTween.To tween a value from its current one, with
 * SetEase/SetId/SetLoops/SetSpeedBased/OnComplete; a Sequence places tweens, intervals and callbacks
 * on a timeline; DOTween.Complete/Kill/IsTweening find root tweens by id or target. Tweens and
 * sequences play on their own from the next frame, as DOTween's default autoplay does. The
 * timeline work is the shared core in stubs/Plugins/TweenCore.
 */
using System;
using DG.Tweening.Core;
using StandIns.Tweening;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease
	{
		Unset, Linear,
		InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	public enum LoopType { Restart, Yoyo }

	public enum RotateMode { Fast }

	public abstract class Tween : Timeline { }

	public abstract class Tweener : Tween { }

	public sealed class Sequence : Tween
	{
		internal Sequence() { isSequence = true; }
	}

	public static class DOTween
	{
		internal static Runner runner = new Runner("DOTween");

		public static Sequence Sequence() { return Play(new Sequence()); }

		public static TweenerCore<Color, Color, object> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Make<Color, Color>(null, () => getter(), v => setter((Color)v), endValue, duration);
		}

		/// <summary>Sends the tweens to their end and calls back; a Sequence's inner callbacks only withCallbacks.</summary>
		public static int Complete(object targetOrId, bool withCallbacks = false)
		{
			return runner.Each(t => Matches(t, targetOrId), t => t.CompleteNow(withCallbacks));
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			return runner.Each(t => Matches(t, targetOrId), t => { if (complete) t.CompleteNow(false); t.Kill(); return true; });
		}

		public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
		{
			return runner.Each(t => Matches(t, targetOrId) && (t.playing || !alsoCheckIfIsPlaying), t => true) > 0;
		}

		/// <summary>Reserves room for that many live tweens.</summary>
		public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
		{
			runner.roots.Capacity = Math.Max(runner.roots.Count, tweenersCapacity + sequencesCapacity);
		}

		static bool Matches(Timeline t, object targetOrId) { return Equals(t.id, targetOrId) || (t.target != null && ReferenceEquals(t.target, targetOrId)); }

		static T Play<T>(T t) where T : Tween
		{
			runner.Add(t);
			t.playing = true;
			return t;
		}

		internal static TweenerCore<T1, T2, object> Make<T1, T2>(object target, Func<object> get, Action<object> set, T2 endValue, float duration, bool euler = false)
		{
			var t = new TweenerCore<T1, T2, object> { target = target, duration = duration };
			t.AddChannel(new Channel(get, set, endValue, false, euler), false);
			return Play(t);
		}
	}

	public static class ShortcutExtensions
	{
		public static TweenerCore<Vector3, Vector3, object> DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Make<Vector3, Vector3>(target, () => target.position, v => target.position = (Vector3)v, endValue, duration);
		}

		public static TweenerCore<Vector3, Vector3, object> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Make<Vector3, Vector3>(target, () => target.localScale, v => target.localScale = (Vector3)v, endValue, duration);
		}

		/// <summary>Fast mode: the shortest way to the Euler angles, never past 360 degrees.</summary>
		public static TweenerCore<Quaternion, Vector3, object> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return DOTween.Make<Quaternion, Vector3>(target, () => target.rotation, v => target.rotation = (Quaternion)v, endValue, duration, true);
		}

		public static TweenerCore<Color, Color, object> DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return DOTween.Make<Color, Color>(target, () => target.color, v => target.color = (Color)v, endValue, duration);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.yoyo = loopType == LoopType.Yoyo;
			return t;
		}

		/// <summary>The duration becomes units per second (not for tweens nested in a Sequence).</summary>
		public static T SetSpeedBased<T>(this T t) where T : Tween { t.speedBased = true; return t; }

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = () => action(); return t; }

		public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t); return s; }

		public static Sequence AppendInterval(this Sequence s, float interval) { s.seqEnd += interval; return s; }

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.AddCallback(s.seqEnd, () => callback()); return s; }
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween { if (!t.IsDestroyed) t.playing = true; return t; }
	}
}

namespace DG.Tweening.Core
{
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener { }
}
