/*
 * Picks random piece colors for the board and maps a level's stored color entries to color
 * indices.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SeltaVex;

public class CustomAction : MonoBehaviour
{
	#region INTERFACE

	void Awake()
	{
	}

	/// <summary>
	/// Redraws until the result differs from except; any value below zero skips the check and
	/// returns the first draw.
	/// </summary>
	public int GetRandomColorIndex(int except = -1)
	{
		if (except > -1)
		{
			int refIndex = -1;
			do
			{
				refIndex = GetColorIndex();
			}
			while (refIndex == except);

			return refIndex;
		}

		return GetColorIndex();
	}

    private int GetColorIndex()
    {
        if (JMFUtils.GM.State == JMF_GAMESTATE.BONUS)
        {
        	// 보너스 라운드에서는 모든 블럭이 대상이다
        	return BMTool.Rand(0, 6);
        }

        // Outside bonus time, only colors listed in GM.colorIndices can come out, chosen by a
        // random position in that list.
        return JMFUtils.GM.colorIndices[BMTool.Rand(0, JMFUtils.GM.colorIndices.Count)];
    }

    private void AddExtraMoves()
    {
        BMSoundHelper.Play("item_extramoves");
    }

    public int GetColorIndex(Data.Level _level, int _colorIndex = -1)
    {
		// Subtracts one from the level's stored entry, so an entry of 3 yields color index 2.
		return _level.colors[_colorIndex] - 1;
    }

	#endregion
}
