/*
 * Stands in for the Unity engine's MonoBehaviour, coroutines and Invoke. StartCoroutine runs the
 * routine at once up to its first yield; nested IEnumerators and `yield return StartCoroutine(..)`
 * wait for the inner routine; null or a number waits one frame, WaitForSeconds waits scaled frame
 * time, WaitForEndOfFrame waits for the end of the frame, WaitUntil/WaitWhile poll each frame.
 * Coroutines stop by routine, by Coroutine or by name (only name-started ones), all at once, and
 * when their object is deactivated or destroyed; an exception inside is logged and ends that
 * coroutine. Invoke/InvokeRepeating call a method by name after scaled time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableSent;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Coroutines.Invocation> invokes = new List<Coroutines.Invocation>();

		public bool useGUILayout { get; set; } = true;
		public static void print(object message) { Debug.Log(message); }

		#region Coroutines
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Host.FindMethods(GetType(), methodName).FirstOrDefault(x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType)
				&& (value == null || x.GetParameters().Length == 1));
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)Host.Call(this, m, value);
			return routine == null ? null : Coroutines.Start(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToList()) Coroutines.Stop(c); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.Where(c => c.root == routine).ToList()) Coroutines.Stop(c); }
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) Coroutines.Stop(routine); }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToList()) Coroutines.Stop(c); }
		#endregion

		#region Invoke
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
		/// <summary>
		/// Here a repeatRate of zero or less makes the method run once, which is also how Invoke is
		/// built on it. Unity's InvokeRepeating throws for such a rate.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			MethodInfo m = Host.FindMethods(GetType(), methodName).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			invokes.Add(new Coroutines.Invocation { method = m, due = Time.timeD + time, rate = repeatRate, frame = Time.frameCount });
		}
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method.Name == methodName); }
		public bool IsInvoking() { return invokes.Count > 0; }
		public bool IsInvoking(string methodName) { return invokes.Any(i => i.method.Name == methodName); }
		#endregion
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double resumeAt;
		internal int frame;
		internal bool done;
		internal List<Coroutine> waiters;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Resume has no case for this type, so in this stub it waits one frame like null and resumes
	/// after Update. Unity resumes it after the next FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>A yield that is an IEnumerator: the coroutine waits while keepWaiting is true.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly double until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until - 1e-6; } }
	}

	/// <summary>The scheduler of coroutines and invokes, run by Host.Step.</summary>
	static class Coroutines
	{
		internal sealed class Invocation { internal MethodInfo method; internal double due; internal float rate; internal int frame; }

		static readonly List<Coroutine> all = new List<Coroutine>();
		const double Eps = 1e-6;

		internal static void Reset() { all.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			all.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(Coroutine c)
		{
			c.done = true;
			c.stack.Clear();
			c.owner.coroutines.Remove(c);
		}

		/// <summary>Runs the coroutine until it yields something it has to wait for.</summary>
		static void Advance(Coroutine c)
		{
			c.frame = Time.frameCount;
			c.wait = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop(c);
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count > 0) continue;
					Stop(c);
					if (c.waiters != null)
						foreach (Coroutine w in c.waiters)
							if (!w.done) Advance(w);
					return;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is Coroutine inner && !inner.done) (inner.waiters ??= new List<Coroutine>()).Add(c);
				else if (y is Coroutine) y = null;
				if (y is WaitForSeconds w4s) c.resumeAt = Time.timeD + w4s.seconds;
				c.wait = y;
				return;
			}
		}

		/// <summary>Resumes what waits for this point of the frame: after Update, or at its end.</summary>
		internal static void Resume(bool endOfFrame)
		{
			all.RemoveAll(c => c.done);
			foreach (Coroutine c in all.ToList())
			{
				if (c.done) continue;
				bool ready;
				switch (c.wait)
				{
					case WaitForEndOfFrame _: ready = endOfFrame; break;
					case Coroutine _: ready = false; break;
					case WaitForSeconds _: ready = !endOfFrame && c.frame != Time.frameCount && Time.timeD >= c.resumeAt - Eps; break;
					default: ready = !endOfFrame && c.frame != Time.frameCount; break;
				}
				if (ready) Advance(c);
			}
		}

		internal static void RunInvokes()
		{
			foreach (MonoBehaviour mb in Host.Behaviours.Where(b => b.invokes.Count > 0).ToList())
				foreach (Invocation i in mb.invokes.ToList())
				{
					if (mb.destroyed || !mb.invokes.Contains(i) || i.frame == Time.frameCount || Time.timeD < i.due - Eps) continue;
					if (i.rate > 0f) i.due += i.rate;
					else mb.invokes.Remove(i);
					Host.Call(mb, i.method, null);
				}
		}
	}
}
