/*
 * Analytics helper carried by PriveLio.Platform.Info; Context keeps it. No analytics service is
 * joined, so logEvent records each event (its name and values) in the log.
 */
using UnityEngine;

public class DWATTHelper : MonoBehaviour
{
	public static void logEvent(string name, params object[] args)
	{
		Debug.Log("DWATT " + name + " : " + string.Join(", ", args));
	}
}
