/*
 * What the level editor's cells share: the tool in hand, the 81 cells in board order (index
 * x + 9y, y = 0 the bottom row) and the cells a conveyor drag has passed over, which
 * EndConveyorDrawing turns into one belt when the mouse is let go.
 */
using System.Collections.Generic;

public static class LEHelper
{
	public static LEItem CurrentItem;
	public static List<LECell> Cells = new List<LECell>();
	public static List<LECell> conveyorList = new List<LECell>();

	/// <summary>
	/// The board step of each ConveyorControl.DIRECTION: UP, RIGHT, DOWN, LEFT.
	/// </summary>
	public static readonly Point[] direction = { new Point(0, 1), new Point(1, 0), new Point(0, -1), new Point(-1, 0) };

	/// <summary>
	/// The dragged cells become a belt in the order dragged: the first a START, the last an END,
	/// those between MIDDLE. Each takes its pieces from the side of the cell before it and hands
	/// them on to the side of the cell after it; the two ends run straight through (a belt of one
	/// cell runs down).
	/// </summary>
	public static void EndConveyorDrawing()
	{
		int n = conveyorList.Count;
		for (int i = 0; i < n; i++)
		{
			ConveyorControl.Info info = new ConveyorControl.Info();
			info.Type = i == 0 ? ConveyorControl.TYPE.START : i == n - 1 ? ConveyorControl.TYPE.END : ConveyorControl.TYPE.MIDDLE;
			info.ImageType = ConveyorControl.IMAGE_TYPE.DEFAULT;
			int from = i > 0 ? Toward(conveyorList[i], conveyorList[i - 1]) : -1;
			int to = i < n - 1 ? Toward(conveyorList[i], conveyorList[i + 1]) : -1;
			info.Out = (ConveyorControl.DIRECTION)(to >= 0 ? to : from >= 0 ? (from + 2) % 4 : (int)ConveyorControl.DIRECTION.DOWN);
			info.In = (ConveyorControl.DIRECTION)(from >= 0 ? from : ((int)info.Out + 2) % 4);
			conveyorList[i].DrawConveyor(info);
		}
		conveyorList.Clear();
	}

	/// <summary>
	/// The side of cell a that faces cell b.
	/// </summary>
	static int Toward(LECell a, LECell b)
	{
		int dx = b.X - a.X, dy = b.Y - a.Y;
		if (System.Math.Abs(dx) >= System.Math.Abs(dy))
		{
			return (int)(dx > 0 ? ConveyorControl.DIRECTION.RIGHT : ConveyorControl.DIRECTION.LEFT);
		}
		return (int)(dy > 0 ? ConveyorControl.DIRECTION.UP : ConveyorControl.DIRECTION.DOWN);
	}
}
