/*
 * Holds a cleared level, its grades before and after, its score, its number and the scene it came
 * from.
 */
using UnityEngine;
using Data;

public struct ClearInfo
{
	public Level			level;
	public int				prevGrade;
	public int				currGrade;
	public int				score;
	public int				levelNumber;
	public string fromScene;
}
