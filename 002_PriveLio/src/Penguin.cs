/*
 * Declares a block with a climber image sprite and a colour that defaults to blue.
 */
using UnityEngine;

/// <summary>
/// 펭귄 처리.
/// </summary>
public class Penguin : Block
{
	public tk2dSlicedSprite climberImage;

    public COLOR_TYPE mycolor = COLOR_TYPE.BLUE;
}
