/*
 * Spline walking modes Once, Loop and PingPong. Once is 0 and so the default.
 */
using UnityEngine;

public enum SplineWalkerMode
{
	Once,
	Loop,
	PingPong
}
