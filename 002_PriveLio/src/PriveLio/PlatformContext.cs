/*
 * What the platform knows of this install: the application id and whether this is its first run.
 * Platform.Init fills both.
 */
using UnityEngine;

namespace PriveLio
{
	public class PlatformContext : MonoBehaviour
	{
		public string appID;
		public bool isFirstRun;
	}
}
