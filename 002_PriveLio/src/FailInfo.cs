/*
 * Pairs a failed level's data with the score reached in it.
 */
using UnityEngine;
using Data;

public struct FailInfo
{
	public Level			level;
	public int				score;
}
