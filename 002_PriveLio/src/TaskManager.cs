/*
 * Runs a task a given number of frames later, from a hidden object that lives for the whole run.
 */
using System;
using System.Collections;
using UnityEngine;

public class TaskManager : SingletonMonoBehaviour<TaskManager>
{
	public static void DoNextFrame(Action task, int frames)
	{
		Instance.StartCoroutine(CoDoNextFrame(task, frames));
	}

	static IEnumerator CoDoNextFrame(Action task, int frames)
	{
		for (int i = 0; i < frames; ++i)
		{
			yield return null;
		}
		task();
	}

	void Awake()
	{
		gameObject.hideFlags = HideFlags.HideAndDontSave;
		DontDestroyOnLoad(gameObject);
	}
}
