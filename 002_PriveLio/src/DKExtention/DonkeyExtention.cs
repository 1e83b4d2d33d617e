/*
 * Provides Unity helpers: GameObject extensions that combine renderer bounds, destroy components
 * of a type, and gather descendant transforms or components. It also has reflection-based member
 * access by name and a next-occurrence time calculation. The hierarchy walks use an explicit stack
 * instead of recursion. Several helpers return null rather than an empty array when nothing is
 * found, so callers must check for null.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using System.Reflection;

namespace DKExtention
{
    public static class DonkeyExtention
    {
        #region GO_EXTENTIONS
        /// <summary>
        /// Walks the hierarchy depth-first and grows one box around every active renderer's min and
        /// max; an inactive object is skipped along with all its descendants. With keepCenter, the
        /// centre is mirrored through the root's position, e.g. root at (0,0,0) and bounds centred
        /// at (2,0,0) end up centred at (-2,0,0).
        /// </summary>
        public static Bounds GetBoundsRecursive(this GameObject go, bool keepCenter = false)
        {
            if (!go.activeSelf)
            {
                Debug.LogError("Can't calculate bounds from deactivated GameObject.");
                return new Bounds();
            }
            Bounds bounds = new Bounds();
            Stack<Transform> stack = new Stack<Transform>();

            stack.Push(go.transform);
            while (stack.Count > 0)
            {
                Transform tf = stack.Pop();
                if (!tf.gameObject.activeSelf)
                    continue;

                Renderer renderer = tf.GetComponent<Renderer>();
                if (renderer != null)
                {
                    // Matching a default Bounds means no renderer has been added yet. Seeding a
                    // zero-size box at the first renderer's centre keeps the world origin from
                    // being pulled into the result.
                    if (bounds == new Bounds())
                    {
                        bounds = renderer.bounds;
                        bounds = new Bounds(bounds.center, Vector3.zero);
                    }
                    bounds.Encapsulate(renderer.bounds.max);
                    bounds.Encapsulate(renderer.bounds.min);
                }

                for (int i = 0; i < tf.childCount; i++)
                    stack.Push(tf.GetChild(i));
            }
            if (keepCenter)
                bounds.center = go.transform.position - (bounds.center - go.transform.position);
            return bounds;
        }

        /// <summary>
        /// Object.Destroy defers removal until the end of the frame, so the components are still
        /// present right after this returns.
        /// </summary>
        public static void RemoveComponents<T>(this GameObject go) where T : Component
        {
            T[] compArray = go.GetComponents<T>();
            if (compArray == null) return;

            for (int i = 0; i < compArray.Length; i++)
            {
                UnityEngine.Object.Destroy(compArray[i]);
            }
        }

        /// <summary>
        /// Returns every descendant, not only direct children, and excludes tf itself. The stack
        /// means the order is not strict hierarchy order. There is no active check, so inactive
        /// objects are included, and null replaces an empty array.
        /// </summary>
        public static Transform[] GetChildren(this Transform tf)
        {
            List<Transform> children = new List<Transform>();
            Stack<Transform> stack = new Stack<Transform>();

            stack.Push(tf);
            while (stack.Count > 0)
            {
                Transform child = stack.Pop();
                for (int i = 0; i < child.childCount; i++)
                {
                    Transform childChild = child.GetChild(i);
                    children.Add(childChild);
                    stack.Push(childChild);
                }
            }
            return children.Count > 0 ? children.ToArray() : null;
        }

        /// <summary>
        /// GameObject has an instance method with this signature, which always wins over an
        /// extension, so go.GetComponentsInChildren&lt;T&gt;() binds to Unity's; this one runs only
        /// as DonkeyExtention.GetComponentsInChildren&lt;T&gt;(go). It skips the root, takes only
        /// the first T on each descendant, includes inactive ones and returns null on no match.
        /// </summary>
        public static T[] GetComponentsInChildren<T>(this GameObject go) where T : Component
        {
            Transform[] children = GetChildren(go.transform);
            if (children == null) return null;

            List<T> retList = new List<T>();
            for (int n = 0; n < children.Length; n++)
            {
                T comp = children[n].GetComponent<T>();
                if (comp == null) continue;
                retList.Add(comp);
            }
            return retList.Count > 0 ? retList.ToArray() : null;
        }
        #endregion
    }

    public static class DKTool
    {
        /// <summary>
        /// Tries a public field, then a public property, by exact name. The member's declared type
        /// must equal T exactly, so a base or derived type fails and val is set to default.
        /// </summary>
        public static bool GetMemberValue<T>(object target, string propName, out T val)
        {
            FieldInfo fInfo = target.GetType().GetField(propName);
            if (fInfo != null && fInfo.FieldType == typeof(T))
            {
                val = (T)fInfo.GetValue(target);
                return true;
            }

            PropertyInfo pInfo = target.GetType().GetProperty(propName);
            if (pInfo != null && pInfo.PropertyType == typeof(T))
            {
                val = (T)pInfo.GetValue(target, null);
                return true;
            }

            val = default(T);
            return false;
        }

        /// <summary>
        /// Uses the same lookup rules as GetMemberValue and returns false without writing when no
        /// public field or property of exactly type T has that name; a property without a setter
        /// throws from SetValue.
        /// </summary>
        public static bool SetMemberValue<T>(object target, string propName, T val)
        {
            FieldInfo fInfo = target.GetType().GetField(propName);
            if (fInfo != null && fInfo.FieldType == typeof(T))
            {
                fInfo.SetValue(target, val);
                return true;
            }

            PropertyInfo pInfo = target.GetType().GetProperty(propName);
            if (pInfo != null && pInfo.PropertyType == typeof(T))
            {
                pInfo.SetValue(target, val, null);
                return true;
            }

            return false;
        }

		/// <summary>
		/// Returns today at hour:min:sec if that is still ahead of local now, otherwise the same
		/// time tomorrow; e.g. at 23:00, asking for 09:00 gives tomorrow 09:00. An exact match
		/// counts as passed, and out-of-range values throw from the DateTime constructor.
		/// </summary>
		public static DateTime GetNextTime(int hour, int min, int sec)
        {
			DateTime now = DateTime.Now;
			DateTime tomorrow = DateTime.Now.AddDays(1D);

			DateTime timePoint = new DateTime(now.Year, now.Month, now.Day, hour, min, sec);
			DateTime nextTimePoint = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, hour, min, sec);
			return ((timePoint - now).Ticks > 0L) ? timePoint : nextTimePoint;
        }
    }
}
