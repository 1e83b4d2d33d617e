/*
 * A tool button of the level editor: what it paints (its TYPE, and for pieces and panels the
 * index in GameManager's piece or panel table) with the strength, colour, shade, portal, drop
 * direction, boss blocker or puzzle turn it gives, and the images it paints with. A click on it
 * makes it the tool in hand (LEHelper.CurrentItem).
 */
using UnityEngine;
using UnityEngine.UI;

public class LEItem : MonoBehaviour
{
	/// <summary>
	/// What a tool paints.
	/// </summary>
	public enum TYPE { PIECE, PANEL, SHADE, ETC, PORTAL, CONVEYOR, DROP_DIRECTION, PUZZLE, BOSS_BLOCKER }

	public TYPE type;
	public int index;
	public int Strength;
	public int Color;
	/// <summary>
	/// 0: a panel drawn in front of the piece, else behind it.
	/// </summary>
	public int Location;
	public int SwitchPanelGroupIndex;
	public int Shaded;
	/// <summary>
	/// 1: portal A (the way in), 2: portal B (the way out).
	/// </summary>
	public int Portal;
	public int DropDirection;
	/// <summary>
	/// 1: a blocker the boss starts with, 2: one it adds when angry.
	/// </summary>
	public int BossBlocker;
	public int puzzleRotate;
	public Image icon;
	public Image[] variantImages;
	/// <summary>
	/// A puzzle's images by turn: children Rotate0, Rotate90 and Rotate270.
	/// </summary>
	public GameObject variants;

	public int Type { get { return (int)type; } }
	public int Index { get { return index; } }
	public Image Icon { get { return icon; } }

	public void OnClick()
	{
		LEHelper.CurrentItem = this;
	}
}
