/*
 * Turns mouse input into use of the selected in-game item: each frame, Update checks
 * playOverlayHandler.equipment and runs the handler for the mystic powder, the change lollipop or
 * the hammer. Each handler raycasts from the scene camera, maps the hit object to a board Point
 * through PieceTracker or PanelTracker, and accepts it only if the board at that point is stable
 * and the object's name passes IsAvailableMysticPowder. Selected points are marked with spinstars
 * from EffectManager and then handed to playOverlayHandler, which consumes the item. The lollipop
 * keeps its picks in a static list, so they are shared across instances until RemoveColorSwitcher
 * resets it.
 */
using UnityEngine;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using Holoville.HOTween;

public class ItemUseManager : MonoBehaviour 
{
	public PlayOverlayHandler playOverlayHandler;

	/// <summary>
	/// Points gathered during one mystic powder drag; reset on press and after the drag ends.
	/// </summary>
	private List<Point> dragPoints = new List<Point>();
	/// <summary>
	/// Lollipop picks, at most two; static so RemoveColorSwitcher can clear them from outside an
	/// instance.
	/// </summary>
	public static List<Point> colorSwitcher = new List<Point>();

	void Update() 
	{
		if (playOverlayHandler.equipment == GAME_ITEM.MYSTIC_POWDER) 
		{
			UpdateMysticPowder();
		}
		else if (playOverlayHandler.equipment == GAME_ITEM.CHANGE_LOLLIPOP)
		{
			UpdateChangeLollipop();
		}
		else if (playOverlayHandler.equipment == GAME_ITEM.HAMMER)
		{
			UpdateHammer();
		}
	}

