/*
 * Analytics helper carried by PriveLio.Platform.Info; Context keeps it. No analytics service is
 * joined, so each event is recorded in the log with its values.
 */
using UnityEngine;

public class DWATTHelper : MonoBehaviour
{
	public static void logEvent(string name, params object[] args)
	{
		Debug.Log("DWATT " + name + ": " + string.Join(", ", args));
	}
}
