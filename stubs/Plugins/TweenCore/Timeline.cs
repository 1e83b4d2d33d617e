/*
 * Stand-in for the timeline machinery inside HOTween (Holoville) and DOTween (Demigiant), shared by
 * both engines' stand-ins: one tween or sequence on a timeline with duration, loops (Restart or
 * Yoyo, -1 for ever), easing, nested tweens and callbacks at times; a runner per engine that keeps
 * the root tweens and advances them from a hidden ticker object by Time.deltaTime each frame.
 * A tween reads its start values when it first plays (a nested one when its sequence reaches it),
 * fires OnComplete once at its end, is never called back once killed, and dies with its target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StandIns.Tweening
{
	/// <summary>A tweener (channels) or a sequence (items) on one timeline.</summary>
	public abstract class Timeline
	{
		internal struct Item { internal float time; internal Timeline tween; internal Action callback; }

		internal Runner runner;
		internal Timeline parent;
		internal object target, id;
		internal int intId = -1;
		internal float duration, delayLeft, pos;
		internal int loops = 1;
		internal bool isSequence, yoyo, speedBased, playing, started, begun, atEnd, killed, done, muteCallbacks;
		internal Action onComplete;
		internal readonly List<Channel> channels = new List<Channel>();
		internal readonly List<Item> items = new List<Item>();
		internal float seqEnd;
		internal Enum ease;
		internal float amplitude, period;

		bool Muted { get { return muteCallbacks || (parent != null && parent.Muted); } }
		internal bool IsDestroyed { get { return killed || done || (parent != null && parent.IsDestroyed); } }
		internal float Cycle { get { return isSequence ? seqEnd : duration; } }
		internal float Length { get { return loops < 0 ? float.PositiveInfinity : Cycle * Math.Max(loops, 1); } }
		/// <summary>The time a nested tween takes in its sequence (an endless one counts one cycle).</summary>
		internal float Span { get { return loops < 0 ? Cycle : Length; } }

		#region Building
		internal void Add(float time, Timeline tween)
		{
			if (tween.runner != null) tween.runner.Detach(tween);
			tween.parent = this;
			tween.playing = true;
			items.Add(new Item { time = time, tween = tween });
			seqEnd = Math.Max(seqEnd, time + tween.Span);
		}

		internal void AddCallback(float time, Action callback)
		{
			items.Add(new Item { time = time, callback = callback });
			seqEnd = Math.Max(seqEnd, time);
		}

		internal void AddChannel(Channel ch, bool from)
		{
			channels.Add(ch);
			if (from) ch.StartFrom();
		}
		#endregion

		#region Control
		internal void Step(float dt)
		{
			if (delayLeft > 0f)
			{
				delayLeft -= dt;
				if (delayLeft > 0f) return;
				dt = -delayLeft;
				delayLeft = 0f;
			}
			Start();
			Goto(Math.Min(pos + dt, Length));
		}

		/// <summary>Jumps to the end and calls back; an endless tween is left alone.</summary>
		internal bool CompleteNow(bool withInnerCallbacks)
		{
			if (IsDestroyed || loops < 0) return false;
			delayLeft = 0f;
			Start();
			muteCallbacks = !withInnerCallbacks;
			Goto(Length);
			muteCallbacks = false;
			return true;
		}

		internal void Kill()
		{
			if (IsDestroyed) return;
			killed = true;
			playing = false;
			if (runner != null) runner.Detach(this);
		}

		internal bool Involves(Func<Timeline, bool> match)
		{
			if (killed) return false;
			if (match(this)) return true;
			foreach (var it in items)
				if (it.tween != null && it.tween.Involves(match)) return true;
			return false;
		}
		#endregion

		#region Playing
		void Start()
		{
			if (started) return;
			started = true;
			foreach (var ch in channels) ch.Startup();
			if (speedBased && parent == null && duration > 0f)
			{
				float dist = 0f;
				foreach (var ch in channels) dist = Math.Max(dist, ch.Distance());
				duration = dist / duration;
			}
		}

		bool TargetGone()
		{
			var o = target as UnityEngine.Object;
			return !ReferenceEquals(o, null) && o == null;
		}

		int CycleIndex(float p)
		{
			float c = Cycle;
			if (c <= 0f) return 0;
			int n = (int)Math.Floor(p / c);
			return loops > 0 ? Math.Min(n, Math.Max(loops, 1) - 1) : n;
		}

		/// <summary>Moves to time p of this timeline (delay excluded), firing what it passes.</summary>
		internal void Goto(float p)
		{
			if (killed) return;
			if (TargetGone()) { Kill(); return; }
			Start();
			float from = pos;
			pos = p;
			float cycle = Cycle;
			int c0 = CycleIndex(from), c1 = CycleIndex(p);
			for (int c = Math.Max(c0, c1 - 1); c <= c1; c++)
			{
				float a = c == c0 ? from - c * cycle : 0f, b = c == c1 ? p - c * cycle : cycle;
				bool flip = yoyo && (c & 1) == 1;
				Render(flip ? cycle - b : b, cycle);
				// A yoyo's turning point was already passed at the end of the previous cycle.
				if (items.Count > 0 && !Muted) FireCallbacks(a, b, flip, !begun || (c != c0 && !yoyo), cycle);
				begun = true;
				if (killed) return;
			}
			bool end = p >= Length;
			if (end && !atEnd)
			{
				atEnd = true;
				if (parent == null) { done = true; playing = false; if (runner != null) runner.Detach(this); }
				if (onComplete != null) onComplete();
			}
			else if (!end) atEnd = false;
		}

		void Render(float t, float cycle)
		{
			if (channels.Count > 0)
			{
				float linear = cycle > 0f ? t / cycle : 1f, e = Easing.Evaluate(ease, linear, amplitude, cycle > 0f ? period / cycle : 0f);
				foreach (var ch in channels) ch.Apply(linear, e);
			}
			if (items.Count == 0) return;
			// Tweens not yet reached go first (the earliest last), then those already passed (by end),
			// then the running ones: the tween that owns the moment sets a shared property last.
			foreach (var it in items.Where(i => i.tween != null && !i.tween.killed).OrderBy(i => Rank(i, t)).ToList())
			{
				if (t < it.time && !it.tween.started) continue;
				var tw = it.tween;
				float local = Math.Max(0f, t - it.time);
				tw.Goto(tw.loops < 0 ? local : Math.Min(local, tw.Length));
			}
		}

		static float Rank(Item it, float t)
		{
			if (t < it.time) return -1e6f - it.time;
			float end = it.time + it.tween.Span;
			return t >= end ? end : 1e6f + it.time;
		}

		void FireCallbacks(float a, float b, bool flip, bool inclusive, float cycle)
		{
			var due = new List<Item>();
			foreach (var it in items)
			{
				if (it.callback == null) continue;
				float r = flip ? cycle - it.time : it.time;
				if ((a < r || (inclusive && a == r)) && r <= b) due.Add(new Item { time = r, callback = it.callback });
			}
			due.Sort((x, y) => x.time.CompareTo(y.time));
			foreach (var it in due)
			{
				if (IsDestroyed) return;
				it.callback();
			}
		}
		#endregion
	}

	/// <summary>One value of one target that a tweener drives: a plain value, Euler angles, or a curved path.</summary>
	public sealed class Channel
	{
		readonly Func<object> get;
		readonly Action<object> set;
		readonly object endArg;
		readonly bool relative, euler, beyond360;
		readonly Vector3[] path;
		readonly Enum ease;
		Type type;
		float[] a, b, cum;
		float[][] pts;
		bool ready;

		internal Channel(Func<object> get, Action<object> set, object endArg, bool relative, bool euler = false,
			bool beyond360 = false, Vector3[] path = null, Enum ease = null)
		{
			this.get = get; this.set = set; this.endArg = endArg; this.relative = relative;
			this.euler = euler; this.beyond360 = beyond360; this.path = path; this.ease = ease;
		}

		/// <summary>A channel on a property or field named on the target, found by reflection.</summary>
		internal static Channel ByName(object target, string name, object endArg, bool relative, bool beyond360 = false,
			Vector3[] path = null, Enum ease = null)
		{
			var t = target.GetType();
			var prop = t.GetProperty(name);
			var field = prop == null ? t.GetField(name) : null;
			if (prop == null && field == null) throw new ArgumentException("HOTween: " + t.Name + " has no public member " + name);
			Func<object> get = prop != null ? (Func<object>)(() => prop.GetValue(target)) : () => field.GetValue(target);
			Action<object> set = prop != null ? (Action<object>)(v => prop.SetValue(target, v)) : v => field.SetValue(target, v);
			var memberType = prop != null ? prop.PropertyType : field.FieldType;
			bool euler = memberType == typeof(Quaternion) && path == null;
			return new Channel(get, set, endArg, relative, euler, beyond360, path, ease);
		}

		object Read() { object v = get(); return euler ? ((Quaternion)v).eulerAngles : v; }

		internal void Startup()
		{
			if (ready) return;
			ready = true;
			object v = Read();
			type = v.GetType();
			a = ToArray(v);
			if (path != null)
			{
				pts = new float[path.Length + 1][];
				pts[0] = a;
				cum = new float[pts.Length];
				for (int i = 0; i < path.Length; i++)
				{
					pts[i + 1] = Add(ToArray(path[i]), relative ? a : null);
					cum[i + 1] = cum[i] + Dist(pts[i], pts[i + 1]);
				}
				return;
			}
			b = Add(ToArray(endArg), relative ? a : null);
			if (euler && !beyond360)
				for (int i = 0; i < 3; i++) b[i] = a[i] + Wrap(b[i] - a[i]);
		}

		/// <summary>A From tween: the given value becomes the start, at once; the current one the end.</summary>
		internal void StartFrom()
		{
			ready = true;
			object v = Read();
			type = v.GetType();
			b = ToArray(v);
			a = Add(ToArray(endArg), relative ? b : null);
			Apply(0f, 0f);
		}

		internal float Distance() { return path != null ? cum[cum.Length - 1] : Dist(a, b); }

		/// <summary>Sets the value at eased progress e (a plugin's own ease works from the linear progress).</summary>
		internal void Apply(float linear, float e)
		{
			if (ease != null) e = Easing.Evaluate(ease, linear, 0f, 0f);
			var v = new float[a.Length];
			if (path != null) PathAt(e, v);
			else for (int i = 0; i < v.Length; i++) v[i] = a[i] + (b[i] - a[i]) * e;
			object o = FromArray(type, v);
			set(euler ? Quaternion.Euler((Vector3)o) : o);
		}

		void PathAt(float e, float[] v)
		{
			float total = cum[cum.Length - 1], d = e * total;
			int i = 0;
			while (i < pts.Length - 2 && d > cum[i + 1]) i++;
			float seg = cum[i + 1] - cum[i], u = seg > 0f ? (d - cum[i]) / seg : 1f;
			float[] p1 = pts[i], p2 = pts[Math.Min(i + 1, pts.Length - 1)];
			float[] p0 = i > 0 ? pts[i - 1] : null, p3 = i + 2 < pts.Length ? pts[i + 2] : null;
			for (int k = 0; k < v.Length; k++)
			{
				float q0 = p0 != null ? p0[k] : 2f * p1[k] - p2[k], q3 = p3 != null ? p3[k] : 2f * p2[k] - p1[k];
				// Catmull-Rom: the curve passes through every point of the path.
				v[k] = 0.5f * (2f * p1[k] + (p2[k] - q0) * u + (2f * q0 - 5f * p1[k] + 4f * p2[k] - q3) * u * u
					+ (3f * p1[k] - q0 - 3f * p2[k] + q3) * u * u * u);
			}
		}

		static float Wrap(float d) { d %= 360f; return d > 180f ? d - 360f : d <= -180f ? d + 360f : d; }

		static float[] Add(float[] x, float[] y)
		{
			if (y != null) for (int i = 0; i < x.Length && i < y.Length; i++) x[i] += y[i];
			return x;
		}

		static float Dist(float[] x, float[] y)
		{
			float s = 0f;
			for (int i = 0; i < x.Length; i++) s += (y[i] - x[i]) * (y[i] - x[i]);
			return (float)Math.Sqrt(s);
		}

		static float[] ToArray(object v)
		{
			switch (v)
			{
				case float f: return new[] { f };
				case int i: return new[] { (float)i };
				case double d: return new[] { (float)d };
				case Vector2 v2: return new[] { v2.x, v2.y };
				case Vector3 v3: return new[] { v3.x, v3.y, v3.z };
				case Color c: return new[] { c.r, c.g, c.b, c.a };
				case Quaternion q: return ToArray(q.eulerAngles);
				default: throw new ArgumentException("Tween: cannot tween a value of type " + (v == null ? "null" : v.GetType().Name));
			}
		}

		static object FromArray(Type t, float[] v)
		{
			if (t == typeof(float)) return v[0];
			if (t == typeof(int)) return (int)Math.Round(v[0]);
			if (t == typeof(double)) return (double)v[0];
			if (t == typeof(Vector2)) return new Vector2(v[0], v[1]);
			if (t == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
			return new Color(v[0], v[1], v[2], v[3]);
		}
	}

	/// <summary>Robert Penner's easing curves, by the name of an engine's ease value (In/Out/InOut + family).</summary>
	internal static class Easing
	{
		internal static float Evaluate(Enum ease, float t, float amplitude, float period)
		{
			string n = ease == null ? "OutQuad" : ease.ToString();
			if (n.StartsWith("Ease")) n = n.Substring(4);
			if (n == "Unset") n = "OutQuad";
			if (n == "Linear") return t;
			if (n.StartsWith("InOut"))
			{
				n = n.Substring(5);
				return t < 0.5f ? In(n, 2f * t, amplitude, period) / 2f : 1f - In(n, 2f - 2f * t, amplitude, period) / 2f;
			}
			if (n.StartsWith("Out")) return 1f - In(n.Substring(3), 1f - t, amplitude, period);
			return In(n.Substring(2), t, amplitude, period);
		}

		static float In(string family, float t, float amplitude, float period)
		{
			switch (family)
			{
				case "Sine": return 1f - (float)Math.Cos(t * Math.PI / 2);
				case "Quad": return t * t;
				case "Cubic": return t * t * t;
				case "Quart": return t * t * t * t;
				case "Quint": return t * t * t * t * t;
				case "Expo": return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
				case "Circ": return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
				case "Back":
					float s = amplitude > 0f ? amplitude : 1.70158f;
					return t * t * ((s + 1f) * t - s);
				case "Bounce": return 1f - OutBounce(1f - t);
				case "Elastic":
					if (t <= 0f || t >= 1f) return t;
					float p = period > 0f ? period : 0.3f, amp = amplitude, shift;
					if (amp < 1f) { amp = 1f; shift = p / 4f; }
					else shift = p / (2f * (float)Math.PI) * (float)Math.Asin(1f / amp);
					return -(amp * (float)Math.Pow(2, 10 * (t - 1)) * (float)Math.Sin((t - 1 - shift) * 2 * Math.PI / p));
				default: throw new ArgumentException("Tween: unknown ease " + family);
			}
		}

		static float OutBounce(float t)
		{
			const float k = 7.5625f, d = 2.75f;
			if (t < 1f / d) return k * t * t;
			if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
			t -= 2.625f / d;
			return k * t * t + 0.984375f;
		}
	}

	/// <summary>One engine's root tweens, advanced each frame by a hidden ticker object made on demand.</summary>
	internal sealed class Runner
	{
		readonly string name;
		internal readonly List<Timeline> roots = new List<Timeline>();
		GameObject ticker;

		internal Runner(string name) { this.name = name; }

		internal void Add(Timeline t)
		{
			t.runner = this;
			roots.Add(t);
			if (ticker == null)
			{
				ticker = new GameObject(name);
				ticker.hideFlags = HideFlags.HideAndDontSave;
				UnityEngine.Object.DontDestroyOnLoad(ticker);
				ticker.AddComponent<TweenTicker>().runner = this;
			}
		}

		internal void Detach(Timeline t) { roots.Remove(t); t.runner = null; }

		internal void Update(float dt)
		{
			foreach (var t in roots.ToArray())
			{
				if (!t.playing || t.IsDestroyed || t.parent != null) continue;
				try { t.Step(dt); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		/// <summary>Applies act to each live root tween that match accepts; counts those act handled.</summary>
		internal int Each(Func<Timeline, bool> match, Func<Timeline, bool> act)
		{
			int n = 0;
			foreach (var t in roots.ToArray())
				if (!t.IsDestroyed && match(t) && act(t)) n++;
			return n;
		}

		internal bool Any(Func<Timeline, bool> match, bool playingOnly)
		{
			foreach (var t in roots)
				if (!t.IsDestroyed && (t.playing || !playingOnly) && t.Involves(match)) return true;
			return false;
		}
	}

	/// <summary>The hidden object's behaviour: advances its engine's tweens by the frame's time.</summary>
	public sealed class TweenTicker : MonoBehaviour
	{
		internal Runner runner;

		void Update()
		{
			if (runner != null) runner.Update(Time.deltaTime);
		}
	}
}
