/*
 * Pools of instances of the prefab of each name. GetItem hands out a free instance, or a new one
 * made from Resources, under the given parent; Abandon gives one back. An instance is free when
 * it is inactive, or for a BMRecycler when IsPrepared says so; Reset and Release switch it on and
 * off.
 */
using System.Collections.Generic;
using UnityEngine;
using PriveLio.Diagnostics;

public static class BMPool
{
	static Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

	public static GameObject GetItem(string prefab, Transform parent = null)
	{
		List<GameObject> pool = GetPool(prefab);
		GameObject item = pool.Find(IsFree);
		if (item == null)
		{
			item = Create(prefab, pool);
			if (item == null) return null;
		}

		item.transform.SetParent(parent, false);
		BMRecycler recycler = item.GetComponent<BMRecycler>();
		if (recycler != null) recycler.Reset();
		else item.SetActive(true);
		return item;
	}

	public static T GetItem<T>(string prefab, Transform parent = null) where T : Component
	{
		GameObject item = GetItem(prefab, parent);
		return item != null ? item.GetComponent<T>() : null;
	}

	public static void Abandon(GameObject item)
	{
		BMRecycler recycler = item.GetComponent<BMRecycler>();
		if (recycler != null) recycler.Release();
		else item.SetActive(false);
	}

	/// <summary>
	/// Makes free instances until the pool holds count of them in all.
	/// </summary>
	public static void WarmUpItem(string prefab, int count)
	{
		List<GameObject> pool = GetPool(prefab);
		while (pool.Count < count)
		{
			GameObject item = Create(prefab, pool);
			if (item == null) return;
			Abandon(item);
		}
	}

	static List<GameObject> GetPool(string prefab)
	{
		List<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pools[prefab] = pool = new List<GameObject>();
		}
		// Instances destroyed with their scene drop out.
		pool.RemoveAll(item => item == null);
		return pool;
	}

	static bool IsFree(GameObject item)
	{
		BMRecycler recycler = item.GetComponent<BMRecycler>();
		return recycler != null ? recycler.IsPrepared : !item.activeSelf;
	}

	static GameObject Create(string prefab, List<GameObject> pool)
	{
		GameObject original = Resources.Load<GameObject>(prefab);
		Debugger.Assert(original != null, "BMPool : no prefab " + prefab);
		if (original == null) return null;

		GameObject item = Object.Instantiate(original);
		pool.Add(item);
		return item;
	}
}
