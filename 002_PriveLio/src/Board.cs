/*
 * One cell of the 9x9 board: its piece and panel, its state while pieces swap, drop or break, the
 * layers kept under it (shade, gold, portal, conveyor, puzzle) and the rules that hit it and move
 * pieces into it. Neighbours are looked up through GameManager's grid, where y = 0 is the bottom
 * row, so a cell built outside the grid still answers them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Board
{
	/// <summary>
	/// IDLE is STABLE: a cell that has settled, which the wait after a combination waits for.
	/// </summary>
	public enum STATE { STABLE, SWAP, DROP, WAIT_DESTROY, IDLE = STABLE }

	public static Action<Vector3, int> OnCrushChocoShade;
	public static Action<Vector3> OnCrushGlassOrIce;

	// Steps of JMF_DIRECTION NONE, UP, UPRIGHT, RIGHT, DOWNRIGHT, DOWN, DOWNLEFT, LEFT, UPLEFT.
	static readonly int[] DX = { 0, 0, 1, 1, 1, 0, -1, -1, -1 };
	static readonly int[] DY = { 0, 1, 1, 0, -1, -1, -1, 0, 1 };
	static readonly JMF_DIRECTION[] ORTHOGONALS = { JMF_DIRECTION.UP, JMF_DIRECTION.DOWN, JMF_DIRECTION.LEFT, JMF_DIRECTION.RIGHT };
	// Eighth turns from the way against the drop to its two diagonals, anticlockwise first.
	static readonly int[] SIDES = { -1, 1 };

	#region FIELDS
	public JMF_DIRECTION dropDirection = JMF_DIRECTION.DOWN;
	public object conveyorInfo;
	public ConveyorControl conveyor;
	public PuzzleControl.Info puzzleInfo;
	public GameObject puzzle;

	GamePiece piece;
	readonly BoardPanel panel;
	STATE state = STATE.STABLE;
	int shadedDurability = -1;
	Shaded shaded;
	bool isGold;
	GameObject portal;
	List<Board> neighbours;
	List<Board> droppingBoards = new List<Board>();
	int waitCount;
	#endregion

	public Board(GameManager gm, Point pt, Vector3 localPos)
	{
		GM = gm;
		PT = pt;
		LocalPosition = localPos;
		panel = new BoardPanel(this);
	}

	#region PROPERTIES
	public GameManager GM { get; private set; }
	public Point PT { get; private set; }
	public int X { get { return PT.X; } }
	public int Y { get { return PT.Y; } }
	public Vector3 LocalPosition { get; private set; }
	public Vector3 Position { get { return GM.transform.TransformPoint(LocalPosition); } }

	public GamePiece Piece {
		get { return piece; }
		set {
			piece = value;
			if (piece != null) {
				piece.Owner = this;
			}
		}
	}
	public BoardPanel Panel { get { return panel; } }
	public PieceDefinition PD { get { return piece == null ? null : piece.PD; } }
	public PanelDefinition PND { get { return panel.PND; } }
	public int ColorIndex { get { return piece == null ? -1 : piece.ColorIndex; } }

	public bool IsFilled { get { return piece != null && piece.PD != null && piece.GO != null; } }
	public bool IsMatchable { get { return IsFilled && piece.IsMatchable() && panel.IsMatchable(); } }
	public bool IsStable { get { return state == STATE.STABLE && (piece == null || piece.IsStable); } }

	public STATE State {
		get { return state; }
		set {
			if (state == value) {
				return;
			}
			state = value;
			GM.OnChangeBoardState(this, value);
		}
	}
	public bool IsNeedMatchCheck { get; set; }
	public bool IsNeedDropCheck { get; set; }
	public bool IsStealed { get; set; }

	/// <summary>
	/// Layers under the piece, -1 for none. Each layer lost shows its crush and is collected for the
	/// under-layer mission; glass on puzzle levels, chocolate elsewhere.
	/// </summary>
	public int ShadedDurability {
		get { return shadedDurability; }
		set {
			int before = shadedDurability;
			shadedDurability = Mathf.Max(-1, value);
			if (shadedDurability < before) {
				if (GM.CurrentLevel.puzzleInfos != null) {
					if (OnCrushGlassOrIce != null) OnCrushGlassOrIce(Position);
				} else if (OnCrushChocoShade != null) {
					OnCrushChocoShade(Position, shadedDurability + 1);
				}
				if (GM.CurrentLevel.isClearUnderLayerGame && MissionCollectManager.ins != null) {
					MissionCollectManager.ins.CollectUnderLayer(this);
				}
			}
			UpdateShaded();
		}
	}

	public bool IsPortal { get { return PortalType != PORTAL_TYPE.NONE; } }
	public PORTAL_TYPE PortalType { get; private set; }
	public int PortalIndex { get; private set; }
	#endregion

	#region NEIGHBOURS
	public Board this[JMF_DIRECTION direction] {
		get {
			if (direction == JMF_DIRECTION.NONE) {
				return null;
			}
			return GM[X + DX[(int)direction], Y + DY[(int)direction]];
		}
	}
	public Board Top { get { return this[JMF_DIRECTION.UP]; } }
	public Board Bottom { get { return this[JMF_DIRECTION.DOWN]; } }
	public Board Left { get { return this[JMF_DIRECTION.LEFT]; } }
	public Board Right { get { return this[JMF_DIRECTION.RIGHT]; } }

	public IEnumerable<Board> Neighbours {
		get {
			if (neighbours == null) {
				UpdateNeighbours();
			}
			return neighbours;
		}
	}

	public void UpdateNeighbours()
	{
		neighbours = new List<Board>();
		foreach (JMF_DIRECTION d in ORTHOGONALS) {
			if (this[d] != null) {
				neighbours.Add(this[d]);
			}
		}
	}

	public JMF_DIRECTION GetNeighborDirection(Board other)
	{
		for (int d = 1; d < DX.Length; d++) {
			if (other.X - X == DX[d] && other.Y - Y == DY[d]) {
				return (JMF_DIRECTION)d;
			}
		}
		return JMF_DIRECTION.NONE;
	}

	static JMF_DIRECTION Opposite(JMF_DIRECTION d)
	{
		return d == JMF_DIRECTION.NONE ? d : (JMF_DIRECTION)(((int)d + 3) % 8 + 1);
	}
	#endregion

	#region SET UP
	public void ResetBoard()
	{
		if (piece != null) {
			piece.Remove();
			piece = null;
		}
		panel.Reset(null, 0, null, -1);
		shadedDurability = -1;
		UpdateShaded();
		waitCount = 0;
		State = STATE.STABLE;
		IsNeedMatchCheck = false;
		IsNeedDropCheck = false;
		IsStealed = false;
		isGold = false;
		dropDirection = JMF_DIRECTION.DOWN;
		SetupPortal(PORTAL_TYPE.NONE, 0);
	}

	public void ResetPanel(PanelDefinition pnd, int durability, object info, int colorIndex = -1)
	{
		panel.Reset(pnd, durability, info, colorIndex);
	}

	public void ResetPiece(PieceDefinition pd, int colorIndex)
	{
		if (piece == null) {
			Piece = new GamePiece(this, pd, colorIndex);
		} else {
			piece.Owner = this;
			piece.Reset(pd, colorIndex);
		}
	}

	public void ChangeColorPiece(PieceDefinition pd, int color)
	{
		piece.Reset(pd, color, true);
		State = STATE.STABLE;
	}

	public void ChangeDoubleLifePiece(Action<Board> onComplete)
	{
		if (panel.GO != null && panel.GO.GetComponent<Panel>() != null) {
			panel.GO.GetComponent<Panel>().PlayDoubleLifeDropAnimation();
		}
		DOTween.Sequence().AppendInterval(0.3f).AppendCallback(() => {
			if (IsFilled) {
				piece.Reset(GM.GetPieceType<GlazedPiece>(), piece.ColorIndex);
			}
			if (onComplete != null) onComplete(this);
		}).Play();
	}

	public void CreateCaramel(int durability)
	{
		ResetPanel(GM.GetPanelType<CaramelPanel>(), durability, null);
	}

	public void ResetGold(bool isGold, Point pt)
	{
		this.isGold = isGold;
	}

	public bool IsGold()
	{
		return isGold;
	}

	public bool IsShaded()
	{
		return shadedDurability >= 0;
	}

	void UpdateShaded()
	{
		if (shadedDurability < 0) {
			if (shaded != null) BMPool.Abandon(shaded.gameObject);
			shaded = null;
			return;
		}
		if (shaded == null) {
			shaded = BMPool.GetItem<Shaded>("Shaded", GM.transform);
			shaded.transform.localPosition = LocalPosition + Vector3.forward * 1.5f;
			JMFUtils.autoScale(shaded.gameObject);
		}
		shaded.SetSprite(shadedDurability);
	}

	/// <summary>
	/// IN sends the pieces that reach it down through its portal; OUT lets them out of its pair.
	/// </summary>
	public void SetupPortal(PORTAL_TYPE type, int index)
	{
		PortalType = type;
		PortalIndex = index;
		if (portal != null) BMPool.Abandon(portal);
		portal = null;
		if (type == PORTAL_TYPE.NONE) {
			return;
		}
		portal = BMPool.GetItem("Panel", GM.transform);
		portal.transform.localPosition = LocalPosition + Vector3.back;
		Panel view = portal.GetComponent<Panel>();
		view.PT.PT = PT;
		view.Init(type == PORTAL_TYPE.IN ? PANELTYPE.PORTAL_DOWN : PANELTYPE.PORTAL_UP);
		view.SetPortalRotation(index, dropDirection);
	}

	public void ResetConveyor(string json)
	{
		if (conveyor != null) BMPool.Abandon(conveyor.gameObject);
		conveyor = null;
		conveyorInfo = string.IsNullOrEmpty(json) ? null : JsonFx.Json.JsonReader.Deserialize<ConveyorControl.Info>(json);
		if (conveyorInfo == null) {
			return;
		}
		conveyor = BMPool.GetItem<ConveyorControl>("ConveyorControl", GM.transform);
		conveyor.transform.localPosition = LocalPosition + Vector3.forward;
		conveyor.Init(conveyorInfo as ConveyorControl.Info);
	}

	public bool IsConveyor()
	{
		return conveyorInfo != null;
	}

	public void ResetPuzzle()
	{
		if (puzzle != null) BMPool.Abandon(puzzle);
		puzzle = null;
		puzzleInfo = null;
	}

	public void SetupPuzzle(PuzzleControl.Info info)
	{
		ResetPuzzle();
		puzzleInfo = info;
		puzzle = BMPool.GetItem("Puzzle", GM.transform);
		puzzle.transform.localPosition = LocalPosition + Vector3.forward * 1.2f;
		puzzle.GetComponent<Puzzle>().SetSpriteRenderer(info);
		puzzle.GetComponent<Puzzle>().SetTransform(info);
	}
	#endregion

	#region REMOVE AND HIT
	public void RemovePiece(bool isAnimation = false, float delay = 0f, Action onComplete = null)
	{
		if (!IsFilled) {
			if (onComplete != null) onComplete();
			return;
		}
		if (isAnimation) {
			piece.GO.transform.DOScale(Vector3.zero, Mathf.Max(delay, 0.2f)).Play();
		}
		piece.Remove(delay, onComplete);
		IsNeedMatchCheck = false;
		IsNeedDropCheck = true;
	}

	public void RemovePiece(float delay, Action onComplete = null)
	{
		RemovePiece(false, delay, onComplete);
	}

	/// <summary>
	/// A match hit; returns the score of what it broke, which the matcher adds up and shows.
	/// </summary>
	public int Hit(bool isByMatch, bool isShowEffect = false, Action onComplete = null)
	{
		return HitNow(isByMatch, isShowEffect, null, PT, ColorIndex, false, onComplete);
	}

	public void Hit()
	{
		Hit(0f, null, PT, ColorIndex, null);
	}

	public void Hit(float delay)
	{
		Hit(delay, null, PT, ColorIndex, null);
	}

	public void Hit(float delay, Action onComplete)
	{
		Hit(delay, null, PT, ColorIndex, onComplete);
	}

	public void Hit(float delay, GAME_ITEM item)
	{
		Hit(delay, null, PT, ColorIndex, null);
	}

	public void Hit(float delay, PieceDefinition hitPD, Action onComplete)
	{
		Hit(delay, hitPD, PT, ColorIndex, onComplete);
	}

	public void Hit(float delay, PieceDefinition hitPD, Point hitPt, int matchColor)
	{
		Hit(delay, hitPD, hitPt, matchColor, null);
	}

	/// <summary>
	/// A hit by a special piece, an item or a pump after delay seconds. The cell waits to be
	/// destroyed meanwhile, so no drop moves another piece into it.
	/// </summary>
	void Hit(float delay, PieceDefinition hitPD, Point hitPt, int matchColor, Action onComplete)
	{
		if (delay <= 0f) {
			HitNow(false, true, hitPD, hitPt, matchColor, false, onComplete);
			return;
		}
		Wait(1);
		DOTween.Sequence().AppendInterval(delay).AppendCallback(() => {
			Wait(-1);
			HitNow(false, true, hitPD, hitPt, matchColor, false, onComplete);
		}).Play();
	}

	/// <summary>
	/// Neighbours of a match: panels and pieces that break from beside a match take the hit.
	/// </summary>
	public void SplashHit(int matchColor)
	{
		HitNow(false, true, null, PT, matchColor, true, null);
	}

	/// <summary>
	/// The panel takes the hit if it breaks that way (a boss takes damage instead; a plate or a pie
	/// hands the hit on to its own rules), then the piece if the panel let pieces be hit before
	/// it: a cover that breaks leaves its piece. Returns the score of the piece broken.
	/// </summary>
	int HitNow(bool isByMatch, bool isShowEffect, PieceDefinition hitPD, Point hitPt, int matchColor, bool isSplash, Action onComplete)
	{
		bool isPieceOpen = panel.IsDestroyablePiece();
		if (PND is BossPanel) {
			BossPanel boss = PND as BossPanel;
			if (isSplash ? boss.CanDemageBySplashHit() : (hitPD != null && boss.CanDemageBySpecialPiece())) {
				boss.DestroyPanel(panel, hitPt, matchColor, hitPD != null, null);
			}
		} else if (PND is PlatePanel) {
			Wait(1);
			(PND as PlatePanel).DestroyPanel(panel, () => Wait(-1));
		} else if (PND is ColorPiePanel) {
			(PND as ColorPiePanel).DestroyPanel(panel, matchColor);
		} else if (isSplash ? panel.IsSplashHitable() : panel.IsDestroyable()) {
			panel.Destroy(isByMatch, false, matchColor, null);
		}
		if (IsFilled && PD is BossPiece) {
			BossPiece boss = PD as BossPiece;
			if (isSplash ? boss.CanDemageBySplashHit() : boss.CanDemageBySpecialPiece()) {
				boss.DestroyPiece(isSplash, boss.GetContinousHitCountForDemage(), matchColor, null);
			}
		} else if (IsFilled && isPieceOpen && (isSplash ? piece.IsSplashHitable() : piece.IsDestroyable())) {
			Wait(1);
			IsNeedMatchCheck = false;
			return piece.Destroy(isByMatch, true, false, hitPD, isShowEffect, matchColor, () => {
				Wait(-1);
				IsNeedDropCheck = true;
				if (onComplete != null) onComplete();
			});
		}
		if (onComplete != null) onComplete();
		return 0;
	}

	void Wait(int count)
	{
		waitCount += count;
		State = waitCount > 0 ? STATE.WAIT_DESTROY : STATE.STABLE;
	}
	#endregion

	#region DROP
	/// <summary>
	/// The cell that feeds this one: across the portal for an OUT cell, else the neighbour against
	/// the drop direction, passing over holes; none when that cell drops elsewhere or into a portal.
	/// </summary>
	public Board GetStealTopBoard()
	{
		if (PortalType == PORTAL_TYPE.OUT) {
			return GM.GetPortalOfTheOtherSide(this);
		}
		Board bd = this[Opposite(dropDirection)];
		while (bd != null && bd.PND is EmptyPanel) {
			bd = bd[Opposite(dropDirection)];
		}
		if (bd == null || bd.PortalType == PORTAL_TYPE.IN || bd.dropDirection != dropDirection) {
			return null;
		}
		return bd;
	}

	/// <summary>
	/// A line's top: a fillable cell in a spawn column with no cell above it but holes.
	/// </summary>
	bool IsSpawnPoint()
	{
		if (!panel.IsFillable() || PortalType == PORTAL_TYPE.OUT) {
			return false;
		}
		Board bd = this[Opposite(dropDirection)];
		while (bd != null && bd.PND is EmptyPanel) {
			bd = bd[Opposite(dropDirection)];
		}
		int line = (dropDirection == JMF_DIRECTION.UP || dropDirection == JMF_DIRECTION.DOWN) ? X : Y;
		return bd == null && Array.IndexOf(GM.CurrentLevel.defaultSpawnColumn, line) >= 0;
	}

	/// <summary>
	/// One step of gravity along the line that ends here: this cell takes the piece of its feeder,
	/// or a new one at the top of the line, then the feeder does the same, up to the top.
	/// </summary>
	public void StealPiece(bool isCreatePieceInEmpty)
	{
		if (IsStealed) {
			return;
		}
		IsStealed = true;
		IsNeedDropCheck = false;
		Board top = GetStealTopBoard();
		if (panel.IsFillable() && !IsFilled && IsStable) {
			if (top != null && top.CanGivePiece()) {
				TakePiece(top, false);
			} else if (top == null ? IsSpawnPoint() : (isCreatePieceInEmpty && !top.IsFilled)) {
				Spawn();
			}
		}
		if (top != null) {
			top.StealPiece(isCreatePieceInEmpty);
		}
	}

	/// <summary>
	/// After the straight drops of a pass: an empty cell its own line cannot feed (up the line, over
	/// empty cells, it meets a fixed cell, or it ends where no piece is made) takes a settled piece
	/// that cannot fall straight from a diagonal neighbour beside its feeder, anticlockwise first.
	/// A fixed piece right above (not a fixed panel) lets none past its side unless slidable-side.
	/// </summary>
	public void SlidePiece()
	{
		if (!panel.IsFillable() || IsFilled || !IsStable) {
			return;
		}
		Board bd = this, top = GetStealTopBoard();
		for (int n = 0; top != null && top.Panel.IsStealable() && !top.IsFilled && n < 81; n++) {
			bd = top;
			top = top.GetStealTopBoard();
		}
		if (top == null ? bd.IsSpawnPoint() : top.Panel.IsStealable() && (!top.IsFilled || top.Piece.IsFallable() || (bd == this && !top.Piece.IsSlidableSide()))) {
			return;
		}
		JMF_DIRECTION against = Opposite(dropDirection);
		foreach (int turn in SIDES) {
			Board side = this[(JMF_DIRECTION)(((int)against + turn + 7) % 8 + 1)];
			if (side != null && side.CanGivePiece() && side.IsEndOfDrop()) {
				TakePiece(side, true);
				return;
			}
		}
	}

	/// <summary>
	/// Fills an empty spawn point with a new piece falling in from beyond the board's edge.
	/// </summary>
	public void RegenPiece()
	{
		IsNeedDropCheck = false;
		if (!IsFilled && IsStable && IsSpawnPoint()) {
			Spawn();
			IsNeedDropCheck = true;
		}
	}

	void Spawn()
	{
		PieceDefinition pd = null;
		foreach (PieceDefinition item in GM.PieceTypes) {
			if (item is NormalPiece) {
				continue;
			}
			pd = item.CanSpawn(PT) ? item : item.GetSpawnableDefinition(PT);
			if (pd != null) {
				break;
			}
		}
		if (pd == null) {
			pd = GM.GetPieceType<NormalPiece>();
		}
		ResetPiece(pd, pd.GetColorIndex());
		piece.Position = Position + GM.GetDropDirection(dropDirection) * GM.Size;
		DropIn(false);
	}

	bool CanGivePiece()
	{
		return IsFilled && IsStable && panel.IsStealable() && piece.IsFallable();
	}

	void TakePiece(Board from, bool isDropFromSide)
	{
		GamePiece gp = from.Piece;
		from.Piece = null;
		Piece = gp;
		DropIn(isDropFromSide);
	}

	/// <summary>
	/// Whether a piece here has no further to fall: the cell it would feed is filled, fixed or fed
	/// from elsewhere, or there is none.
	/// </summary>
	bool IsEndOfDrop()
	{
		Board next = this[dropDirection];
		while (next != null && next.PND is EmptyPanel) {
			next = next[dropDirection];
		}
		return next == null || next.IsFilled || !next.Panel.IsFillable() || next.GetStealTopBoard() != this;
	}

	void DropIn(bool isDropFromSide)
	{
		State = STATE.DROP;
		IsNeedMatchCheck = false;
		piece.Drop(IsEndOfDrop(), isDropFromSide, dropDirection, () => {
			State = STATE.STABLE;
			IsNeedMatchCheck = true;
		});
	}

	public List<Board> GetSpawnableTopBoards()
	{
		List<Board> bds = new List<Board>();
		foreach (Board bd in GM.Boards) {
			if (bd.IsSpawnPoint()) {
				bds.Add(bd);
			}
		}
		return bds;
	}

	/// <summary>
	/// The ends of the drop lines: fillable cells that feed no other fillable cell.
	/// </summary>
	public List<Board> GetSpawnableBottomBoards()
	{
		List<Board> feeders = new List<Board>();
		foreach (Board bd in GM.Boards) {
			if (bd.Panel.IsFillable()) {
				feeders.Add(bd.GetStealTopBoard());
			}
		}
		List<Board> bds = new List<Board>();
		foreach (Board bd in GM.Boards) {
			if (bd.Panel.IsFillable() && !feeders.Contains(bd)) {
				bds.Add(bd);
			}
		}
		return bds;
	}

	/// <summary>
	/// Portal levels: remembers the cells still dropping when the drop has run too long.
	/// </summary>
	public void InitDroppingBoards()
	{
		droppingBoards.Clear();
		foreach (Board bd in GM.Boards) {
			if (!bd.IsStable) {
				droppingBoards.Add(bd);
			}
		}
	}

	/// <summary>
	/// Portal levels: settles the cells that are still dropping, so the drop can end.
	/// </summary>
	public void RegenDroppingBoards()
	{
		foreach (Board bd in GM.Boards) {
			if (bd.IsStable || (droppingBoards.Count > 0 && !droppingBoards.Contains(bd))) {
				continue;
			}
			if (bd.IsFilled) {
				bd.Piece.Position = bd.Position;
			}
			bd.State = STATE.STABLE;
			bd.IsNeedMatchCheck = bd.IsFilled;
		}
		droppingBoards.Clear();
	}

	public int GetFloatingColumnCount(List<Board> spawnableTopBoards)
	{
		int count = 0;
		foreach (Board bd in spawnableTopBoards) {
			if (!bd.IsFilled) {
				count++;
			}
		}
		return count;
	}
	#endregion

	#region AREA
	/// <summary>
	/// The cells in a direction, the origin left out, up to count of them or to the edge (-1).
	/// </summary>
	public List<Board> GetBoardsInDirection(JMF_DIRECTION direction, int count = -1)
	{
		List<Board> bds = new List<Board>();
		for (Board bd = this[direction]; bd != null && (count < 0 || bds.Count < count); bd = bd[direction]) {
			bds.Add(bd);
		}
		return bds;
	}

	/// <summary>
	/// The ring of cells at the given king's-move distance; empty once it lies wholly off the board.
	/// </summary>
	public List<Board> GetBoardsFromDistance(int distance)
	{
		List<Board> bds = new List<Board>();
		for (int y = Y - distance; y <= Y + distance; y++) {
			for (int x = X - distance; x <= X + distance; x++) {
				if (Mathf.Max(Mathf.Abs(x - X), Mathf.Abs(y - Y)) == distance && GM[x, y] != null) {
					bds.Add(GM[x, y]);
				}
			}
		}
		return bds;
	}

	/// <summary>
	/// The cells within the given count of orthogonal steps, the origin left out.
	/// </summary>
	public List<Board> GetRhombusBoardsFromDistance(int distance)
	{
		List<Board> bds = new List<Board>();
		for (int y = Y - distance; y <= Y + distance; y++) {
			for (int x = X - distance; x <= X + distance; x++) {
				int d = Mathf.Abs(x - X) + Mathf.Abs(y - Y);
				if (d > 0 && d <= distance && GM[x, y] != null) {
					bds.Add(GM[x, y]);
				}
			}
		}
		return bds;
	}

	public List<Board> GetBoardsFromRadius(float radius)
	{
		List<Board> bds = new List<Board>();
		foreach (Board bd in GM.Boards) {
			if (bd != this && Vector3.Distance(bd.Position, Position) <= radius) {
				bds.Add(bd);
			}
		}
		return bds;
	}
	#endregion

	public override string ToString()
	{
		return string.Format("Board{0}", PT);
	}
}
