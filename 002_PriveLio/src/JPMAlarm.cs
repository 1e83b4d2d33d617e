/*
 * Local notifications: the daily reminder and the one for when the daily spin is ready again, on
 * only while the player has notifications on ("ReceiveNotification", on by default). The device
 * side stands in as a record of what is scheduled, logged as it changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class JPMAlarm
{
	const string KEY = "ReceiveNotification";

	static Dictionary<string, DateTime> scheduled = new Dictionary<string, DateTime>();

	public static bool HasReceiveNotification
	{
		get { return PlayerPrefs.GetInt(KEY, 1) == 1; }
		set { PlayerPrefs.SetInt(KEY, value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public static void Register()
	{
		Schedule("daily", DateTime.Now.AddDays(1));
	}

	/// <summary>
	/// Notifies at the time the daily spin popup saved for its next spin.
	/// </summary>
	public static void RegisterSpinner()
	{
		DateTime time;
		if (!DateTime.TryParseExact(PlayerPrefs.GetString("dailyRewardDate"), "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
		{
			time = DateTime.Now.AddDays(1);
		}
		Schedule("spinner", time);
	}

	public static void UnregisterAll()
	{
		scheduled.Clear();
		Debug.Log("JPMAlarm: none scheduled");
	}

	static void Schedule(string name, DateTime time)
	{
		scheduled[name] = time;
		Debug.Log("JPMAlarm: " + name + " at " + time.ToString("yyyy/MM/dd HH:mm:ss"));
	}
}