	private void UpdateMysticPowder()
	{
		// The press starts a new drag and the release submits it; the held-button block below only
		// runs on frames without a release, so no point is added on the frame the drag is
		// submitted.
		if (Input.GetMouseButtonDown(0)) {
			ResetDragPoints();
		} else if (Input.GetMouseButtonUp(0)) {
			EndDrag();
		}

		if (Input.GetMouseButton(0) && Input.GetMouseButtonUp(0) == false) {
			Ray r = Scene.SceneCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(r, out hit)) {
				GameObject obj = hit.collider.gameObject;
				ItemButton ib = obj.GetComponent<ItemButton>();
				// Touching the object named "CandyShovel" during a drag cancels the powder: points
				// are dropped and the item toggle is reset.
				if (ib != null && ib.gameObject.name == "CandyShovel") {
					ResetDragPoints();
					playOverlayHandler.ResetToggleItem();
					return;
				}

				PieceTracker pt = obj.GetComponent<PieceTracker>();
				if (pt != null && IsAvailableMysticPowder(obj.name) && JMFUtils.GM[pt.PT].IsStable) {
					AddDragPoint(pt.PT);
				} 
				else {
					Panel panel = obj.GetComponent<Panel>();
					PanelTracker ptTracker = obj.GetComponent<PanelTracker>();
					// Creator panels listed here cannot be selected even when the panel itself
					// passes the name check.
					List<PANELTYPE> types = new List<PANELTYPE>();
					types.Add(PANELTYPE.INCREASER_CREATOR);
					types.Add(PANELTYPE.MOVEBOMB_CREATOR);
					types.Add(PANELTYPE.BLOCKER_CREATOR);
					types.Add(PANELTYPE.SINKER_CREATOR);
					types.Add(PANELTYPE.BLOCKER_N_MOVEBOMB_CREATOR);
					types.Add(PANELTYPE.SINKER_N_MOVEBOMB_CREATOR);
					types.Add(PANELTYPE.SINKER_N_BLOCKER_CREATOR);
					types.Add(PANELTYPE.FIXED_BLOCK_CREATOR);
					types.Add(PANELTYPE.SPECIFIC_BLOCK_CREATOR_PANEL);
					// Reads panel.myPanelType from the Panel component, so it assumes any object
					// with a PanelTracker also has a Panel.
					if (ptTracker != null && types.Contains(panel.myPanelType) == false 
							&& IsAvailableMysticPowder(obj.name) && JMFUtils.GM[ptTracker.PT].IsStable) {
						AddDragPoint(ptTracker.PT);
					}
				}
			}
		}
	}

	private void UpdateHammer()
	{
		// The hammer fires on any frame the button is held over a valid target, so a hold with no
		// separate tap still applies it once and resets the toggle.
		if (Input.GetMouseButton(0) && Input.GetMouseButtonUp(0) == false) {
			Ray r = Scene.SceneCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(r, out hit)) {
				GameObject obj = hit.collider.gameObject;
				// While an object named "TutorialOverlay" exists, only the panel at (4, 4) accepts
				// the hammer.
				if (GameObject.Find("TutorialOverlay") != null) {
					PanelTracker pt = obj.GetComponent<PanelTracker>();
					if (pt != null && pt.PT == new Point(4, 4) && JMFUtils.GM[pt.PT].IsStable) {
						playOverlayHandler.UseHammer(pt.PT);
						playOverlayHandler.ResetToggleItem();
					}
				}
				else {
					PieceTracker pt = obj.GetComponent<PieceTracker>();
					if (pt != null && IsAvailableMysticPowder(obj.name) && JMFUtils.GM[pt.PT].IsStable) {
						playOverlayHandler.UseHammer(pt.PT);
						playOverlayHandler.ResetToggleItem();
					} 
					else {
						Panel panel = obj.GetComponent<Panel>();
						PanelTracker ptTracker = obj.GetComponent<PanelTracker>();
						List<PANELTYPE> types = new List<PANELTYPE>();
						types.Add(PANELTYPE.INCREASER_CREATOR);
						types.Add(PANELTYPE.MOVEBOMB_CREATOR);
						types.Add(PANELTYPE.BLOCKER_CREATOR);
						types.Add(PANELTYPE.SINKER_CREATOR);
						types.Add(PANELTYPE.BLOCKER_N_MOVEBOMB_CREATOR);
						types.Add(PANELTYPE.SINKER_N_MOVEBOMB_CREATOR);
						types.Add(PANELTYPE.SINKER_N_BLOCKER_CREATOR);
						types.Add(PANELTYPE.FIXED_BLOCK_CREATOR);
						types.Add(PANELTYPE.SPECIFIC_BLOCK_CREATOR_PANEL);
						if (ptTracker != null && types.Contains(panel.myPanelType) == false 
								&& IsAvailableMysticPowder(obj.name) && JMFUtils.GM[ptTracker.PT].IsStable) {
							playOverlayHandler.UseHammer(ptTracker.PT);
							playOverlayHandler.ResetToggleItem();
						}
					}
				}
			} 
		}
	}
	
	private void UpdateChangeLollipop() 
	{
		// Acts only on the press frame, so a single click picks at most one piece.
		if (Input.GetMouseButtonDown(0)) {
			Ray r = Scene.SceneCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(r, out hit)) {
				GameObject obj = hit.collider.gameObject;
				PieceTracker pt = obj.GetComponent<PieceTracker>();
				if (pt == null || JMFUtils.GM[pt.PT].IsStable == false) {
					return;
				}

				if (GameObject.Find("TutorialOverlay") != null) {
					// In the tutorial the first pick must be (3, 8) and the second (3, 1); other
					// taps are ignored.
					if (colorSwitcher.Count == 0 && pt.PT == new Point(3, 8)) {
						PositionSwitcher(pt.PT);
					}
					else if (colorSwitcher.Count > 0 && pt.PT == new Point(3, 1)) {
						PositionSwitcher(pt.PT);
					}
				}
				else {
					PositionSwitcher(pt.PT);
				}
			}		
		}
	}

	private void PositionSwitcher(Point pt)
	{
		// Tapping a picked point again unpicks it, but CleanSpinstarList removes every spinstar,
		// including the one still marking any other pick.
		if (colorSwitcher.Contains(pt)) {
			colorSwitcher.Remove(pt);
			EffectManager.ins.CleanSpinstarList();
		} else if (colorSwitcher.Contains(pt) == false && colorSwitcher.Count < 2) {
			EffectManager.ins.ShowContinueSpinstar(JMFUtils.GM[pt].Position);
			colorSwitcher.Add(pt);
		}

		// When the second pick lands, the swap starts and the picks are cleared straight away,
		// before the tween finishes.
		if (colorSwitcher.Count == 2) {
			SwapPiece(colorSwitcher[0], colorSwitcher[1]);
			RemoveColorSwitcher();
		}
	}

	private void SwapPiece(Point ptA, Point ptB) 
	{
		BMSoundHelper.Play("blockchange", false, 1f);
		Board bdA = JMFUtils.GM[ptA];
		Board bdB = JMFUtils.GM[ptB];
		Debugger.Assert(bdA.Piece != null && bdB.Piece != null, "GameManager.SwapPiece error ViewLV." + JMFUtils.GM.CurrentLevel.ViewIndex);
		// Both boards are marked SWAP for the tween, so the IsStable checks in the handlers reject
		// them until OnComplete sets STABLE again.
		bdA.State = Board.STATE.SWAP;
		bdB.State = Board.STATE.SWAP;

		// The Piece references are swapped only in OnComplete; the tweens below move the
		// GameObjects, so data and visuals match only once both tweens are done.
		Sequence sqSwap = new Sequence(new SequenceParms()
		.OnComplete(delegate() {
			bdA.State = Board.STATE.STABLE;
			bdB.State = Board.STATE.STABLE;

			GamePiece tmp = bdA.Piece;
			bdA.Piece = bdB.Piece;
			bdB.Piece = tmp;
			// Flags both boards for a match check at their new pieces, then tells
			// playOverlayHandler the lollipop was used.
			bdA.IsNeedMatchCheck = true;
			bdB.IsNeedMatchCheck = true;
			playOverlayHandler.UseChangeLollipop();
		})
		);
		
		sqSwap.Append(HOTween.To(bdA.Piece.GO.transform, JMFUtils.GM.switchSpeed, "position", bdB.Position));
		// Inserted at time 0 so both pieces move at once, each to the other's board position over
		// switchSpeed.
		sqSwap.Insert(0, HOTween.To(bdB.Piece.GO.transform, JMFUtils.GM.switchSpeed, "position", bdA.Position));
		sqSwap.Play();
	}

	public static void RemoveColorSwitcher() 
	{
		EffectManager.ins.CleanSpinstarList();
		colorSwitcher = new List<Point>();
	}

	private void ResetDragPoints()
	{
		dragPoints = new List<Point>();
	}

	private void AddDragPoint(Point pt)
	{
		Board board = JMFUtils.GM[pt];
		// Points on an EmptyPanel are skipped without a spinstar.
		if (board.PND is EmptyPanel) {
			return;
		}

		// A drag keeps at most five distinct points; repeats and any point past the fifth are
		// ignored.
		if (dragPoints.Contains(pt) == false && dragPoints.Count < 5) {
			EffectManager.ins.ShowContinueSpinstar(JMFUtils.GM[pt].Position);
			dragPoints.Add(pt);
		}
	}

	private void EndDrag()
	{
		EffectManager.ins.CleanSpinstarList();
		// The powder is only used when at least one point was gathered; a press and release with
		// no valid target uses nothing.
		if (dragPoints.Count > 0) {
			playOverlayHandler.UseMysticPowder(dragPoints);
		}
		dragPoints = new List<Point>();
	}

	private bool IsAvailableMysticPowder(string objName)
	{
		// The name is upper-cased and compared with enum member names and fixed strings; a match
		// with any of them refuses the object, and any other name is allowed. The hammer handler
		// uses this check as well.
		objName = objName.ToUpper();
		if (objName == PIECETYPE.SINKER_1.ToString()) {
			return false;
		}
		else if (objName == PIECETYPE.SINKER_2.ToString()) {
			return false;
		}
		else if (objName == PIECETYPE.SINKER_3.ToString()) {
			return false;
		}
		else if (objName == PIECETYPE.SINKER_4.ToString()) {
			return false;
		}
		else if (objName == PIECETYPE.SINKER_5.ToString()) {
			return false;
		}
		else if (objName == PANELTYPE.BOSS_PANEL.ToString()) {
			return false;
		}
		else if (objName == PANELTYPE.INCREASER_CREATOR.ToString()) {
			return false;
		}
		else if (objName == "COLORPIE5") {
			return false;
		}
		else if (objName == "COLORPIE6") {
			return false;
		}
		else if (objName == "EMPTYPANEL") {
			return false;
		}
		else if (objName == PIECETYPE.CHANGER_TO_NORMALBLOCK.ToString()) {
			return false;
		}
		else if (objName == "JAMJAR") {
			return false;
		}
		else if (objName == PANELTYPE.INVISIBLE_PANEL.ToString()) {
			return false;
		}
		else if (objName == PANELTYPE.INVISIBLE_OBSTACLE_PANEL.ToString()) {
			return false;
		}

		return true;
	}
}
