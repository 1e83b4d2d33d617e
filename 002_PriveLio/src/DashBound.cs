/*
 * The dashed outline drawn round the playable cells of the board (and round the tutorial's
 * highlighted area). It keeps the cells, their size and the scrolling offset of the dashes.
 */
using UnityEngine;

public class DashBound : MonoBehaviour
{
	public float blockScale = 1f;
	public float dashSpeed = 0.5f;

	public Point[] Cells { get; private set; }
	public Rect Area { get; private set; }
	public float DashOffset { get; private set; }
	bool isAnimating;

	/// <summary>
	/// Outlines the given cells; their area, in the board's local units, is kept in Area.
	/// </summary>
	public void SetBlockPositions(Point[] cells)
	{
		Cells = cells;
		if (cells.Length == 0) {
			Area = new Rect();
			return;
		}
		int minX = 8, minY = 8, maxX = 0, maxY = 0;
		foreach (Point pt in cells) {
			minX = Mathf.Min(minX, pt.X);
			minY = Mathf.Min(minY, pt.Y);
			maxX = Mathf.Max(maxX, pt.X);
			maxY = Mathf.Max(maxY, pt.Y);
		}
		Area = new Rect((minX - 4.5f) * blockScale, (minY - 4.5f) * blockScale, (maxX - minX + 1) * blockScale, (maxY - minY + 1) * blockScale);
	}

	public void SetRect(Rect rect)
	{
		Area = rect;
	}

	/// <summary>
	/// Starts the dashes scrolling round the outline.
	/// </summary>
	public void AnimateTex()
	{
		isAnimating = true;
	}

	void Update()
	{
		if (isAnimating) {
			DashOffset = Mathf.Repeat(DashOffset + dashSpeed * Time.deltaTime, 1f);
		}
	}
}
