/*
 * A conveyor belt cell: the view that lights and rolls while the belt moves, and the rules that
 * chain belt cells. Each cell's Info tells where pieces come in and go out; a START cell takes
 * them from outside (or from the END of the belt with the same portal index), an END cell lets
 * them off the board.
 */
using UnityEngine;

public class ConveyorControl : MonoBehaviour
{
	public enum TYPE { START, MIDDLE, END }
	public enum IMAGE_TYPE { DEFAULT, PLATE_CLOCKWISE, PLATE_COUNTERCLOCKWISE }
	/// <summary>
	/// Clockwise from up: (d + 1) % 4 turns right, (d + 2) % 4 is the opposite side.
	/// </summary>
	public enum DIRECTION { UP, RIGHT, DOWN, LEFT }

	public class Info
	{
		public TYPE Type { get; set; }
		public IMAGE_TYPE ImageType { get; set; }
		public int PortalIndex { get; set; }
		public DIRECTION In { get; set; }
		public DIRECTION Out { get; set; }
	}

	static readonly JMF_DIRECTION[] SIDES = { JMF_DIRECTION.UP, JMF_DIRECTION.RIGHT, JMF_DIRECTION.DOWN, JMF_DIRECTION.LEFT };

	public Info info;
	public bool IsLightIsOn { get; set; }
	public float Offset { get; private set; }

	public void Init(Info info)
	{
		this.info = info;
		IsLightIsOn = false;
		Offset = 0f;
		transform.localRotation = Quaternion.Euler(0f, 0f, -90f * (int)info.Out);
	}

	/// <summary>
	/// Rolls the belt on by the given number of cells.
	/// </summary>
	public void Move(float cells)
	{
		Offset = Mathf.Repeat(Offset + cells, 1f);
	}

	#region BELT RULES
	static Info InfoOf(Board bd)
	{
		return bd == null ? null : bd.conveyorInfo as Info;
	}

	public static TYPE GetType(Board bd)
	{
		return InfoOf(bd).Type;
	}

	/// <summary>
	/// The belt cell this one hands its piece to; null at the END.
	/// </summary>
	public static Board GetNext(Board bd)
	{
		Info info = InfoOf(bd);
		if (info == null || info.Type == TYPE.END) {
			return null;
		}
		Board next = bd[SIDES[(int)info.Out]];
		Info nextInfo = InfoOf(next);
		return nextInfo != null && (int)nextInfo.In == ((int)info.Out + 2) % 4 ? next : null;
	}

	/// <summary>
	/// The belt cell this one takes its piece from; null at the START.
	/// </summary>
	public static Board GetPrev(Board bd)
	{
		Info info = InfoOf(bd);
		if (info == null || info.Type == TYPE.START) {
			return null;
		}
		Board prev = bd[SIDES[(int)info.In]];
		Info prevInfo = InfoOf(prev);
		return prevInfo != null && (int)prevInfo.Out == ((int)info.In + 2) % 4 ? prev : null;
	}

	/// <summary>
	/// Where a piece waits before it rolls in: one cell off the belt's in side.
	/// </summary>
	public static Vector3 GetInPosition(Board bd)
	{
		return Side(bd, InfoOf(bd).In);
	}

	/// <summary>
	/// Where a piece rolls off to: one cell off the belt's out side.
	/// </summary>
	public static Vector3 GetOutPosition(Board bd)
	{
		return Side(bd, InfoOf(bd).Out);
	}

	static Vector3 Side(Board bd, DIRECTION d)
	{
		Vector3 step = d == DIRECTION.UP ? Vector3.up : d == DIRECTION.RIGHT ? Vector3.right : d == DIRECTION.DOWN ? Vector3.down : Vector3.left;
		return bd.Position + step * bd.GM.Size;
	}
	#endregion
}
