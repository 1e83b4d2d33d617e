/*
 * The sign-in service, carried by Platform.Info and reached as Context.SocialPlatformBase.
 */
using UnityEngine;

namespace PriveLio
{
	public class SocialPlatformContext : MonoBehaviour
	{
	}
}
