/*
 * Stand-in for HOTween (Holoville), the game's main tween engine: HOTween.To/From set the target's
 * public properties and fields named in TweenParms (relative or absolute, through PlugQuaternion
 * Euler angles or a PlugVector3Path curve), with easing, delay, loops, speed-based duration, ids
 * and OnComplete; a Sequence places tweens and callbacks on a timeline and starts only on Play,
 * a tweener at once. HOTween.Kill/Complete/IsTweening find tweens by target or id. The timeline
 * work is the shared core in stubs/Plugins/TweenCore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using StandIns.Tweening;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInSine, EaseOutSine, EaseInOutSine, EaseInQuad, EaseOutQuad, EaseInOutQuad,
		EaseInCubic, EaseOutCubic, EaseInOutCubic, EaseInQuart, EaseOutQuart, EaseInOutQuart,
		EaseInQuint, EaseOutQuint, EaseInOutQuint, EaseInExpo, EaseOutExpo, EaseInOutExpo,
		EaseInCirc, EaseOutCirc, EaseInOutCirc, EaseInElastic, EaseOutElastic, EaseInOutElastic,
		EaseInBack, EaseOutBack, EaseInOutBack, EaseInBounce, EaseOutBounce, EaseInOutBounce
	}

	/// <summary>
	/// Only Restart and Yoyo exist in this stub; HOTween's LoopType also has Incremental and
	/// YoyoInverse.
	/// </summary>
	public enum LoopType { Restart, Yoyo }

	/// <summary>
	/// Only Curved exists in this stub; HOTween's PathType also has Linear, which goes in straight
	/// lines from point to point.
	/// </summary>
	public enum PathType { Curved }

	public interface IHOTweenComponent { }

	public static class HOTween
	{
		internal static Runner runner = new Runner("HOTween");

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms) { return new Tweener(p_target, p_duration, p_parms, false); }

		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal)
		{
			return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
		}

		public static Tweener From(object p_target, float p_duration, TweenParms p_parms) { return new Tweener(p_target, p_duration, p_parms, true); }

		/// <summary>Kills the tweens of the target, nested ones too (their sequence goes on without them).</summary>
		public static int Kill(object p_target) { return KillWhere(t => ReferenceEquals(t.target, p_target)); }

		public static int Kill(int p_intId) { return KillWhere(t => t.intId == p_intId); }

		public static int Complete(object p_target) { return CompleteWhere(t => ReferenceEquals(t.target, p_target)); }

		public static int Complete(int p_intId) { return CompleteWhere(t => t.intId == p_intId); }

		public static int Complete(string p_id) { return CompleteWhere(t => Equals(t.id, p_id)); }

		/// <summary>True while a playing tween or sequence involves the target.</summary>
		public static bool IsTweening(object p_target) { return runner.Any(t => ReferenceEquals(t.target, p_target), true); }

		public static bool IsTweening(int p_id) { return runner.Any(t => t.intId == p_id, true); }

		static int CompleteWhere(Func<Timeline, bool> match) { return runner.Each(match, t => t.CompleteNow(true)); }

		static int KillWhere(Func<Timeline, bool> match)
		{
			var hits = new List<Timeline>();
			Action<Timeline> walk = null;
			walk = t =>
			{
				if (t.killed) return;
				if (match(t)) hits.Add(t);
				else foreach (var it in t.items) if (it.tween != null) walk(it.tween);
			};
			runner.Each(t => true, t => { walk(t); return false; });
			foreach (var t in hits) t.Kill();
			return hits.Count;
		}
	}

	public class Tweener : ABSTweenComponent
	{
		internal Tweener(object target, float duration, TweenParms parms, bool from)
		{
			this.target = target;
			this.duration = duration;
			parms.ApplyTo(this);
			foreach (var p in parms.props)
			{
				var plugin = p.Item2 as ABSTweenPlugin;
				Channel ch;
				try { ch = plugin != null ? plugin.Make(target, p.Item1) : Channel.ByName(target, p.Item1, p.Item2, p.Item3); }
				catch (ArgumentException e) { Debug.LogError(e.Message); continue; }
				AddChannel(ch, from);
			}
			HOTween.runner.Add(this);
			playing = true;
		}
	}

	public class Sequence : ABSTweenComponent
	{
		public Sequence() : this(null) { }

		public Sequence(SequenceParms p_parms)
		{
			isSequence = true;
			if (p_parms != null) p_parms.ApplyTo(this);
			HOTween.runner.Add(this);
		}

		public float Insert(float p_time, IHOTweenComponent p_twMember) { Add(p_time, (Timeline)p_twMember); return seqEnd; }

		public float Append(IHOTweenComponent p_twMember) { return Insert(seqEnd, p_twMember); }

		public float AppendInterval(float p_duration) { return seqEnd += p_duration; }

		public float InsertCallback(float p_time, TweenDelegate.TweenCallback p_callback)
		{
			AddCallback(p_time, () => p_callback());
			return seqEnd;
		}
	}

	/// <summary>The settings that tweeners and sequences share.</summary>
	public abstract class ABSTweenComponentParms
	{
		int loops = 1, intId = -1;
		LoopType loopType;
		string id;
		Action onComplete;

		internal void SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; }
		internal void SetIntId(int intId) { this.intId = intId; }
		internal void SetId(string id) { this.id = id; }
		internal void SetOnComplete(TweenDelegate.TweenCallback f) { onComplete = () => f(); }

		internal virtual void ApplyTo(Timeline t)
		{
			t.loops = loops;
			t.yoyo = loopType == LoopType.Yoyo;
			t.intId = intId;
			t.id = id;
			t.onComplete = onComplete;
		}
	}

	public class TweenParms : ABSTweenComponentParms
	{
		internal readonly List<Tuple<string, object, bool>> props = new List<Tuple<string, object, bool>>();
		EaseType ease = EaseType.EaseOutQuad;
		float amplitude, period, delay;
		bool speedBased;

		public TweenParms Prop(string p_propName, object p_endVal) { return Prop(p_propName, p_endVal, false); }
		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative) { props.Add(Tuple.Create(p_propName, p_endVal, p_isRelative)); return this; }
		public TweenParms Ease(EaseType p_easeType) { return Ease(p_easeType, 0f, 0f); }
		public TweenParms Ease(EaseType p_easeType, float p_amplitude, float p_period) { ease = p_easeType; amplitude = p_amplitude; period = p_period; return this; }
		public TweenParms Delay(float p_delay) { delay = p_delay; return this; }
		public TweenParms Loops(int p_loops) { return Loops(p_loops, LoopType.Restart); }
		public TweenParms Loops(int p_loops, LoopType p_loopType) { SetLoops(p_loops, p_loopType); return this; }
		public TweenParms SpeedBased() { speedBased = true; return this; }
		public TweenParms Id(string p_id) { SetId(p_id); return this; }
		public TweenParms IntId(int p_intId) { SetIntId(p_intId); return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { SetOnComplete(p_function); return this; }

		internal override void ApplyTo(Timeline t)
		{
			base.ApplyTo(t);
			t.ease = ease;
			t.amplitude = amplitude;
			t.period = period;
			t.delayLeft = delay;
			t.speedBased = speedBased;
		}
	}

	public class SequenceParms : ABSTweenComponentParms
	{
		public SequenceParms Loops(int p_loops) { return Loops(p_loops, LoopType.Restart); }
		public SequenceParms Loops(int p_loops, LoopType p_loopType) { SetLoops(p_loops, p_loopType); return this; }
		public SequenceParms IntId(int p_intId) { SetIntId(p_intId); return this; }
		public SequenceParms OnComplete(TweenDelegate.TweenCallback p_function) { SetOnComplete(p_function); return this; }
	}
}

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	public abstract class ABSTweenComponent : Timeline, IHOTweenComponent
	{
		/// <summary>True once killed or completed: a finished tween cannot play again.</summary>
		public bool destroyed { get { return IsDestroyed; } }

		public void Play() { if (!IsDestroyed) playing = true; }

		public void Pause() { playing = false; }

		public new void Kill() { base.Kill(); }

		public void Complete() { CompleteNow(true); }
	}
}

namespace Holoville.HOTween.Plugins.Core
{
	public abstract class ABSTweenPlugin
	{
		internal abstract Channel Make(object target, string propName);
	}
}

namespace Holoville.HOTween.Plugins
{
	/// <summary>Rotates a Quaternion member through Euler angles; without Beyond360 it takes the short way.</summary>
	public class PlugQuaternion : ABSTweenPlugin
	{
		readonly Vector3 endVal;
		readonly EaseType? easeType;
		readonly bool isRelative;
		bool beyond360;

		public PlugQuaternion(Vector3 p_endVal) { endVal = p_endVal; }
		public PlugQuaternion(Vector3 p_endVal, EaseType p_easeType) : this(p_endVal, p_easeType, false) { }
		public PlugQuaternion(Vector3 p_endVal, EaseType p_easeType, bool p_isRelative) { endVal = p_endVal; easeType = p_easeType; isRelative = p_isRelative; }

		public PlugQuaternion Beyond360() { beyond360 = true; return this; }

		internal override Channel Make(object target, string propName)
		{
			return Channel.ByName(target, propName, endVal, isRelative, beyond360, null, easeType);
		}
	}

	/// <summary>Moves a Vector3 member along a curve from its current value through the points.</summary>
	public class PlugVector3Path : ABSTweenPlugin
	{
		readonly Vector3[] path;
		readonly bool isRelative;

		public PlugVector3Path(Vector3[] p_path, PathType p_pathType) : this(p_path, false, p_pathType) { }
		public PlugVector3Path(Vector3[] p_path, bool p_isRelative, PathType p_pathType) { path = p_path.ToArray(); isRelative = p_isRelative; }

		internal override Channel Make(object target, string propName)
		{
			return Channel.ByName(target, propName, null, isRelative, false, path);
		}
	}
}
