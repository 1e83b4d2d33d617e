/*
 * The game's sound. No audio device is joined, so what would sound is recorded: the effects
 * sounding this frame by clip, each capped at its channel count, and the background music of each
 * channel. The SFX and BGM switches are kept in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BMSoundHelper
{
	const string SFX_KEY = "BMSoundHelper.EnableSFX";
	const string BGM_KEY = "BMSoundHelper.EnableBGM";

	static Dictionary<string, int> maxChannels = new Dictionary<string, int>();
	static Dictionary<string, int> sounding = new Dictionary<string, int>();
	static float soundingTime = -1f;
	static Dictionary<int, string> bgm = new Dictionary<int, string>();

	public static bool EnableSFX
	{
		get { return PlayerPrefs.GetInt(SFX_KEY, 1) == 1; }
		set { PlayerPrefs.SetInt(SFX_KEY, value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public static bool EnableBGM
	{
		get { return PlayerPrefs.GetInt(BGM_KEY, 1) == 1; }
		set
		{
			PlayerPrefs.SetInt(BGM_KEY, value ? 1 : 0);
			PlayerPrefs.Save();
			if (!value) bgm.Clear();
		}
	}

	public static void SetMaxChannelForClip(string clip, int max)
	{
		maxChannels[clip] = max;
	}

	/// <summary>
	/// Plays a one-shot effect unless effects are off or the clip already sounds on all of its
	/// channels in this frame.
	/// </summary>
	public static void Play(string clip, bool loop = false, float volume = 1f)
	{
		if (!EnableSFX) return;

		if (soundingTime != Time.time)
		{
			sounding.Clear();
			soundingTime = Time.time;
		}

		int count, max;
		sounding.TryGetValue(clip, out count);
		if (maxChannels.TryGetValue(clip, out max) && count >= max) return;
		sounding[clip] = count + 1;
	}

	public static void PlayBGM(string name, int channel = 0, bool loop = true, bool fadeIn = true)
	{
		if (!EnableBGM) return;
		bgm[channel] = name;
	}

	public static void StopBGM(int channel, bool immediately, float fadeTime)
	{
		bgm.Remove(channel);
	}
}
