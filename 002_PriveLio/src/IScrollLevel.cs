/*
 * Extends IScrollPage with a per-level update whose out flag, which an implementer must assign,
 * reports whether the level is enabled.
 */
using UnityEngine;

public interface IScrollLevel : IScrollPage
{
	void OnUpdateLevel(tk2dUIScrollPage scrollPage, GameObject level, int pageIndex, int levelIndex, out bool enable);
}
