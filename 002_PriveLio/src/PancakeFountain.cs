/*
 * Keeps four pancake objects and plays a scale-up tween on each one as it is shown. It tracks
 * which ones are still animating so GetPancake can hand out an idle one. Init resets their scales
 * and flags.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PancakeFountain : BMRecycler
{
	public GameObject[] pancakes;

	// 리사이클 사용하지 않기 때문에 관리용
	private bool[] isPlay = new bool[4];

	public PancakeFountain()
	{
	}

	public void Init()
	{
		// Only the first four entries of pancakes are used, so the array needs at least four.
		for (int i = 0; i < 4; ++i)
		{
			pancakes[i].transform.localScale = Vector3.one;
			pancakes[i].SetActive(true);
			isPlay[i] = false;
		}
	}

	public GameObject GetPancake()
	{
		// 끄기를 안하기 때문에 리사이클이 잘 돌아간다.
		for (int i = 0; i < 4; ++i)
		{
			if (pancakes[i].activeSelf && !isPlay[i])
				return pancakes[i];
		}

		// When all four are mid-tween, the first is handed out again and ShowPancake restarts it
		// from zero scale.
		return pancakes[0];
	}

	public void ShowPancake(GameObject pancake)
	{
		int index = GetPancakeIndex(pancake);
		isPlay[index] = true;

		pancake.transform.localScale = Vector3.zero;
		pancake.SetActive(true);

		TweenParms animation = new TweenParms();
		animation.Prop("localScale", Vector3.one);
		// The flag is cleared only when the 0.3-second tween finishes, which makes the pancake
		// available to GetPancake again.
		animation.OnComplete(() => { isPlay[index] = false; });
		HOTween.To(pancake.transform, 0.3f, animation);
	}

	private int GetPancakeIndex(GameObject pancake)
	{
		for (int i = 0; i < 4; ++i)
		{
			if (pancakes[i] == pancake)
				return i;
		}

		PriveLio.Diagnostics.Debugger.Assert(false, "PancakeFountain.GetPancakeIndex error");
		return -1;
	}
}
