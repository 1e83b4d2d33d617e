/*
 * The play scene's shared helpers: the running GameManager, and the scale that fits an object to
 * one board cell (pieces a little smaller, so they keep a gap).
 */
using UnityEngine;

public static class JMFUtils
{
	const float PADDING = 0.9f;

	public static GameManager GM { get; set; }

	public static void autoScale(GameObject go)
	{
		float scale = GetScaleRatio(go, 1f);
		go.transform.localScale = new Vector3(scale, scale, 1f);
	}

	public static void autoScalePadded(GameObject go)
	{
		float scale = GetScaleRatio(go, PADDING);
		go.transform.localScale = new Vector3(scale, scale, 1f);
	}

	/// <summary>
	/// The local scale at which a unit-sized object covers ratio of a cell under its parent.
	/// </summary>
	public static float GetScaleRatio(GameObject go, float ratio)
	{
		float size = GM == null ? 1f : GM.Size;
		Transform parent = go.transform.parent;
		return size * ratio / (parent == null ? 1f : parent.lossyScale.x);
	}
}
