/*
 * Turns a touch on a piece into play. Pressing a piece and dragging it half a cell toward a
 * neighbour asks GameManager to swap the two; releasing it without a drag reports a click on its
 * cell. PT is the cell of the piece, kept up to date as the piece moves.
 */
using UnityEngine;

public class PieceTracker : MonoBehaviour
{
	#region CONFIG
	public Point PT = default(Point);
	#endregion

	Vector3 pressedAt;
	bool isPressed;
	bool isDragged;

	void OnMouseDown()
	{
		isPressed = true;
		isDragged = false;
		pressedAt = TouchPosition();
	}

	void OnMouseDrag()
	{
		Drag();
	}

	void OnMouseUp()
	{
		Drag();
		isPressed = false;
	}

	void OnMouseUpAsButton()
	{
		if (!isDragged) {
			JMFRelay.FireOnClickPiece(PT);
			JMFRelay.FireOnClickPanel(PT);
		}
	}

	void Drag()
	{
		if (!isPressed || isDragged || JMFUtils.GM == null) {
			return;
		}
		Vector3 delta = TouchPosition() - pressedAt;
		float threshold = JMFUtils.GM.Size * 0.5f;
		if (Mathf.Abs(delta.x) < threshold && Mathf.Abs(delta.y) < threshold) {
			return;
		}
		isDragged = true;
		Point to = PT;
		if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y)) {
			to.X += delta.x > 0 ? 1 : -1;
		} else {
			to.Y += delta.y > 0 ? 1 : -1;
		}
		JMFUtils.GM.DragFromHere(PT, to);
	}

	static Vector3 TouchPosition()
	{
		return Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}
}
