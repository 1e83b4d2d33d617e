/*
 * Analytics helper carried by PriveLio.Platform.Info; Context keeps it.
 */
using UnityEngine;

public class AppsFlyerManager : MonoBehaviour
{
}
