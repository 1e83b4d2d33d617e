/*
 * Runs one match-three level on a fixed 9x9 grid of Board cells. Awake builds the cells and the
 * piece and panel definition tables. Reset loads a level into the cells, and StartGame starts
 * CoPump, which advances a chain of pump objects (drop, match, idle and others) once per frame
 * while the state is PLAY or BONUS. Player drags enter through DragFromHere, which merges
 * combinable pieces or swaps and tweens two pieces and then counts a move. Score, moves and goal
 * counters live here and are checked by IsClearedLevel and IsFailLevel; a win runs CoBonusTime,
 * which turns leftover moves into special pieces before EndGame fires the game-over event. Reset
 * must run before StartGame, which asserts the PENDING state that Reset sets.
 */
using UnityEngine;
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using JMFUnityBase;
using System.Collections.ObjectModel;
using Data;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// SetupBoard gives this the cell size and the spawnable cell positions, or hides it in boss
	/// levels.
	/// </summary>
	public DashBound bound;
	public PlayOverlayHandler playOverlayHandler;
	/// <summary>
	/// StartGame sets this back to false at the start of each game.
	/// </summary>
	public bool isSawStartDropAni;
	/// <summary>
	/// SetupBoard sets this when any cell has a nonzero drop-direction code; SetDropLines does
	/// nothing while it is false.
	/// </summary>
	public bool isShowableDropDirection;
	public bool hasPortalLevel;
	public bool useJellyBounce;
	/// <summary>
	/// Goal progress counters. Reset sets them to zero, and IsClearedLevel compares them with the
	/// level's target counts.
	/// </summary>
	public int fixedMultiBlockerCount;
	public int ChameleonCount;
	public int multiColorBlockerMatchCount;
	public int PuzzleCount;
	public int collectHiddenBlockCount;
	public int movingMoleCount;
	public int twotwoCount;

	public delegate void OnEffect<T1> (T1 param1);

	public delegate void OnEffect<T1, T2> (T1 param1, T2 param2);

	/// <summary>
	/// The grid is always WIDTH x HEIGHT, so every per-cell level array has 81 entries, and
	/// `boards` holds cell (x, y) at index y * WIDTH + x.
	/// </summary>
	public const int WIDTH = 9;

	public const int HEIGHT = 9;
	/// <summary>
	/// The color indices in play, built by GetColorIndices at Reset; its count drives Difficult and
	/// ColorCount.
	/// </summary>
	public List<int> colorIndices = new List<int> ();
	public int matchScore = 30;
	public int backlayersScore = 1060;
	public int bonusScore = 3000;
	/// <summary>
	/// Each pass of the bonus loop in CoBonusTime adds this to Moves, so it sets how many moves
	/// each converted piece uses up.
	/// </summary>
	public int movesPerBonus = 1;
	/// <summary>
	/// SetDropLines builds one drop line from each board in spawnableBottomBoards.
	/// </summary>
	public List<Board> spawnableTopBoards = new List<Board> ();
	public List<Board> spawnableBottomBoards = new List<Board> ();
	public float switchSpeed = 0.175f;
	public float suggestionTimer = 5.0f;
	public float dropDirectionAniTimer = 10.0f;
	[Range (0f, 100f)]
	public readonly int[] JewelMatchCounts = new int[6];
	public readonly int[] SpecialMatchCounts = new int[(int)SJ_COMBINE_TYPE.MAX_COUNT];
	public readonly int[] TreasureCounts = new int[(int)SINKER_TYPE.MAX_COUNT];
	public readonly int[] BlockerCounts = new int[4];
	public float gravity = 150f;
	public float startVelocity = 10f;
	public float maxVelocity = 30f;
	public float delayBeforeMatch = 0.1f;

	[Range (0f, 1f)]
	public float sloshingRatio = 0.1f;

	public float bounceDuration = 0.1f;
	[Range (0f, 1f)]
	public float bounceRatio = 0.05f;
	/// <summary>
	/// The special-offer fields keep their -1 starting values unless SetupBoard finds
	/// level.isSpecialItemOfferGame set, in which case it copies the level's values and resets the
	/// collecting counter to 0.
	/// </summary>
	public bool isSpecaialOfferGame = false;
	public int collectedBlockForSpecialOffer = -1;
	public int howManyTargetBlockForSpecialOffer = -1;
	public int currentCollectingBlockNumberForSpecialOffer = -1;
	public GameObject specialOfferStartPos;
	public SpecialOfferManager specialOfferManager;
    public bool isTwoTwoAvailiable = false;    

	/// <summary>
	/// Static, so it is shared by every GameManager. It is indexed by START_ITEM, set by
	/// EquipItems, and every flag is cleared by AllocateStartItems, whether or not the item was
	/// placed.
	/// </summary>
	private static bool[] startItems = new bool[3];
	/// <summary>
	/// Static counter that Reset sets back to zero.
	/// </summary>
	public static int howManyFlyingTwotwo = 0;

	/// <summary>
	/// Keeps CoPump from running twice. EndGame's StopAllCoroutines ends the loop before it can
	/// clear this flag, so Reset and ContinueGame clear it before starting a new loop.
	/// </summary>
	bool enabledPump = false;
	public bool isBurstCakeLevel;
	GameObject suggestedPiece = null;
	List<GameObject> suggestedPieces = null;
	/// <summary>
	/// A shuffled bag of color indices. Each color appears as many times as its weight, and the bag
	/// holds regenTotalCount entries. GetRandomColorIndex reads it in order from regenColorIndex
	/// and wraps back to the start.
	/// </summary>
	int[] regenColors = null;
	int regenColorIndex = 0;
	int regenTotalCount = 0;
    Vector3 pieceOriginalSize;
    Vector3 pieceOriginalSizeFixed;

	/// <summary>
	/// DragFromHere invokes these delegates with no null check, so something must assign them
	/// before a straight drag is handled. OnChangeNormalToSpecial is likewise called directly from
	/// CoConvertNormalToSpecial.
	/// </summary>
	public OnEffect<Vector3, JMF_DIRECTION> OnSwipeEffect;

	public OnEffect<Vector3> OnChangeNormalToSpecial;


    /// <summary>
    /// Row-major by board coordinate, with y = 0 the lowest row on screen. Level arrays run the
    /// other way, top row first, so level index = (8 - y) * WIDTH + x.
    /// </summary>
    private List<Board> boards = new List<Board> ();
	/// <summary>
	/// The current pump. CoPump replaces it each frame with Pump.Next(), and other code switches
	/// phase by assigning it, as DragFromHere does with waitStablePump.
	/// </summary>
	private GamePump pump;
	private bool playMoved = false;
	private long score;
	private int moves;
	private bool canMove = false;
	private JMF_GAMESTATE state;
	private bool isStable;

	public PieceDefinition specialOfferBlock { get; set; }

	List<GameObject> chocofondues = new List<GameObject> ();
	/// <summary>
	/// Maps each OUT portal board to the IN portal with the same PortalIndex. UpdatePortals
	/// rebuilds it.
	/// </summary>
	Dictionary<Board, Board> portalDict = new Dictionary<Board, Board> ();
	/// <summary>
	/// Keyed by the short class name of each panel and piece definition component. Panels and
	/// pieces share the one map, and Dictionary.Add throws if a class name repeats.
	/// </summary>
	Dictionary<string, MonoBehaviour> typeDict = new Dictionary<string, MonoBehaviour> ();
	/// <summary>
	/// Debug color for each board. OnChangeBoardState sets it and OnDrawGizmos draws it.
	/// </summary>
	Dictionary<Board, Color> gizmoDict = new Dictionary<Board, Color> ();
	List<Point> dragPoints = new List<Point> ();
	/// <summary>
	/// Lists of boards built by SetDropLines, each ordered from a spawn-bottom board along
	/// GetStealTopBoard. ShowDropDirectionAnimation animates them.
	/// </summary>
	List<List<Board>> dropGroup = new List<List<Board>> ();

	/// <summary>
	/// One instance per pump phase for the whole life of the manager. Reset calls ResetPump on each
	/// of them instead of creating new ones.
	/// </summary>
	public IdlePump idlePump = new IdlePump ();
	public WaitStablePump waitStablePump = new WaitStablePump ();
	public ShufflePump shufflePump = new ShufflePump ();
	public DropPump dropPump = new DropPump ();
	public MatchPump matchPump = new MatchPump ();
	public PiePump piePump = new PiePump ();
	public TimebombPump timebombPump = new TimebombPump ();
	public CaramelPump caramelPump = new CaramelPump ();
	public ConveyorPump conveyorPump = new ConveyorPump ();
	public ChameleonPump chameleonPump = new ChameleonPump ();
	public PenguinJumpPump penguinJumpPump = new PenguinJumpPump ();
	public PenguinSpawnPump climberSpawnPump = new PenguinSpawnPump ();
	public BossPump bossPump = new BossPump ();
	public ClearPump clearPump = new ClearPump ();
	public FailPump failPump = new FailPump ();
	public ColorChangerPump colorChangerPump = new ColorChangerPump ();
	public SwitchPump switchPump = new SwitchPump ();
	public GlazerPump glazerPump = new GlazerPump ();
	public JamJarPump jamJarPump = new JamJarPump ();
	public CookieCutterPump cookieCutterPump = new CookieCutterPump ();
	public PuzzlePump puzzlePump = new PuzzlePump ();
	public SpecialOfferPump specialOfferpump = new SpecialOfferPump ();

	#region PROPERTIES
	public GamePump Pump {
		get { return pump; }
		set { pump = value; }
	}

	public bool PlayMoved {
		get { return playMoved; }
		set { playMoved = value; }
	}

	/// <summary>
	/// Copied from SeltaVex.BMTool.Seed at each Reset.
	/// </summary>
	public int Seed { get; private set; }

	public bool ExplodedBomb { get; set; }

	public int CountinueCount { get; set; }

	/// <summary>
	/// -1 stands for no color. Reset and ContinueGame both set it back to -1.
	/// </summary>
	public int EscapedClimberColor { get; set; }

	public int ClimberMatchCount { get; set; }

	/// <summary>
	/// Reset starts it at 1. IncreaseCombo raises it by one, and the sound name it plays stops
	/// rising at "combo10".
	/// </summary>
	public int ComboCount { get; set; }

	/// <summary>
	/// Gets available extra moves
	/// </summary>
	public int ExtraMoves { get; private set; }

	/// <summary>
	/// Gets why game is failed
	/// </summary>
	public FAIL_REASON FailReason { get; private set; }

	/// <summary>
	/// Gets the playing level
	/// </summary>
	public Data.Level CurrentLevel { get; private set; }

	/// <summary>
	/// Gets the piece types of puzzle.
	/// </summary>
	public PieceDefinition[] PieceTypes { get; private set; }

	/// <summary>
	/// Gets panel types of puzzle
	/// </summary>
	public PanelDefinition[] PanelTypes { get; private set; }

	public GAMEOVER_REASON GameoverReason { get; private set; }
	public GameObject pieceDefField;
	public GameObject panelDefField;
    public GAMEOVER_REASON whyFail;

	public int ColorCount {
		get { return this.colorIndices.Count; }
	}

	/// <summary>
	/// Boards list share readonly.
	/// </summary>
	public Board[] Boards {
		// ToArray builds a new array on every read, so callers cannot change the grid through it,
		// and every access allocates.
		get { return this.boards.ToArray (); }
	}

    public int remainMoves;

    public float Size
	{
			// Cell spacing in world units: 1.15 when the main camera's aspect is above 0.7,
			// otherwise 1.47. Awake uses it to place the cells, so later aspect changes do not
			// move them.
			get { return Camera.main.aspect > 0.7f ? 1.15f : 1.47f; }
	}
    
    public float SizeY
	{
			get { return Camera.main.aspect > 0.7f ? 1.18f : 1.5f; }
	}

	/// <summary>
	/// The level's budget plus moves granted by AddExtraMoves; for example 20 allowed plus 5 extra
	/// gives 25.
	/// </summary>
	public int AllowedMoves {
		get { return this.CurrentLevel.allowedMoves + this.ExtraMoves; }
	}

	public ReadOnlyCollection<int> ColorIndices {
		get { return this.colorIndices.AsReadOnly (); }
	}

	/// <summary>
	/// A ShadedDurability of -1 means the cell has no under layer, and durability d counts as d + 1
	/// layers. Cells with -1, 0 and 2 give 0 + 1 + 3 = 4.
	/// </summary>
	public int UnderLayerCount {
		get {
			int res = 0;
			for (int i = 0; i < this.boards.Count; i++) {
				if (this [i].ShadedDurability > -1) {
					res += this [i].ShadedDurability + 1;
				}
			}
			return res;
		}
	}

	/// <summary>
	/// Each multi-cell cake is counted once, through its CakePanelA cell, which adds its own
	/// durability and the durability of the other cake cells from GetOtherCakes.
	/// </summary>
	public int CakeCount {
		get {
			int count = 0;
			for (int i = 0; i < this.boards.Count; i++) {
				if (!(this.boards [i].PND is CakePanelA)) {
					continue;
				}
				count += this.boards [i].Panel.Durability;
				List<Board> otherCakes = (this.boards [i].PND as CakePanel).GetOtherCakes (this.boards [i].Panel);
				for (int j = 0; j < otherCakes.Count; j++) {
					count += otherCakes [j].Panel.Durability;
				}
			}
			return count;
		}
	}

	/// <summary>
	/// Same counting as CakeCount, applied to burst cakes through their BurstCakePanelA cell.
	/// </summary>
	public int BurstCakeCount {
		get {
			int count = 0;
			for (int i = 0; i < this.boards.Count; i++) {
				if (!(this.boards [i].PND is BurstCakePanelA)) {
					continue;
				}
				count += this.boards [i].Panel.Durability;
				List<Board> otherCakes = (this.boards [i].PND as BurstCakePanel).GetOtherCakes (this.boards [i].Panel);
				for (int j = 0; j < otherCakes.Count; j++) {
					count += otherCakes [j].Panel.Durability;
				}
			}
			return count;
		}
	}

	/// <summary>
	/// True when every positive target among the first four level.blockers has been reached.
	/// Targets of zero or less are skipped. With target 3 and count 2, 3 - 2 = 1 is still owed, so
	/// the result is false.
	/// </summary>
	public bool IsCollectedAllBlocker {
		get {
			Debugger.Assert (this.CurrentLevel != null, "GameManager.IsCollectedAllBlocker : Level is null.");
			bool res = true;
			for (int i = 0, n = 4; i < n; i++) {
				if (this.CurrentLevel.blockers [i] <= 0) {
					continue;
				}
				int num = this.CurrentLevel.blockers [i] - this.BlockerCounts [i];
				if (num > 0) {
					res = false;
					break;
				}
			}
			return res;
		}
	}

	/// <summary>
	/// Same rule as IsCollectedAllBlocker, applied to level.sinkers against TreasureCounts for
	/// every SINKER_TYPE.
	/// </summary>
	public bool IsCollectedAllIngredient {
		get {
			Debugger.Assert (this.CurrentLevel != null, "GameManager.IsCollectedAllIngredient : Level is null.");
			bool res = true;
			for (int i = 0, n = (int)SINKER_TYPE.MAX_COUNT; i < n; i++) {
				if (this.CurrentLevel.sinkers [i] <= 0) {
					continue;
				}
				int num = this.CurrentLevel.sinkers [i] - this.TreasureCounts [i];
				if (num > 0) {
					res = false;
					break;
				}
			}
			return res;
		}
	}

	/// <summary>
	/// Same rule for the six per-color targets in level.numToGet against JewelMatchCounts.
	/// </summary>
	public bool IsCollectedAllBlock {
		get {
			Debugger.Assert (this.CurrentLevel != null, "GameManager.IsCollectedAllJewel : Level is null.");
			bool res = true;
			for (int i = 0; i < 6; i++) {
				if (this.CurrentLevel.numToGet [i] <= 0) {
					continue;
				}
				int num = this.CurrentLevel.numToGet [i] - this.JewelMatchCounts [i];
				if (num > 0) {
					res = false;
					break;
				}
			}
			return res;
		}
	}

	/// <summary>
	/// Same rule, with the loop length taken from level.specialPieces and the progress from
	/// SpecialMatchCounts.
	/// </summary>
	public bool IsCollectedAllSpecialBlock {
		get {
			Debugger.Assert (this.CurrentLevel != null, "GameManager.IsCollectedAllSpecialJewel : Level is null.");
			bool res = true;
			for (int i = 0; i < this.CurrentLevel.specialPieces.Length; i++) {
				if (this.CurrentLevel.specialPieces [i] <= 0) {
					continue;
				}
				int num = this.CurrentLevel.specialPieces [i] - this.SpecialMatchCounts [i];
				if (num > 0) {
					res = false;
					break;
				}
			}
			return res;
		}
	}

	/// <summary>
	/// Stricter than IsAllBoardStable: every board must be STABLE and none may have a pending match
	/// or drop check. The bonus coroutines poll it to wait for the board to settle.
	/// </summary>
	public bool IsFinishDropAndMatch {
		get {
			for (int i = 0; i < this.boards.Count; i++) {
				if (this [i].State != Board.STATE.STABLE) {
					return false;
				}
				if (this [i].IsNeedMatchCheck) {
					return false;
				}
				if (this [i].IsNeedDropCheck) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Returns false at the first board that is not STABLE. If that board holds neither a piece nor
	/// a panel, it is set back to STABLE, so a later call can pass; this call still returns false.
	/// </summary>
	public bool IsAllBoardStable {
		get {
			for (int i = 0; i < this.boards.Count; i++) {
				if (this [i].State != Board.STATE.STABLE) {
					if (this [i].Piece == null && this [i].Panel == null &&
					   (this [i].Piece?.GO == null && this [i].Panel?.GO == null)) {
						this [i].State = Board.STATE.STABLE;
					}
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Counts cells whose panel can hold a piece but currently holds none.
	/// </summary>
	public int GetEmptyPieceCount ()
	{
		int res = 0;
		for (int i = 0; i < this.boards.Count; i++) {
			if (this [i].Panel.IsFillable () && !this [i].IsFilled) {
				res++;
			}
		}
		return res;
	}

	/// <summary>
	/// Six colors in play give HARD, five give NORMAL, and any other count gives EASY.
	/// </summary>
	public JMF_DIFFICULT Difficult {
		get {
			if (this.colorIndices.Count == 6) {
				return JMF_DIFFICULT.HARD;
			}
			if (this.colorIndices.Count == 5) {
				return JMF_DIFFICULT.NORMAL;
			}
			return JMF_DIFFICULT.EASY;
		}
	}

	/// <summary>
	/// The change event fires only when the value actually changes, so Reset setting 0 on a score
	/// that is already 0 fires nothing.
	/// </summary>
	public long Score {
		get { return this.score; }
		private set {
			if (this.score == value) {
				return;
			}
			this.score = value;
			JMFRelay.FireOnChangeScore (this.score);
		}
	}

	/// <summary>
	/// The event carries remaining moves (AllowedMoves - moves), not moves used.
	/// </summary>
	public int Moves {
		get { return this.moves; }
		private set {
			if (this.moves == value) {
				return;
			}
			this.moves = value;
			JMFRelay.FireOnChangeRemainMove (this.AllowedMoves - this.moves);
		}
	}

	/// <summary>
	/// Reading it combines the stored flag with the PLAY state and IsAllBoardStable, which can
	/// itself change board states. Setting it to false also stops any running hint animation.
	/// </summary>
	public bool CanMove {
		get {
			if (this.State != JMF_GAMESTATE.PLAY) {
				return false;
			}
			if (!this.IsAllBoardStable) {
				return false;
			}
			return this.canMove;
		}
		set {
			if (this.canMove == value) {
				return;
			}
			this.canMove = value;
			if (!this.canMove) {
				this.StopSuggestPiece ();
			}
		}
	}

	/// <summary>
	/// Logs each transition. Assigning the current value does nothing.
	/// </summary>
	public JMF_GAMESTATE State {
		get { return this.state; }
		set {
			if (this.state == value) {
				return;
			}
			Debug.Log (string.Format ("STATE CHANGED : {0} => {1}", this.state, value));
			this.state = value;
		}
	}

	/// <summary>
	/// The manager counts as stable only while the idle pump is the current phase.
	/// </summary>
	public bool IsStable {
		get { return this.Pump == this.idlePump; }
	}

	public int bossHealth;

	public int BossHealth {
		get { return bossHealth; }
	}

	/// <summary>
	/// SetupBoard passes -1 as matchColor when it sets the level's starting health.
	/// </summary>
	public void SetBossHealth (int health, int matchColor)
	{
		bossHealth = health;
		JMFRelay.FireOnChangeBossHealth (bossHealth, matchColor);
	}
	#endregion

	#region INDEXER
	public Board this [Point pt] {
		get { return this [pt.X, pt.Y]; }
	}

	/// <summary>
	/// Coordinates off the grid return null instead of throwing, so neighbor walks end at the edge.
	/// For example, (2, 3) reads boards[3 * 9 + 2] = boards[29].
	/// </summary>
	public Board this [int x, int y] {
		get {
			if (x < 0 || x >= GameManager.WIDTH) {
				return null;
			}
			if (y < 0 || y >= GameManager.HEIGHT) {
				return null;
			}
			return this.boards [y * GameManager.WIDTH + x];
		}
	}

	/// <summary>
	/// Raw list index in row-major order, bottom row first.
	/// </summary>
	public Board this [int index] {
		get {
			Debugger.Assert (index >= 0 && index < this.boards.Count, "GameManager : Out of range of board index.");
			return this.boards [index];
		}
	}
	#endregion

	#region USER UTILITY
	/// <summary>
	/// Registers itself as JMFUtils.GM. The definitions are filled before InitTypeDictionary, which
	/// reads them. Each cell is centered with x - 4.5 + 0.5 = x - 4, so columns 0..8 sit at -4..4
	/// cell sizes.
	/// </summary>
	private void Awake ()
	{
		Debugger.Assert (this.bound != null);
        JMFUtils.GM = this;
		// Set piece and panel defs.
		SetPieceTypes ();
		SetPanelField ();

		// Initialize type dictionary.
		this.InitTypeDictionary ();

		for (int y = 0; y < GameManager.HEIGHT; y++) {
			for (int x = 0; x < GameManager.WIDTH; x++) {
				Vector3 lp = new Vector3 (x - 4.5f + 0.5f,
					          y - 4.5f + 0.5f, 0);
				Board next = new Board (this, new Point (x, y), lp * this.Size);
				this.boards.Add (next);
            
				// Set gizmo color
				this.gizmoDict.Add (next, Color.blue);
			}
		}
		// Neighbors are linked only after all 81 boards exist, so every in-grid position already
		// has a board.
		foreach (Board item in this.boards) {
			item.UpdateNeighbours ();
		}
	}

	/// <summary>
	/// Components already on pieceDefField are used as they are. Only when there are none are the
	/// defaults added and given default values. Level data picks pieces by position in PieceTypes,
	/// so the order of this list fixes what each piece number means.
	/// </summary>
	private void SetPieceTypes ()
	{
		this.PieceTypes = pieceDefField.GetComponents<PieceDefinition> ();

		if (this.PieceTypes.Length > 0) {
			return;
		}

		pieceDefField.AddComponent<NormalPiece> ();
		pieceDefField.AddComponent<HorizontalPiece> ();
		pieceDefField.AddComponent<VerticalPiece> ();
		pieceDefField.AddComponent<BombPiece> ();
		pieceDefField.AddComponent<SpecialFive> ();
		pieceDefField.AddComponent<XPiece> ();
		pieceDefField.AddComponent<TwotwoPiece> ();
		pieceDefField.AddComponent<CocoaMarshmallowPiece> ();
		pieceDefField.AddComponent<IcePopPiece> ();
		pieceDefField.AddComponent<IcecreamConePiece> ();
		pieceDefField.AddComponent<CollectPenguinPiece> ();
		pieceDefField.AddComponent<Collect04Piece> ();
		pieceDefField.AddComponent<Collect05Piece> ();
		pieceDefField.AddComponent<ToyCarPiece> ();
		pieceDefField.AddComponent<TimeBombPiece> ();
		pieceDefField.AddComponent<SpiralSnowPiece> ();
		pieceDefField.AddComponent<BoosterEffectAbsorberPiece> ();
		pieceDefField.AddComponent<BlueberryPuddingPiece> ();
		pieceDefField.AddComponent<RaspberryMacaroonPiece> ();
		pieceDefField.AddComponent<PenguinPiece> ();
		pieceDefField.AddComponent<MysteryPiece> ();
        pieceDefField.AddComponent<ChameleonPiece> ();
        pieceDefField.AddComponent<YetiBallPiece> ();
        pieceDefField.AddComponent<GhostPiece>();
		pieceDefField.AddComponent<FrogPiece>();
		pieceDefField.AddComponent<FairyPiece>();
        pieceDefField.AddComponent<JollyfishPiece>();
        pieceDefField.AddComponent<Jollyfish2Piece>();
        pieceDefField.AddComponent<ChocolateCaramelPiece>();
        pieceDefField.AddComponent<SugarCookiePiece>();
        pieceDefField.AddComponent<GlazedPiece>();
        pieceDefField.AddComponent<Boss4Piece>();
        pieceDefField.AddComponent<StonePiece_X>();
        pieceDefField.AddComponent<ChestKeyPiece>();
        pieceDefField.AddComponent<GoldPiece>();
        pieceDefField.AddComponent<RainbowXPiece>();
        pieceDefField.AddComponent<RainbowBombPiece>();
        
		this.PieceTypes = pieceDefField.GetComponents<PieceDefinition> ();

		foreach (PieceDefinition item in this.PieceTypes) {
			DefaultValueSetter.SetPieceValue (item);
		}
	}

	/// <summary>
	/// Same pattern as SetPieceTypes for panels. Level panel numbers index PanelTypes, so the order
	/// of the AddComponent calls below fixes their meaning.
	/// </summary>
	public void SetPanelField ()
	{
		this.PanelTypes = panelDefField.GetComponents<PanelDefinition> ();

		if (this.PanelTypes.Length > 0) {
			return;
		}

		panelDefField.AddComponent<BasicPanel> ();
		panelDefField.AddComponent<EmptyPanel> ();
		panelDefField.AddComponent<InvisibleObstructionPanel> ();
		panelDefField.AddComponent<CreatorPanel> ();
		panelDefField.AddComponent<CreatorPiecePanel> ();
		panelDefField.AddComponent<FrostPanel> ();
		panelDefField.AddComponent<SnowPanel> ();
		panelDefField.AddComponent<CaramelPanel> ();
		panelDefField.AddComponent<LockedPanel> ();
		panelDefField.AddComponent<CagePanel> ();
		panelDefField.AddComponent<FactoryPanel> ();
		panelDefField.AddComponent<CavePanel> ();
		panelDefField.AddComponent<CreatorBombPanel> ();
		panelDefField.AddComponent<CreatorSpiralPanel> ();
		panelDefField.AddComponent<CreatorIcecreamPanel> ();
		panelDefField.AddComponent<CreatorSpiralBombPanel> ();
		panelDefField.AddComponent<CreatorIcecreamBombPanel> ();
		panelDefField.AddComponent<CreatorIcecreamSpiralPanel> ();
		panelDefField.AddComponent<CakePanelA> ();
		panelDefField.AddComponent<CakePanelB> ();
		panelDefField.AddComponent<CakePanelC> ();
		panelDefField.AddComponent<CakePanelD> ();
		panelDefField.AddComponent<BurstCakePanelA> ();
		panelDefField.AddComponent<BurstCakePanelB> ();
		panelDefField.AddComponent<BurstCakePanelC> ();
		panelDefField.AddComponent<BurstCakePanelD> ();
		panelDefField.AddComponent<ColorIcingPanel> ();
		panelDefField.AddComponent<ColorChangerPanel> ();
		panelDefField.AddComponent<ColorPie5> ();
		panelDefField.AddComponent<ColorPie6> ();
		panelDefField.AddComponent<LavaCakePlatePanel> ();
		panelDefField.AddComponent<SwitchPanel> ();
        panelDefField.AddComponent<CreatorPieceGlassPanel>();
		panelDefField.AddComponent<PancakeFountainPlatePanel> ();
		panelDefField.AddComponent<GlazerPanel> ();
		panelDefField.AddComponent<JamJarPanel> ();
        panelDefField.AddComponent<LockedChestPanel>();
        panelDefField.AddComponent<StarFruitTreePanel>();
        panelDefField.AddComponent<LandPanel>();
        panelDefField.AddComponent<BossWitchPanel>();
        panelDefField.AddComponent<Boss1Panel>();
        panelDefField.AddComponent<Boss2Panel>();
        panelDefField.AddComponent<Boss3Panel>();
        panelDefField.AddComponent<Boss4Panel>();
        panelDefField.AddComponent<Boss5Panel>();
        panelDefField.AddComponent<Boss6Panel>();
        panelDefField.AddComponent<CreatorChestKeyPanel>();
        panelDefField.AddComponent<CreatorIcecreamChestKeyPanel>();
        panelDefField.AddComponent<CreatorSpiralChestKeyPanel>();
        panelDefField.AddComponent<CreatorBombChestKeyPanel>();
        panelDefField.AddComponent<CreatorMacaroonPanel>();
        panelDefField.AddComponent<CreatorMacaroonIcecreamPanel>();
        panelDefField.AddComponent<CreatorMacaroonBombPanel>();
        panelDefField.AddComponent<CreatorMacaroonChestKeyPanel>();
        panelDefField.AddComponent<WellPanel>();
        panelDefField.AddComponent<CookieCutterPanel>();
		panelDefField.AddComponent<PortalA> ();
		panelDefField.AddComponent<PortalB> ();
		this.PanelTypes = panelDefField.GetComponents<PanelDefinition> ();

		foreach (PanelDefinition item in this.PanelTypes) {
			DefaultValueSetter.SetPanelValue (item);
		}
	}

	/// <summary>
	/// Editor gizmos: a wire cube per cell in its state color, plus a red sphere on cells waiting
	/// for a match check.
	/// </summary>
	private void OnDrawGizmos ()
	{
		foreach (Board item in this.gizmoDict.Keys) {
			Gizmos.color = this.gizmoDict [item];
			Gizmos.DrawWireCube (item.Position, Vector3.one * (this.Size - 0.1f));
			if (item.IsNeedMatchCheck) {
				Gizmos.color = Color.red;
				Gizmos.DrawWireSphere (item.Position, (this.Size - 0.1f) * 0.5f);
			}
		}
	}

	private void Update ()
	{
	}

	/// <summary>
	/// Reset all values except ui.
	/// </summary>
	/// <param name="level">Level.</param>
	/// <param name="forScreenShot">If set to <c>true</c> for screen shot.</param>
	public void Reset (Data.Level level, bool forScreenShot = false)
	{
		// A screenshot reset leaves running coroutines alone. A normal reset stops all of them,
		// including CoPump and any bonus coroutine.
		if (!forScreenShot) {
			StopAllCoroutines ();
		}
		this.CurrentLevel = level;
		this.isTwoTwoAvailiable = level.isTwoTwoGame;
		// Must come before SetupBoard, because it fills the color bag that SetupBoard draws from
		// for every cell.
		this.colorIndices = this.GetColorIndices ();
		this.Score = 0;
		this.Moves = 0;
		this.ExtraMoves = 0;
		this.ComboCount = 1;
		// Setting CanMove to false also stops any hint animation left from the previous game.
		this.CanMove = false;
		this.Seed = SeltaVex.BMTool.Seed;
		this.enabledPump = false;
        
		for (int i = 0; i < TreasureCounts.Length; i++) {
			TreasureCounts [i] = 0;
		}
		for (int i = 0; i < JewelMatchCounts.Length; i++) {
			JewelMatchCounts [i] = 0;
		}
		for (int i = 0; i < SpecialMatchCounts.Length; i++) {
			SpecialMatchCounts [i] = 0;
		}
		for (int i = 0; i < BlockerCounts.Length; i++) {
			BlockerCounts [i] = 0;
		}
		GameManager.howManyFlyingTwotwo = 0;
		isBurstCakeLevel = false;
		fixedMultiBlockerCount = 0;
		ChameleonCount = 0;
		multiColorBlockerMatchCount = 0;
		PuzzleCount = 0;
		collectHiddenBlockCount = 0;
		movingMoleCount = 0;
		ExplodedBomb = false;
		EscapedClimberColor = -1;
		ClimberMatchCount = 0;

		// Runs after the counters are cleared. The pumps are reset only after the board is built,
		// and play always resumes in the drop pump.
		this.SetupBoard (this.CurrentLevel);
        
		this.idlePump.ResetPump ();
		this.waitStablePump.ResetPump ();
		this.shufflePump.ResetPump ();
		this.dropPump.ResetPump ();
		this.matchPump.ResetPump ();
		this.piePump.ResetPump ();
		this.timebombPump.ResetPump ();
		this.caramelPump.ResetPump ();
		this.conveyorPump.ResetPump ();
		this.chameleonPump.ResetPump ();
		this.penguinJumpPump.ResetPump ();
		this.climberSpawnPump.ResetPump ();
		this.bossPump.ResetPump ();
		this.clearPump.ResetPump ();
		this.failPump.ResetPump ();
		this.colorChangerPump.ResetPump ();
		this.switchPump.ResetPump ();
		this.glazerPump.ResetPump ();
		this.jamJarPump.ResetPump ();
		this.cookieCutterPump.ResetPump ();
		this.puzzlePump.ResetPump ();
		this.specialOfferpump.ResetPump ();
		JMFRelay.FireOnGameReady ();
		this.Pump = this.dropPump;
		// PENDING is the state StartGame asserts.
		this.State = JMF_GAMESTATE.PENDING;

	}

	/// <summary>
	/// CoPump yields once before its first step, so the state is already PLAY when the first
	/// Pump.Next runs on the next frame.
	/// </summary>
	public void StartGame ()
	{
		Debugger.Assert (this.State == JMF_GAMESTATE.PENDING, "GameManager.StartGame : State is not 'PENDING'.");
		this.isSawStartDropAni = false;
		this.SetDropLines ();
		StartCoroutine (this.CoPump ());
		JMFRelay.FireOnGameStart ();
		this.State = JMF_GAMESTATE.PLAY;
		this.CanMove = true;
	}

	/// <summary>
	/// StopAllCoroutines also ends CoPump before it clears enabledPump, so a later ContinueGame or
	/// Reset clears that flag itself.
	/// </summary>
	public void EndGame (GAMEOVER_REASON reason)
	{
		Debug.Log ("Game Over !!!");
		this.CanMove = false;
		StopAllCoroutines ();
		GameoverReason = reason;
		this.State = JMF_GAMESTATE.OVER;
	}

	/// <summary>
	/// Records the reason in whyFail and reports the score to the game-over event as an int.
	/// </summary>
	private void EndGame (GAMEOVER_REASON reason, bool isWin, int grade)
	{
		whyFail = reason;
		this.EndGame (reason);
		JMFRelay.FireOnGameOver (isWin, grade, (int)this.Score);
	}

	/// <summary>
	/// The first goal flag that is set decides the name, in the fixed order below; a level with
	/// none of them is "MOVE". Only the color-blocker name comes from an enum's ToString.
	/// </summary>
	string GetModeName ()
	{
		string modeName = string.Empty;
		if (CurrentLevel.isClearUnderLayerGame) {
			modeName = "ICE";
		} else if (CurrentLevel.isClearIncreaserGame) {
			modeName = "CARAMEL";
		} else if (CurrentLevel.isClearBlockerGame) {
			modeName = "BLOCKER";
		} else if (CurrentLevel.isClearCageGame) {
			modeName = "CAGE";
		} else if (CurrentLevel.isClearFixedMultiBlocker) {
			modeName = "SNOW";
		} else if (CurrentLevel.isClearColorMatchBlocker) {
			modeName = MISSION_TYPE.COLOR_BLOCKER.ToString();
		} else if (CurrentLevel.isClearMoveBombGame) {
			modeName = "TIMEBOMB";
		} else if (CurrentLevel.isClearRandomChangerGame) {
			modeName = "MYSTERY";
		} else if (CurrentLevel.isClearNormalBlockGame) {
			modeName = "JEWEL";
		} else if (CurrentLevel.isCollectSinkerGame) {
			modeName = "INGREDIENT";
		} else if (CurrentLevel.isCollectBoosterGame) {
			modeName = "SPECIAL_JEWEL";
		} else if (CurrentLevel.isClearClimberGame) {
			modeName = "PENGUIN";
		} else if (CurrentLevel.isBossGame) {
			modeName = "BOSS";
		} else if (CurrentLevel.isClearBigBlokcerGame) {
			modeName = "CAKE";
		} else if (CurrentLevel.isClearChameleonGame) {
			modeName = "CHAMELEON";
		} else if (CurrentLevel.isClearMultiColorBlocker) {
			modeName = "PIE";
		} else {
			modeName = "MOVE";
		}
		return modeName;
	}

	/// <summary>
	/// Asserts OVER. It applies any start items equipped for the continue, such as extra moves,
	/// then restarts the pump loop from the drop phase.
	/// </summary>
	public void ContinueGame ()
	{
		Debugger.Assert (this.State == JMF_GAMESTATE.OVER, "GameManager.ContinueGame : State is not 'OVER'.");
		this.enabledPump = false;
		ExplodedBomb = false;
		EscapedClimberColor = -1;
		this.AllocateStartItems ();

		this.Pump = dropPump;
		this.State = JMF_GAMESTATE.PLAY;
		this.CanMove = true;

		StartCoroutine (this.CoPump ());

	}

	/// <summary>
	/// CoPump keeps running but steps the pump only in PLAY or BONUS, so PAUSE freezes the phase
	/// chain.
	/// </summary>
	public void Pause ()
	{
		this.State = JMF_GAMESTATE.PAUSE;
		this.CanMove = false;
	}

	public void Resume ()
	{
		this.State = JMF_GAMESTATE.PLAY;
		this.CanMove = true;
	}

	/// <summary>
	/// Ignored unless the idle pump is running, moves remain, no lollipop or powder tool is
	/// equipped, the target lies inside 0..8, and both cells are filled, stable and switchable.
	/// </summary>
	public void DragFromHere (Point pt1, Point pt2)
	{
		if (this.Pump != this.idlePump) {
			return;
		}
		if (!this.CanMove) {
			return;
		}
		if (this.Moves >= this.AllowedMoves) {
			return;
		}
		if (playOverlayHandler.equipment == GAME_ITEM.CHANGE_LOLLIPOP) {
			return;
		}
		if (playOverlayHandler.equipment == GAME_ITEM.MYSTIC_POWDER) {
			return;
		}
		if (pt2.X < 0 || pt2.X > 8) {
			return;
		}
		if (pt2.Y < 0 || pt2.Y > 8) {
			return;
		}
		Board bdA = this [pt1];
		Board bdB = this [pt2];
		if (!bdA.IsFilled || !bdB.IsFilled) {
			return;
		}
		if (!bdA.IsStable || !bdB.IsStable) {
			return;
		}
		if (!bdA.Panel.IsSwitchable () || !bdB.Panel.IsSwitchable ()) {
			return;
		}
		this.StopSuggestPiece ();
		// A's definition is asked first with (A, B); if it declines, B's definition is asked with
		// the pieces reversed. The winner's PerformCombinationPower runs after the merge tween and
		// returns the minimum wait time for the wait-stable pump.
		if (bdA.PD.IsCombinable (bdA.Piece, bdB.Piece)) {
			Merge (bdA, bdB, () => {
				waitStablePump.MinWaitTime = bdA.PD.PerformCombinationPower (bdA, bdB, bdA.Piece, bdB.Piece);
				Pump = waitStablePump;
			});
		} else if (bdB.PD.IsCombinable (bdB.Piece, bdA.Piece)) {
			Merge (bdA, bdB, () => {
				waitStablePump.MinWaitTime = bdB.PD.PerformCombinationPower (bdA, bdB, bdB.Piece, bdA.Piece);
				Pump = waitStablePump;
			});
		} else {
			SwitchBlocks (bdA, bdB);
		}
		// The effect plays only for straight drags. Board y grows upward, so A at (3, 5) dragged
		// to (3, 4) gets DOWN and B gets UP.
		if (pt1.X == pt2.X) {
			OnSwipeEffect (bdA.Position, ((pt1.Y > pt2.Y) ? JMF_DIRECTION.DOWN : JMF_DIRECTION.UP));
			OnSwipeEffect (bdB.Position, ((pt1.Y > pt2.Y) ? JMF_DIRECTION.UP : JMF_DIRECTION.DOWN));
		} else if (pt1.Y == pt2.Y) {
			OnSwipeEffect (bdA.Position, ((pt1.X > pt2.X) ? JMF_DIRECTION.LEFT : JMF_DIRECTION.RIGHT));
			OnSwipeEffect (bdB.Position, ((pt1.X > pt2.X) ? JMF_DIRECTION.RIGHT : JMF_DIRECTION.LEFT));
		}
	}

	/// <summary>
	/// Looks up the shared component by class name. The `as` cast yields null if the stored object
	/// is not a T.
	/// </summary>
	public T GetPanelType<T> () where T : PanelDefinition
	{
		Type type = typeof(T);
		Debugger.Assert (this.typeDict.ContainsKey (type.Name));
		return this.typeDict [type.Name] as T;
	}

	public T GetPieceType<T> () where T : PieceDefinition
	{
		Type type = typeof(T);
		Debugger.Assert (this.typeDict.ContainsKey (type.Name));
		return this.typeDict [type.Name] as T;
	}

	/// <summary>
	/// Converts a cell coordinate to that cell's local position and forwards it.
	/// </summary>
	public void IncreaseScore (int num, Point pt, int colorIndex)
	{
		this.IncreaseScore (num, this [pt].LocalPosition, colorIndex);
	}

	/// <summary>
	/// z = -10 puts the pooled score popup in front of the board; it is parented to this object.
	/// </summary>
	public void IncreaseScore (int num, Vector3 pos, int colorIndex)
	{
		this.Score += num;
		pos.z = -10f;
        var tempBlockPoint = BMPool.GetItem<BlockPoint>("BlockPoint", this.transform);
		tempBlockPoint.transform.localPosition = pos;
		tempBlockPoint.ShowPoint (colorIndex, num);
	}

	/// <summary>
	/// Gets the random color index.
	/// </summary>
	/// <returns> ColorIndex </returns>
	/// <param name="except">Except.</param>
	public int GetRandomColorIndex (int except = -1)
	{
		if (this.regenColorIndex >= this.regenTotalCount) {
			this.regenColorIndex = 0;
		}
		int index = -1;
		do {
			if (this.State == JMF_GAMESTATE.BONUS) {
				index = SeltaVex.BMTool.Rand (0, 6);
			} else {
				index = this.regenColors [this.regenColorIndex++];
			}
			if (this.regenColorIndex >= this.regenTotalCount) {
				this.regenColorIndex = 0;
			}
		} while (index == except);
		return index;
	}

	/// <summary>
	/// Gets the exist color index.
	/// </summary>
	/// <returns>The exist color index.</returns>
	public int GetExistColorIndex ()
	{
		int colorIndex = 0;
		SeltaVex.BMTool.ExecuteForEachRandomIndex (0, this.boards.Count - 1, (int index) => {
			if (!this [index].IsFilled) {
				return true;
			}
			if (!this [index].PD.isMatchable) {
				return true;
			}
			colorIndex = this [index].Piece.ColorIndex;
			return false;
		});
		return colorIndex;
	}

	/// <summary>
	/// Keys are OUT portals, so an OUT board is found directly and an IN board by scanning the
	/// values. Returns null when no pair is found.
	/// </summary>
	public Board GetPortalOfTheOtherSide (Board bd)
	{
		Debugger.Assert (bd.IsPortal, this.CurrentLevel.GlobalIndex + " level GameManager.GetPortalOfTheOtherSide : Board is not portal.");
		Debugger.Assert (this.portalDict.ContainsKey (bd) || this.portalDict.ContainsValue (bd),
			this.CurrentLevel.GlobalIndex + " level GameManager.GetPortalOfTheOtherSide : Can not find pair portal.");
		if (this.portalDict.ContainsKey (bd)) {
			return this.portalDict [bd];
		}
		foreach (Board key in this.portalDict.Keys) {
			if (this.portalDict [key] == bd) {
				return key;
			}
		}
		return null;
	}

	/// <summary>
	/// Uses `is T`, so subclasses of T match too, unlike GetBoards&lt;T&gt;, which needs the exact
	/// type.
	/// </summary>
	public List<GamePiece> GetPieces<T> ()
	{
		List<GamePiece> lst = new List<GamePiece> ();

		for (int i = 0; i < this.boards.Count; i++) {
			if (!this [i].IsFilled) {
				continue;
			}
			if (!(this [i].PD is T)) {
				continue;
			}
			lst.Add (this [i].Piece);
		}
		return lst;
	}

	/// <summary>
	/// True as soon as any time bomb's countdown has reached zero or below.
	/// </summary>
	public bool DidGameOverByTimeBomb ()
	{
		var bombPieces = this.GetPieces<TimeBombPiece> ();
		for (int i = 0; i < bombPieces.Count; i++) {
			Block block = bombPieces [i].GO.GetComponent<Block> ();
			if (block.TimeBombFallBackTime <= 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Item types not listed here leave the flags unchanged.
	/// </summary>
	public static void EquipItems (BOOST_ITEM_TYPE itemType, bool equipment)
	{
		switch (itemType) {
		case BOOST_ITEM_TYPE.RAINBOW:
			startItems [(int)START_ITEM.RAINBOW] = equipment;
			break;
		case BOOST_ITEM_TYPE.EXTRA_MOVE:
			startItems [(int)START_ITEM.MOVE] = equipment;
			break;
		case BOOST_ITEM_TYPE.BOMB_LOLLIPOP:
			startItems [(int)START_ITEM.BOMB] = equipment;
			break;
		}
	}

	public static void EquipItems (bool rainbow, bool move, bool bomb)
	{
		startItems [(int)START_ITEM.RAINBOW] = rainbow;
		startItems [(int)START_ITEM.MOVE] = move;
		startItems [(int)START_ITEM.BOMB] = bomb;
	}

	/// <summary>
	/// Reports remaining moves, so the HUD count rises by addMoves.
	/// </summary>
	public void AddExtraMoves (int addMoves)
	{
		this.ExtraMoves += addMoves;
		JMFRelay.FireOnChangeRemainMove (this.AllowedMoves - this.Moves);
	}

	/// <summary>
	/// Visits cells in random order and places at most one bomb and then one rainbow on normal
	/// pieces that are not already fixed. Each placed cell is added to fixedDict as false, so the
	/// start-match pass may recolor it but keeps its type. The callback returns false to stop once
	/// a normal cell is found and no piece item is left.
	/// </summary>
	public void AllocateStartItems (Dictionary<Board, bool> fixedDict = null)
	{
		SeltaVex.BMTool.ExecuteForEachRandomIndex (0, this.boards.Count - 1, (int i) => {
			if (!this [i].IsFilled) {
				return true;
			}
			if (!(this [i].PD is NormalPiece)) {
				return true;
			}
			if (fixedDict != null && fixedDict.ContainsKey (this [i])) {
				return true;
			}
			if (startItems [(int)START_ITEM.BOMB]) {
				this [i].ResetPiece (this.GetPieceType<BombPiece> (), this [i].ColorIndex);
				if (fixedDict != null) {
					fixedDict.Add (this [i], false);
				}
				startItems [(int)START_ITEM.BOMB] = false;
				return true;
			}
			if (startItems [(int)START_ITEM.RAINBOW]) {
				this [i].ResetPiece (this.GetPieceType<SpecialFive> (), 0);
				if (fixedDict != null) {
					fixedDict.Add (this [i], false);
				}
				startItems [(int)START_ITEM.RAINBOW] = false;
				return true;
			}
			return false;
		});
		// An extra-move item grants 5 moves and adds 5 to every time bomb's countdown, so the
		// bombs keep pace with the longer game.
		if (startItems [(int)START_ITEM.MOVE]) {
			this.AddExtraMoves (5);
			List<GamePiece> bombPieces = this.GetPieces<TimeBombPiece> ();
			for (int i = 0; i < bombPieces.Count; i++) {
				Block block = bombPieces [i].GO.GetComponent<Block> ();
				if (block != null) {
					block.TimeBombFallBackTime += 5;
				}
			}
			startItems [(int)START_ITEM.MOVE] = false;
		}
		// Any flag still set means no suitable cell was found. It is cleared anyway and logged, so
		// the item never carries over to a later call.
		for (int j = 0; j < GameManager.startItems.Length; j++) {
			if (startItems [j]) {
				startItems [j] = false;
				Debug.LogError (string.Format ("Item Allocation Fail. - {0} LV{1}", (START_ITEM)j, this.CurrentLevel.GlobalIndex));
			}
		}
	}

	public void OnChangeBoardState (Board bd, Board.STATE bState)
	{
		switch (bState) {
		case Board.STATE.STABLE:
			this.gizmoDict [bd] = Color.blue;
			break;
		case Board.STATE.SWAP:
			this.gizmoDict [bd] = Color.yellow;
			break;
		case Board.STATE.DROP:
			this.gizmoDict [bd] = Color.green;
			break;
		case Board.STATE.WAIT_DESTROY:
			this.gizmoDict [bd] = Color.red;
			break;
		default:
			this.gizmoDict [bd] = Color.white;
			break;
		}
	}

	/// <summary>
	/// True when any cell has a swap partner. CoShuffle uses it to decide whether the board needs
	/// reshuffling.
	/// </summary>
	public bool IsSuggestablePieces ()
	{
		foreach (Board bd in boards) {
			List<Board> list = this.GetCandidatesOfMatch (bd);
			if (list.Count > 0) {
				return true;
			}
		}
		return false;
	}

	public Dictionary<Board, List<Board>> GetSuggestablePieces ()
	{
		Dictionary<Board, List<Board>> dict = new Dictionary<Board, List<Board>> ();
		foreach (Board bd in this.boards) {
			List<Board> matches = this.GetCandidatesOfMatch (bd);
			if (matches.Count > 0) {
				dict.Add (bd, matches);
			}
		}
		return dict;
	}

	/// <summary>
	/// Ranks special pieces for hints. Two adjacent specials score the sum of their ranks, so
	/// SpecialFive with XPiece gives 4 + 3 = 7.
	/// </summary>
	private int GetSpecialPDScore (PieceDefinition pd)
	{
		if (pd is SpecialFive) {
			return 4;
		}
		if (pd is XPiece) {
			return 3;
		}
		if (pd is BombPiece) {
			return 2;
		}
		if (pd is VerticalPiece) {
			return 1;
		}
		if (pd is HorizontalPiece) {
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// The same filled, stable and switchable checks as a swap, limited to the special piece types
	/// listed.
	/// </summary>
	private bool IsSpecialPiece (Board bd)
	{
		if (bd == null) {
			return false;
		}
		if (!bd.IsFilled) {
			return false;
		}
		if (!bd.IsStable) {
			return false;
		}
		if (!bd.Panel.IsSwitchable ()) {
			return false;
		}
		if (bd.PD is VerticalPiece || bd.PD is HorizontalPiece ||
		    bd.PD is XPiece || bd.PD is BombPiece || bd.PD is RainbowXPiece ||
            bd.PD is RainbowBombPiece || bd.PD is SpecialFive || bd.PD is TwotwoPiece) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Finds the adjacent pair of special pieces with the highest summed rank. Ties keep the first
	/// pair found, and a pair summing to 0 is never chosen because maxScore starts at 0. The
	/// neighbor order Top, Bottom, Left, Right lines up with the directions array.
	/// </summary>
	private Dictionary<string, object> GetBigSpecialPieces ()
	{
		Dictionary<string, object> dict = new Dictionary<string, object> ();

		List<Board> matchedBoards = new List<Board> ();
		List<Board> sideBoards = new List<Board> ();

		JMF_DIRECTION[] directions = {
			JMF_DIRECTION.UP, JMF_DIRECTION.DOWN,
			JMF_DIRECTION.LEFT, JMF_DIRECTION.RIGHT
		};
		int maxScore = 0;

		foreach (Board bd in this.Boards) {
			if (!this.IsSpecialPiece (bd)) {
				continue;
			}
			sideBoards = new List<Board> (new[]{ bd.Top, bd.Bottom, bd.Left, bd.Right });

			for (int i = 0; i < 4; i++) {
				if (!this.IsSpecialPiece (sideBoards [i])) {
					continue;
				}
				int score = this.GetSpecialPDScore (bd.PD) 
				            + this.GetSpecialPDScore (sideBoards [i].PD);
				if (maxScore < score) {
					maxScore = score;
					dict.Clear ();
					matchedBoards.Clear ();
					matchedBoards.Add (bd);
					matchedBoards.Add (sideBoards [i]);
					dict.Add ("key", bd);
					dict.Add ("direction", directions [i]);
					dict.Add ("matchedBoards", matchedBoards);
				}
			}
		}
		return dict;
	}

	/// <summary>
	/// Hints are tried in three tiers: the best pair of specials, then the first combinable
	/// neighbor pair, then a color-match swap. The first tier that finds anything wins.
	/// </summary>
	public Dictionary<string, object> GetBigSuggestablePieces ()
	{
		Dictionary<string, object> dict = new Dictionary<string, object> ();

		dict = this.GetBigSpecialPieces ();
		if (dict.Count > 0) {
			return dict;
		}

		List<Board> matchedBoards = new List<Board> ();

		foreach (Board bd in this.Boards) {

			if (this.IsCombinable (bd, bd.Top)) {
				matchedBoards.Add (bd);
				matchedBoards.Add (bd.Top);
				dict.Add ("key", bd);
				dict.Add ("direction", JMF_DIRECTION.UP);
				dict.Add ("matchedBoards", matchedBoards);
				break;
			} else if (this.IsCombinable (bd, bd.Bottom)) {
				matchedBoards.Add (bd);
				matchedBoards.Add (bd.Bottom);
				dict.Add ("key", bd);
				dict.Add ("direction", JMF_DIRECTION.DOWN);
				dict.Add ("matchedBoards", matchedBoards);
				break;
			} else if (this.IsCombinable (bd, bd.Left)) {
				matchedBoards.Add (bd);
				matchedBoards.Add (bd.Left);
				dict.Add ("key", bd);
				dict.Add ("direction", JMF_DIRECTION.LEFT);
				dict.Add ("matchedBoards", matchedBoards);
				break;
			} else if (this.IsCombinable (bd, bd.Right)) {
				matchedBoards.Add (bd);
				matchedBoards.Add (bd.Right);
				dict.Add ("key", bd);
				dict.Add ("direction", JMF_DIRECTION.RIGHT);
				dict.Add ("matchedBoards", matchedBoards);
				break;
			}
		}
		if (dict.Count > 0) {
			return dict;
		}

		Dictionary<string, object> dict_2 = new Dictionary<string, object> ();
		// PieceTypes positions tried in order. With the default components added by SetPieceTypes
		// these are SpecialFive, XPiece, BombPiece, VerticalPiece, HorizontalPiece and
		// NormalPiece, so hints prefer swaps that would build stronger pieces.
		int[] pdOrders = new int[]{ 4, 5, 3, 2, 1, 0 };

		for (int k = 0, h = pdOrders.Length; k < h; k++) {
			foreach (Board bd in this.Boards) {

				if (bd.IsMatchable) {
					dict_2 = this.GetCandidatesOfMatch2 (bd);
					// The row and column runs come from the best neighbor found by
					// GetCandidatesOfMatch2, and the piece type decides which of those boards form
					// its shape.
					matchedBoards = this.PieceTypes [pdOrders [k]].GetMatchedBoards ((List<Board>)dict_2 ["row"], (List<Board>)dict_2 ["col"]);
				}

				if (matchedBoards.Count > 0) {
					matchedBoards.Add (bd);
					dict.Add ("key", bd);
					dict.Add ("direction", dict_2 ["direction"]);
					dict.Add ("matchedBoards", matchedBoards);
					break;
				}
			}
			if (dict.Count > 0) {
				break;
			}
		}
		return dict;
	}
	#endregion

	/// <summary>
	/// Needs the exact type, so subclasses are excluded. Panel types match on any cell, piece types
	/// only on filled cells, and any other T returns an empty list.
	/// </summary>
	public List<Board> GetBoards<T> ()
	{
		List<Board> bds = new List<Board> ();
		for (int i = 0; i < this.boards.Count; i++) {
			if (typeof(PanelDefinition).IsAssignableFrom (typeof(T))) {
				if (!this [i].PND.GetType ().Equals (typeof(T))) {
					continue;
				}
				bds.Add (this [i]);
			} else if (typeof(PieceDefinition).IsAssignableFrom (typeof(T))) {
				if (!this [i].IsFilled) {
					continue;
				}
				if (!this [i].PD.GetType ().Equals (typeof(T))) {
					continue;
				}
				bds.Add (this [i]);
			}
		}
		return bds;
	}

	/// <summary>
	/// Tells every lava-cake plate panel to update whether it can be destroyed.
	/// </summary>
	public void SetAvailableDestroyForLavaCake ()
	{
		for (int i = 0, n = this.boards.Count; i < n; i++) {
			if (!(this [i].PND is LavaCakePlatePanel)) {
				continue;
			}
			(this [i].PND as LavaCakePlatePanel).SetAvailableDestroy (this [i].Panel);
		}
	}

	/// <summary>
	/// Same as the lava-cake method, for pancake-fountain plate panels.
	/// </summary>
	public void SetAvailableDestroyForPancakeFountain ()
	{
		for (int i = 0, n = this.boards.Count; i < n; i++) {
			if (!(this [i].PND is PancakeFountainPlatePanel)) {
				continue;
			}
			(this [i].PND as PancakeFountainPlatePanel).SetAvailableDestroy (this [i].Panel);
		}
	}

	/// <summary>
	/// Checks both the panel and the piece of each cell, since a boss can be either.
	/// </summary>
	public void SetAvailableDestroyForBoss ()
	{
		for (int i = 0, n = this.boards.Count; i < n; i++) {
			if (this [i].PND is BossPanel) {
				(this [i].PND as BossPanel).SetAvailableDestroy (this [i].Panel);
			}
			if (this [i].PD is BossPiece) {
				(this [i].PD as BossPiece).SetAvailableDestroy ();
			}
		}
	}

	public void CheckHideMarshMallow ()
	{
		this.GetPieceType<CocoaMarshmallowPiece> ().CheckHideMarshMallow ();
	}

	#region PRIVATE METHODS
	/// <summary>
	/// Panels are added first, then pieces, under their short class names; a repeated name makes
	/// Dictionary.Add throw.
	/// </summary>
	private void InitTypeDictionary ()
	{
		for (int i = 0; i < this.PanelTypes.Length; i++) {
			this.typeDict.Add (this.PanelTypes [i].GetType ().Name, this.PanelTypes [i]);
		}
		for (int i = 0; i < this.PieceTypes.Length; i++) {
			this.typeDict.Add (this.PieceTypes [i].GetType ().Name, this.PieceTypes [i]);
		}
	}

	/// <summary>
	/// Returns the unit vector opposite the named side, so UP gives Vector3.down. Any other value
	/// falls back to up.
	/// </summary>
	public Vector3 GetDropDirection (JMF_DIRECTION dropDirection)
	{
		switch (dropDirection) {
		case JMF_DIRECTION.UP:
			return Vector3.down;
		case JMF_DIRECTION.DOWN:
			return Vector3.up;
		case JMF_DIRECTION.RIGHT:
			return Vector3.left;
		case JMF_DIRECTION.LEFT:
			return Vector3.right;
		}
		return Vector3.up;
	}

	/// <summary>
	/// 0 : top, 1 : right, 2 : bottom, 3: left
	/// </summary>
	/// <returns>The drop direction.</returns>
	/// <param name="index">Index.</param>
	private JMF_DIRECTION GetDropDirection (int index)
	{
		JMF_DIRECTION dropDirection = JMF_DIRECTION.DOWN;
		switch (index) {
		case 0:
			dropDirection = JMF_DIRECTION.DOWN;
			break;
		case 1:
			dropDirection = JMF_DIRECTION.RIGHT;
			break;
		case 2:
			dropDirection = JMF_DIRECTION.UP;
			break;
		case 3:
			dropDirection = JMF_DIRECTION.LEFT;
			break;
		}
		return dropDirection;
	}

	/// <summary>
	/// Destroys every LavaCake object under this manager before a new board is built. Unity carries
	/// out Destroy at the end of the frame.
	/// </summary>
	private void RemoveBlockSpreaderBeforeGameStarts ()
	{
		LavaCake[] controllers = this.gameObject.GetComponentsInChildren<LavaCake> ();
		if (controllers.Length == 0) {
			return;
		}

		for (int i = 0; i < controllers.Length; i++) {
			Destroy (controllers [i].gameObject);
		}
	}

	private void RemoveMultiBlockerMakerBeforeGameStarts ()
	{
		// Same clean-up as for lava cakes, for PancakeFountain objects.
		PancakeFountain[] controllers = this.gameObject.GetComponentsInChildren<PancakeFountain> ();
		if (controllers.Length == 0) {
			return;
		}

		for (int i = 0; i < controllers.Length; i++) {
			Destroy (controllers [i].gameObject);
		}
	}

	/// <summary>
	/// Loads a level into the 81 cells: it fills in missing level arrays, sets panels, portals,
	/// conveyors and pieces cell by cell, then adds puzzles, start items, portal links and goal
	/// decorations, and finally removes matches that are already on the board.
	/// </summary>
	private void SetupBoard (Data.Level level)
	{
		Block.ResetCount ();
		RemoveBlockSpreaderBeforeGameStarts ();
		RemoveMultiBlockerMakerBeforeGameStarts ();

		int index = 0;
		List<Point> spawnablePoints = new List<Point> ();
		Dictionary<Board, bool> fixedDict = new Dictionary<Board, bool> ();
		// Color code 7 in level data maps to this one random color, so every cell marked 7 shares
		// it.
		int firstColor = this.colorIndices [SeltaVex.BMTool.Rand (0, this.colorIndices.Count)];

		// Missing arrays are created on the level object itself, so the defaults stay on it:
		// identity spawn columns, -1 strengths and back layers, empty info strings, every cell
		// starting filled, and zeros elsewhere.
		if (level.defaultSpawnColumn == null) {
			level.defaultSpawnColumn = new int[WIDTH];
			for (int j = 0; j < WIDTH; j++) {
				level.defaultSpawnColumn [j] = j;
			}
		}
		if (level.dropDirections == null) {
			level.dropDirections = new int[81];
		}
		if (level.fallBackTime == null) {
			level.fallBackTime = new int[81];
		}
		if (level.panels == null) {
			level.panels = new int[81];
		}
		if (level.fallBackTime == null) {
			level.fallBackTime = new int[81];
		}
		if (level.panels == null) {
			level.panels = new int[81];
		}
		if (level.strengths == null) {
			level.strengths = new int[81];
			for (int j = 0; j < 81; j++) {
				level.strengths [j] = -1;
			}
		}
		if (level.backlayers == null) {
			level.backlayers = new int[81];
			for (int j = 0; j < 81; j++) {
				level.backlayers [j] = -1;
			}
		}
		if (level.pieces == null) {
			level.pieces = new int[81];
		}
		if (level.panelInfos == null) {
			level.panelInfos = new string[81];
			for (int j = 0; j < 81; j++) {
				level.panelInfos [j] = string.Empty;
			}
		}

		if (level.conveyorInfos == null) {
			level.conveyorInfos = new string[81];
			for (int j = 0; j < 81; j++) {
				level.conveyorInfos [j] = string.Empty;
			}
		}

		if (level.portalTypes == null) {
			level.portalTypes = new int[81];
		}
		if (level.portalIndices == null) {
			level.portalIndices = new int[81];
		}
		if (level.startPieces == null) {
			level.startPieces = new bool[81];
			for (int j = 0; j < 81; j++) {
				level.startPieces [j] = true;
			}
		}
		if (level.colors == null) {
			level.colors = new int[81];
		}

		isSpecaialOfferGame = level.isSpecialItemOfferGame;

		if (isSpecaialOfferGame) {
			collectedBlockForSpecialOffer = level.collectedBlockForSpecialOffer;	
			howManyTargetBlockForSpecialOffer = level.howManyTargetBlockForSpecialOffer;
		
			// Offer block codes 0..4 map to horizontal, vertical, bomb, X and two-two pieces; any
			// other code falls back to horizontal.
			switch (level.specialOfferBlock) {
			case 0:
				specialOfferBlock = GetPieceType<HorizontalPiece> ();
				break;

			case 1:
				specialOfferBlock = GetPieceType<VerticalPiece> ();
				break;

			case 2:
				specialOfferBlock = GetPieceType<BombPiece> ();
				break;

			case 3:
				specialOfferBlock = GetPieceType<XPiece> ();
				break;

            case 4:
                specialOfferBlock = GetPieceType<TwotwoPiece>();
                break;

            default:
				specialOfferBlock = GetPieceType<HorizontalPiece> ();				
				break;				
			}

			currentCollectingBlockNumberForSpecialOffer = 0;

			// Activated before Init so the manager is enabled when it sets up.
			specialOfferManager.gameObject.SetActive (true);
			specialOfferManager.Init ();
		} else
			specialOfferManager.gameObject.SetActive (false);
        isShowableDropDirection = false;
		hasPortalLevel = false;
        Point pos = new Point(-1, -1);
        // Rows run from the top (k = 8) down and columns left to right, so `index` follows level
        // order 0..80. For example, index 10 is k = 7, l = 1.
        for (int k = 8; k >= 0; k--) {
                for (int l = 0; l < WIDTH; l++) {
                    Board bd = this[l, k];
                    bd.ResetBoard();
                    PieceDefinition pd = this.PieceTypes[level.pieces[index]];
                    PanelDefinition pnd = this.PanelTypes[level.panels[index]];
                    if(pnd is BurstCakePanel) {
                        isBurstCakeLevel = true;
                    }
                    if (pd is Boss4Piece) {
                        pos = new Point(l, k);
                    }
                    if(!GetPieceType<SpiralSnowPiece>().HasCreatorSpiralPanel && 
                        pnd is CreatorSpiralPanel) {
                        GetPieceType<SpiralSnowPiece>().HasCreatorSpiralPanel= true;
                    }
                    if(pd is PenguinPiece) {
                        penguinJumpPump.penguinList.Add(bd);
                    }
                    object panelInfo = pnd.ConvertToPanelInfo(level.panelInfos[index]);
                    // Drawn for every cell, filled or not, so the color bag cursor moves one step
                    // per cell.
                    int randomColor = this.GetRandomColorIndex();
                    bd.ShadedDurability = level.backlayers[index];
                    bd.dropDirection = GetDropDirection(level.dropDirections[index]);
                    if (level.dropDirections[index] != 0) {
                        this.isShowableDropDirection = true;
                    }
                    if (level.portalTypes[index] != 0) {
                        hasPortalLevel = true;
                    }

                    bd.ResetConveyor(level.conveyorInfos[index]);
                    bd.ResetPuzzle();
                    bd.ResetGold(pd is GoldPiece, new Point(l, k));

                    // A portal is set up only when both its type code and its pair index are
                    // positive.
                    if (level.portalTypes[index] > 0 && level.portalIndices[index] > 0) {
                        bd.SetupPortal((PORTAL_TYPE)level.portalTypes[index], level.portalIndices[index]);
                    }
                    // Color code 0 means a random color in play; otherwise the code is 1-based and
                    // is decremented. Color icing takes strength - 1 as durability.
                    if (pnd is ColorIcingPanel) {
                        int colorIndex = level.colors[index];
                    if (colorIndex == 0) {
                        colorIndex = this.colorIndices[SeltaVex.BMTool.Rand(0, this.colorIndices.Count)];
                    } else {
                        colorIndex--;
                    }
                        bd.ResetPanel(pnd, level.strengths[index] - 1, panelInfo, colorIndex);
                    } else if(pnd is JamJarPanel || pnd is CookieCutterPanel) {
                    int colorIndex = level.colors[index];
                    if (colorIndex == 0) {
                    colorIndex = this.colorIndices[SeltaVex.BMTool.Rand(0, this.colorIndices.Count)];
                    } else {
                    colorIndex--;
                    }
                        // Jam jars and cookie cutters always start at durability 0.
                        bd.ResetPanel(pnd, 0, panelInfo, colorIndex);
                    } else if (pnd is ColorPiePanel) {
                        // Color pies use strength - 5, so strength 6 gives durability 1.
                        bd.ResetPanel(pnd, level.strengths[index] - 5, panelInfo, level.colors[index] - 1);
                    } else {
						if (pnd is LavaCakePlatePanel) {
							Debugger.Assert (level.blockSpreaderGeneratePiece > -1, "LavaCake pieceNumber error");
						}

                        // Other panels use strength - 1, so 3 gives 2. Color code 0 becomes -1.
                        bd.ResetPanel(pnd, level.strengths[index] - 1, panelInfo, level.colors[index] - 1);
                    }
                    // Empty, creator and invisible-obstruction cells are left out of the points
                    // handed to `bound`.
                    if (!pnd.GetType().Equals(typeof(EmptyPanel))
                        && !pnd.GetType().Equals(typeof(CreatorPanel))
                        && !pnd.GetType().Equals(typeof(CreatorSpiralPanel))
                        && !pnd.GetType().Equals(typeof(CreatorPiecePanel))
                        && !pnd.GetType().Equals(typeof(InvisibleObstructionPanel))) {
                        spawnablePoints.Add(new Point(l, k));
                    }

                    if (bd.Panel.IsFillable()) {
                        bool isNeedMatchCheck = false;
                    // A positive color code fixes the piece color: 7 uses firstColor and any other
                    // value v uses v - 1. isNeedMatchCheck then marks the cell as fixed.
                    int colorIndex = level.colors[index];
                        if (colorIndex > 0) {
                    randomColor = colorIndex == 7 ? firstColor : colorIndex - 1;
                            isNeedMatchCheck = true;
                        }
                        bool fillable = true;
                        // A cell that must start empty is flagged for a drop check, so the drop
                        // pump fills it.
                        if (level.startPieces != null) {
                            fillable = level.startPieces[index];
                        }
                        if (fillable) {
                            // A glass creator cell with an unfixed normal piece takes its piece
                            // type and color from the panel info; color 6 means the piece type's
                            // own color.
                            if (pnd is CreatorPieceGlassPanel 
                                && pd is NormalPiece && colorIndex <= 0) {

                                var info = GetPanelType<CreatorPieceGlassPanel>().GetPieceInfo(bd);
                                pd = PieceTypes[info["pieceIndex"]];
                                int color = info["pieceColor"];
                                if (color == 6) {
                                    color = pd.GetColorIndex();
                                }
                    bd.ResetPiece(pd, color);
                            } else if (pd is NormalPiece) {
								bd.ResetPiece (this.GetPieceType<NormalPiece> (), randomColor);
								// Only normal pieces with a fixed color go into fixedDict, as
								// true, which the start-match pass leaves untouched.
								if (isNeedMatchCheck) {
									fixedDict.Add (bd, isNeedMatchCheck);
								}
							} else {                                
								// Other matchable pieces get a random color and go into fixedDict
								// as false, so they may be recolored but keep their type.
								// Non-matchable pieces get color 0 and are marked true.
								if (pd.isMatchable) {
							bd.ResetPiece (pd, randomColor);
								} else {
									bd.ResetPiece (pd, 0);
									isNeedMatchCheck = true;
								}
								if (pd is TimeBombPiece) {
									// A per-cell countdown of 0 falls back to the level default.
									bd.Piece.FallBackTime = level.fallBackTime [index] != 0 ? level.fallBackTime [index] : level.defaultFallBackTime;
								}
								fixedDict.Add (bd, isNeedMatchCheck);
							}
						} else {
							bd.IsNeedDropCheck = true;
						}
					}
					index++;
				}
			}
			// The recorded boss cell is reset again with color 0 after all other cells are set.
			// Its level index is (8 - y) * 9 + x, so (3, 6) reads entry 21.
			if (pos.X != -1 && pos.Y != -1) {
				Board bd = this [pos];
				PieceDefinition pd = this.PieceTypes [level.pieces [(8 - pos.Y) * WIDTH + pos.X]];
				bd.ResetPiece (pd, 0);
			}

			// Start items use fixedDict to skip fixed cells and add the cells they place, so the
			// start-match pass that follows knows which pieces may change.
			SetupPuzzle (level);
			this.AllocateStartItems (fixedDict);
			this.UpdatePortals ();

			if (!CurrentLevel.isBossGame) {
				bound.blockScale = this.Size;
				bound.SetBlockPositions (spawnablePoints.ToArray ());
				bound.gameObject.SetActive (true);
			} else {
				bound.gameObject.SetActive (false);
			}
			if (this.CurrentLevel.isCollectSinkerGame) {
				this.UpdateSinkerGoal ();
			} else {
				this.ClearSinkerDecoration ();
			}
		SetBossHealth (this.CurrentLevel.bossHealth, -1);
		// Runs last, so it sees every piece placed above.
		this.EliminateStartMatch (fixedDict);
		}

		private void SetupPuzzle (Data.Level level)
		{
			if (level.puzzleInfos == null) {
				return;
			}

			string[] infos = level.puzzleInfos;
			for (int i = 0, n = infos.Length; i < n; i++) {
				var info = PuzzleControl.ConvertToPuzzleInfo (infos [i]);
				this [info.CellIndex].SetupPuzzle (info);
			}
		}

		/// <summary>
		/// Each pass replaces at most one piece and scans again from the start, until a pass
		/// changes nothing. After 10000 passes it gives up and logs the failure.
		/// </summary>
		private void EliminateStartMatch (Dictionary<Board, bool> fixedDict)
		{
			int checkCount = 0;
			while (checkCount < 10000) {
				if (this.FindMatchAndReplace (fixedDict)) {
					checkCount++;
				} else {
					break;
				}
			}
			if (checkCount > 9999) {
				Debug.LogError ("Failed to eliminate pre-start match.");
			}
		}

		/// <summary>
		/// Finds the first pre-start match on the board and replaces its piece.
		/// </summary>
		/// <param name="fixedDict"></param>
		/// <returns>Is replaced count over than 1.</returns>
		private bool FindMatchAndReplace (Dictionary<Board, bool> fixedDict)
		{
			bool isReplaced = false;
			for (int y = 0; y < GameManager.HEIGHT; y++) {
				for (int x = 0; x < GameManager.WIDTH; x++) {
					if (this.ReplaceMatch (this [x, y], fixedDict)) {
						isReplaced = true;
						break;
					}
				}
				if (isReplaced) {
					break;
				}
			}
			return isReplaced;
		}

		/// <summary>
		/// A cell is in a match when at least two same-colored matchable cells extend from it along
		/// a row or column. Unfixed cells become a normal piece of another color, cells marked
		/// false are recolored but keep their type, and cells marked true are left as they are, so
		/// their partners in the match get replaced instead.
		/// </summary>
		private bool ReplaceMatch (Board bd, Dictionary<Board, bool> fixedDict)
		{
			if (!bd.IsMatchable) {
				return false;
			}
			List<Board> boardsH = this.GetRowMatchableBoards (bd, bd.ColorIndex, JMF_DIRECTION.NONE);
			if (boardsH.Count > 1) {
				if (fixedDict.ContainsKey (bd)) {
					if (!fixedDict [bd]) {
						bd.ResetPiece (bd.PD, this.GetRandomColorIndex (bd.ColorIndex));
						if (bd.PD is TimeBombPiece) {
							// Recolouring a time bomb resets the piece, so its countdown is copied
							// again from the level, whose index runs top row first.
							int cellIndex = bd.X + (8 - bd.Y) * WIDTH;
							bd.Piece.FallBackTime = this.CurrentLevel.fallBackTime [cellIndex] != 0 ? this.CurrentLevel.fallBackTime [cellIndex] : this.CurrentLevel.defaultFallBackTime;
						}
						return true;
					}
				} else {
					bd.ResetPiece (this.GetPieceType<NormalPiece> (), this.GetRandomColorIndex (bd.ColorIndex));
					return true;
				}
			}

			List<Board> boardsV = this.GetColMatchableBoards (bd, bd.ColorIndex, JMF_DIRECTION.NONE);
			if (boardsV.Count > 1) {
				if (fixedDict.ContainsKey (bd)) {
					if (!fixedDict [bd]) {
						bd.ResetPiece (bd.PD, this.GetRandomColorIndex (bd.ColorIndex));
						if (bd.PD is TimeBombPiece) {
							int cellIndex = bd.X + (8 - bd.Y) * WIDTH;
							bd.Piece.FallBackTime = this.CurrentLevel.fallBackTime [cellIndex] != 0 ? this.CurrentLevel.fallBackTime [cellIndex] : this.CurrentLevel.defaultFallBackTime;
						}
						return true;
					}
				} else {
					bd.ResetPiece (this.GetPieceType<NormalPiece> (), this.GetRandomColorIndex (bd.ColorIndex));
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Links each OUT portal to the first IN portal with the same index. An OUT portal with no
		/// partner is left out of the map.
		/// </summary>
		private void UpdatePortals ()
		{
			this.portalDict.Clear ();
			for (int i = 0; i < this.boards.Count; i++) {
				if (!this [i].IsPortal) {
					continue;
				}
				if (this [i].PortalType != PORTAL_TYPE.OUT) {
					continue;
				}
				for (int ii = 0; ii < this.boards.Count; ii++) {
					if (!this [ii].IsPortal) {
						continue;
					}
					if (this [ii].PortalType != PORTAL_TYPE.IN) {
						continue;
					}
					if (this [ii].PortalIndex != this [i].PortalIndex) {
						continue;
					}
					this.portalDict.Add (this [i], this [ii]);
					break;
				}
			}
		}

		/// <summary>
		/// level.sinkerGoal holds (x, y) pairs. Each pair gets a pooled decoration 0.9 cell past
		/// the cell on its exit side: with drop direction DOWN, GetDropDirection gives up, and
		/// scaling by -(SizeY * 0.9) with SizeY 1.5 gives (0, -1.35).
		/// </summary>
		private void UpdateSinkerGoal ()
		{
			this.ClearSinkerDecoration ();
			for (int i = 0; i < this.CurrentLevel.sinkerGoal.Length; i += 2) {
				Point pt = new Point (this.CurrentLevel.sinkerGoal [i], this.CurrentLevel.sinkerGoal [i + 1]);
            GameObject chocofondue = BMPool.GetItem("Chocofondue", this.transform);
				JMFUtils.autoScale (chocofondue);
				Vector3 pos;
				if (this [pt].dropDirection == JMF_DIRECTION.UP || this [pt].dropDirection == JMF_DIRECTION.DOWN) {
					pos = this [pt].LocalPosition + GetDropDirection (this [pt].dropDirection) * -(SizeY * 0.9f);
				} else {
					pos = this [pt].LocalPosition + GetDropDirection (this [pt].dropDirection) * -(Size * 0.9f);
				}
				pos.z = -10;
				chocofondue.transform.localPosition = pos;
				this.chocofondues.Add (chocofondue);
			}
		}

	/// <summary>
	/// Returns every decoration to the pool and empties the list.
	/// </summary>
	private void ClearSinkerDecoration ()
	{
    foreach (GameObject t in this.chocofondues) {
        BMPool.Abandon(t);
		}
		this.chocofondues.Clear ();
	}

	/// <summary>
	/// Only one loop may run at a time. It steps the pump once per frame in PLAY or BONUS, keeps
	/// waiting in PENDING, PAUSE and SHUFFLE, and ends once the state is OVER.
	/// </summary>
	private IEnumerator CoPump ()
	{
		if (enabledPump) {
			yield break;
		}
		enabledPump = true;
		while (this.State != JMF_GAMESTATE.OVER) {
			yield return null;
			if (this.State == JMF_GAMESTATE.PLAY || this.State == JMF_GAMESTATE.BONUS) {
				this.Pump = this.Pump.Next ();
			}
		}
		enabledPump = false;
	}

	/// <summary>
	/// Every goal the level turns on must be met, and goals it leaves off are ignored, so a level
	/// with no goal flags counts as cleared. The caramel, cage, icing and block checks read static
	/// totals kept by those classes.
	/// </summary>
	public bool IsClearedLevel (Level level)
	{
		if (level.isClearUnderLayerGame && this.UnderLayerCount != 0) {
			return false;
		}
		if (level.puzzleInfos != null && this.PuzzleCount != 0) {
			return false;
		}
		if (level.isClearIncreaserGame && CaramelPanel.TotalCount != 0) {
			return false;
		}
		if (level.isClearBlockerGame && !this.IsCollectedAllBlocker) {
			return false;
		}
		if (level.isClearCageGame && CagePanel.TotalCount != 0) {
			return false;
		}
		if (level.isClearFixedMultiBlocker && this.fixedMultiBlockerCount < level.fixedMultiBlockerTargetCount) {
			return false;
		}
		if (level.isClearColorMatchBlocker && ColorIcingPanel.TotalCount != 0) {
			return false;
		}
		if (level.isClearMoveBombGame && Block.TotalCount_MoveBomb != 0) {
			return false;
		}
		if (level.isClearRandomChangerGame && Block.TotalCount_RandomChanger != 0) {
			return false;
		}
		if (level.isClearBigBlokcerGame && this.CakeCount != 0) {
			return false;
		}
		if (level.isClearBigBlokcerGame && this.isBurstCakeLevel && this.BurstCakeCount != 0) {
			return false;
		}
		if (level.isClearChameleonGame && this.ChameleonCount < level.chameleonTargetCount) {
			return false;
		}
		if (level.isClearNormalBlockGame && !this.IsCollectedAllBlock) {
			return false;
		}
		if (level.isCollectSinkerGame && !this.IsCollectedAllIngredient) {
			return false;
		}
		if (level.isCollectBoosterGame && !this.IsCollectedAllSpecialBlock) {
			return false;
		}
		if (level.isClearClimberGame && this.ClimberMatchCount < level.climberTargetCount) {
			return false;
		}
		if (level.isClearMultiColorBlocker && this.multiColorBlockerMatchCount < level.multiColorBlockerTargetCount) {
			return false;
		}
		if (level.isClearHiddenPiece && this.collectHiddenBlockCount < level.hiddnePieceTargetCount) {
			return false;
		}
		if (level.isBossGame && this.BossHealth > 0) {
			return false;
		}

		if (level.isMovingMoleGame && this.movingMoleCount < level.movingMoleTargetCount) {
			return false;
		}

		return true;
	}

	public bool IsFailLevel ()
	{
		// Running out of moves is checked first, then an exploded time bomb.
		if (this.IsOverMove ()) {
			return true;
		}
		if (ExplodedBomb) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The move reason wins when both apply. A bomb failure first plays the explosions and only
	/// then ends the game.
	/// </summary>
	public void ExecuteFail ()
	{
		if (this.IsOverMove ()) {
			EndGame (GAMEOVER_REASON.MOVE, false, 0);
		} else if (ExplodedBomb) {
			StartCoroutine (this.ShowExplosion (() => 
                EndGame(GAMEOVER_REASON.TIMEBOMB, false, 0)
            ));
		}
	}

	/// <summary>
	/// Is over move
	/// </summary>
	/// <returns></returns>
	private bool IsOverMove ()
	{
		// Equal counts as over, so the game fails once the last allowed move is used.
		return this.Moves >= this.AllowedMoves;
	}

	/// <summary>
	/// Stops the background music and closes any tutorial overlay still showing before the bonus
	/// sequence starts.
	/// </summary>
	public void ExecuteBonusTime ()
	{
		BMSoundHelper.StopBGM (0, false, 0.5f);
		if (GameObject.Find ("TutorialOverlay") != null) {
			TutorialOverlayHandler.Deactivate ();
		}
		StartCoroutine (this.CoBonusTime ());
	}

	/// <summary>
	/// Bonus time.
	/// </summary>
	private IEnumerator CoBonusTime ()
	{
		// Treasure bosses wait 0.1 s, other bosses 0.8 s, and non-boss levels 1.25 s before the
		// bonus begins.
		if (CurrentLevel.isBossGame && Boss.Current != null) {
			if (Boss.Current.type == BOSS_TYPE.TREASURE) {
				yield return new WaitForSeconds (0.1f);
			} else {
				yield return new WaitForSeconds (0.8f);
			}
		} else {
			yield return new WaitForSeconds (1.25f);
		}
		// BONUS lets CoPump keep stepping and makes GetRandomColorIndex draw from all six colors.
		this.State = JMF_GAMESTATE.BONUS;
		JMFRelay.FireOnStartBonus ();
        var wordEffect = BMPool.GetItem<WordEffect> ("WordEffect", this.transform);

        
		Vector3 camPos = Scene.SceneCamera.transform.localPosition;
		wordEffect.transform.localPosition = new Vector3 (camPos.x, 2.3f + camPos.y, -10);
		yield return this.StartCoroutine (wordEffect.CoShowEffectLollipop ());
		yield return this.StartCoroutine (wordEffect.CoHideLollipop ());

		// Snapshot of the moves left. It is fixed for the whole bonus, so every conversion below
		// uses the same piece tier.
		this.remainMoves = this.AllowedMoves - this.Moves;
		if (this.ExistBonusTime ()) {
			if (BMSoundHelper.EnableBGM)
				BMSoundHelper.PlayBGM ("bonustime_loop", 0, true, true);
			List<Board> waitBds = new List<Board> ();
			int count = 10;
			bool isIncrease = false;
			// Each pass uses up movesPerBonus moves. It converts one random normal piece, or, when
			// none is left, sets off the special pieces instead.
			while (this.AllowedMoves > this.Moves) {
				if (this.ConvertNormalToSpecial (this.remainMoves, ref waitBds, ref count, ref isIncrease)) {
					yield return new WaitForSeconds (0.1f);
				} else {
					yield return this.StartCoroutine (this.CoDestroyAllSpecialPiece ());
				}
				this.Moves += this.movesPerBonus;
			}
			// Waits until every in-flight conversion has removed its board from waitBds.
			while (waitBds.Count > 0) {
				yield return new WaitForSeconds (0.1f);
			}
		}

		yield return this.StartCoroutine (this.CoDestroyAllSpecialPiece ());
		yield return new WaitForSeconds (0.3f);
		while (!this.IsFinishDropAndMatch) {
			yield return new WaitForSeconds (1);
		}

		// A won level always reports at least the one-star score.
		if (this.Score < this.CurrentLevel.scoreToReach [0]) {
			this.Score = this.CurrentLevel.scoreToReach [0];
		}
		this.EndGame (GAMEOVER_REASON.NONE, true, this.GetStarGrade ());
	}

	/// <summary>
	/// A bonus runs when moves remain or when any special piece is still on the board.
	/// </summary>
	private bool ExistBonusTime ()
	{
		if (this.AllowedMoves > this.Moves) {
			return true;
		}
		if (this.GetDestroyableSpecialPiece () != null) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Hits up to three special pieces at a time, waits 0.1 s and until the board settles, then
	/// looks again, until none remain.
	/// </summary>
	private IEnumerator CoDestroyAllSpecialPiece ()
	{
		List<Board> bds = this.GetDestroyableSpecialPiece ();
		while (bds != null) {
			for (int i = 0; i < bds.Count; i++) {
				bds [i].Hit ();
			}
			yield return new WaitForSeconds (0.1f);
			while (!this.IsFinishDropAndMatch) {
				yield return null;
			}
			bds = this.GetDestroyableSpecialPiece ();
		}
	}

	/// <summary>
	/// With thresholds {1000, 2000, 3000}, a score of 2500 gives 2 stars, and anything below 1000
	/// gives 0.
	/// </summary>
	private int GetStarGrade ()
	{
		if (this.Score >= this.CurrentLevel.scoreToReach [2]) {
			return 3;
		}
		if (this.Score >= this.CurrentLevel.scoreToReach [1]) {
			return 2;
		}
		if (this.Score >= this.CurrentLevel.scoreToReach [0]) {
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Five or fewer remaining moves produce line pieces (Rand(0, 2)); more produce rainbow bombs
	/// or rainbow X pieces (Rand(2, 4)). `count` picks the combo sound, starting at combo10 and
	/// bouncing 10, 9 ... 1, 2 ... 10.
	/// </summary>
	private bool ConvertNormalToSpecial (int remainTimeOrMove, ref List<Board> waitBds, ref int count, ref bool isIncrease)
	{
		Board bd = this.GetBonusTargetBoard (waitBds);
		if (bd == null) {
			return false;
		}
		waitBds.Add (bd);
		int pdIndex = 0;
		if (remainTimeOrMove <= 5) {
			pdIndex = SeltaVex.BMTool.Rand (0, 2);
		} else {
			pdIndex = SeltaVex.BMTool.Rand (2, 4);
		}
		this.StartCoroutine (this.CoConvertNormalToSpecial (waitBds, bd, pdIndex, "combo" + count));
		if (isIncrease) {
			count++;
			if (count == 10) {
				isIncrease = false;
			}
		} else {
			count--;
			if (count == 1) {
				isIncrease = true;
			}
		}
		return true;
	}

	/// <summary>
	/// Flies a pooled piece from the move counter to the target cell over 0.3 s, then plays the
	/// sound, returns the flyer to the pool, turns the target into the chosen special, adds
	/// bonusScore and removes the board from waitBds.
	/// </summary>
	private IEnumerator CoConvertNormalToSpecial (List<Board> waitBds, Board bd, int pdIndex, string soundName)
	{
        GameObject go = BMPool.GetItem("Piece", this.playOverlayHandler.moveRoot.transform);
		Block block = go.GetComponent<Block> ();
		PieceDefinition pd;
		int colorIndex;
		string imageName;
		PIECETYPE pieceType;
		switch (pdIndex) {
		case 0:
			pd = this.GetPieceType<HorizontalPiece> ();
			colorIndex = bd.ColorIndex;
			imageName = "h_" + ((COLOR_TYPE)bd.ColorIndex).ToString ().ToLower ();
			pieceType = PIECETYPE.HORIZONTAL;
			break;
		case 1:
			pd = this.GetPieceType<VerticalPiece> ();
			colorIndex = bd.ColorIndex;
			imageName = "v_" + ((COLOR_TYPE)bd.ColorIndex)
						.ToString ().ToLower ();
			pieceType = PIECETYPE.VERTICAL;
			break;
		case 2:
			pd = this.GetPieceType<RainbowBombPiece> ();
            colorIndex = 0;
			imageName = "bomb_rainbow";
			pieceType = PIECETYPE.BONUS_BOMB;
			break;
		default:
			pd = this.GetPieceType<RainbowXPiece> ();
            colorIndex = 0;
			imageName = "x_rainbow";
			pieceType = PIECETYPE.BONUS_X;
			break;
		}
		block.Init (pieceType, colorIndex);
		Vector3 departurePos = this.playOverlayHandler.moveRoot.count.transform.localPosition;
		departurePos.z -= 5.0f;
		go.transform.localPosition = departurePos;
		JMFUtils.autoScale (go);

		// The target's world position under the scene camera is turned into screen space, then
		// into world space of the overlay camera, so the flyer lands over the cell.
		Vector3 rawV = Scene.SceneCamera.WorldToScreenPoint (bd.Piece.GO.transform.position);
		Vector3 targetPos = this.playOverlayHandler.cam.ScreenToWorldPoint (rawV);
		TweenParms tp = new TweenParms ().Prop ("position", targetPos)
			.Ease (EaseType.Linear)
			.OnComplete (() => {
			});
		HOTween.To (go.transform, 0.3f, tp);
		yield return new WaitForSeconds (0.3f);

		BMSoundHelper.Play (soundName, false, 1f);

		BMPool.Abandon (go);

		bd.ResetPiece (pd, colorIndex);
		this.IncreaseScore (bonusScore, bd.PT, 6);
		OnChangeNormalToSpecial (bd.Position);
		waitBds.Remove (bd);
	}

	/// <summary>
	/// Picks a random filled normal piece on a destroyable panel that is not already waiting for
	/// conversion, or returns null when none is left.
	/// </summary>
	private Board GetBonusTargetBoard (List<Board> waitBds)
	{
		List<Board> normalBoards = new List<Board> ();
		foreach (Board bd in this.boards) {
			if (!bd.IsFilled) {
				continue;
			}
			if (!(bd.PD is NormalPiece)) {
				continue;
			}
			if (!bd.Panel.IsDestroyablePiece ()) {
				continue;
			}
			if (waitBds.Contains (bd)) {
				continue;
			}
			normalBoards.Add (bd);
		}
		if (normalBoards.Count > 0) {
			return normalBoards [SeltaVex.BMTool.Rand (0, normalBoards.Count)];
		}
		return null;
	}

	/// <summary>
	/// Scans in board order and returns at most three boards, or null instead of an empty list.
	/// </summary>
	private List<Board> GetDestroyableSpecialPiece ()
	{
		List<Board> bds = new List<Board> ();
		for (int i = 0; i < this.boards.Count; i++) {
			if (!this [i].IsFilled) {
				continue;
			}
			if (!this [i].Panel.IsDestroyablePiece ()) {
				continue;
			}
			if (this [i].PD is HorizontalPiece || this [i].PD is VerticalPiece || this [i].PD is BombPiece ||
			    this [i].PD is SpecialFive || this [i].PD is XPiece || this [i].PD is RainbowBombPiece ||
                this [i].PD is RainbowXPiece || this[i].PD is TwotwoPiece) {
				bds.Add (this [i]);
				if (bds.Count == 3) {
					return bds;
				}
			}
		}
		if (bds.Count > 0) {
			return bds;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Shows the best hint from GetBigSuggestablePieces. When the same pieces are already hinted it
	/// returns true and leaves the running animation alone.
	/// </summary>
	public bool SuggestPiece ()
	{
		Dictionary<string, object> dict = this.GetBigSuggestablePieces ();
		if (dict.Count == 0) {
			return false;
		}
		List<GameObject> pieces = new List<GameObject> ();
		Board bd = (Board)dict ["key"];
		List<Board> matchedBoards = (List<Board>)dict ["matchedBoards"];
		JMF_DIRECTION dropDirection = (JMF_DIRECTION)dict ["direction"];
		GameObject pivotObj = bd.Piece.GO;

		int count = matchedBoards.Count;
		if (count <= 0) {
			return false;
		}
		for (int i = 0; i < count; i++) {
			pieces.Add (matchedBoards [i].Piece.GO);
		}

		bool isSameSuggestion = true;
		if (this.suggestedPieces != null && pieces.Count == this.suggestedPieces.Count) {
			for (int i = 0, n = pieces.Count; i < n; i++) {
				if (!this.suggestedPieces.Contains (pieces [i])) {
					isSameSuggestion = false;
					break;
				}
			}
		} else {
			isSameSuggestion = false;
		}
		if (isSameSuggestion) {
			return true;
		}

		this.StopSuggestPiece ();
        
		foreach (GameObject item in pieces) {
			if (pivotObj == item) {
				continue;
			}
			// Partner pieces pulse to 1.2x scale forever.
			TweenParms tp = new TweenParms ().Prop ("localScale", item.transform.localScale * 1.2f)
			                                 .Loops (-1, LoopType.Yoyo);
			HOTween.To (item.transform, 0.7f, tp);
		}

		pivotObj.transform.localScale *= 1.2f;
		Vector3 originPos = pivotObj.transform.localPosition;
		// The key piece is enlarged once and bobs 0.2 units toward its swap partner: for UP,
		// GetDropDirection gives down, and subtracting it moves the piece up. z - 1 draws it in
		// front.
		Vector3 moveDirection = this.GetDropDirection (dropDirection) * 0.2f;
		Vector3 toPos = originPos - moveDirection;
		toPos.z -= 1;
		TweenParms tp2 = new TweenParms ().Prop ("localPosition", toPos)
		                                  .Loops (-1, LoopType.Yoyo);
		HOTween.To (pivotObj.transform, 0.7f, tp2);
		this.suggestedPieces = pieces;
		return true;
	}

	/// <summary>
	/// Kills the hint tweens, restores scale and snaps each piece back to the position of the cell
	/// its PieceTracker names.
	/// </summary>
	public void StopSuggestPiece ()
	{
		if (this.suggestedPieces == null) {
			return;
		}
		foreach (GameObject go in this.suggestedPieces) {
			if (go == null) {
				Debug.LogError ("bd.Piece == null");
				continue;
			}
			HOTween.Kill (go.transform);
			if (go.name == "Rainbow") {
				this.ResetRainbowTransform (go);
			} else {
				JMFUtils.autoScalePadded (go);
			}
			go.transform.position = this [go.GetComponent<PieceTracker> ().PT].Position;
		}
		this.suggestedPieces = null;
	}

	public void SetDropLines ()
	{
		if (!this.isShowableDropDirection) {
			return;
		}
		// Rebuilt on each call with one line per spawn-bottom board.
		this.dropGroup = new List<List<Board>> ();
		for (int i = 0, n = this.spawnableBottomBoards.Count; i < n; i++) {
			List<Board> dropLine = this.GetDropLine (this.spawnableBottomBoards [i]);
			this.dropGroup.Add (dropLine);
		}
	}

	/// <summary>
	/// Follows GetStealTopBoard from the bottom board. It stops at null or at a board already in
	/// the line, so a loop in the chain cannot repeat forever.
	/// </summary>
	public List<Board> GetDropLine (Board bottomBd)
	{
		List<Board> group = new List<Board> ();
		group.Add (bottomBd);
		while (true) {
			Board board = bottomBd.GetStealTopBoard ();
			if (board == null) {
				break;
			} else {
				if (!group.Contains (board)) {
					group.Add (board);
				} else {
					break;
				}
			}
			bottomBd = board;
		}
		return group;
	}

	public void ShowDropDirectionAnimation ()
	{

		for (int i = 0, n = this.dropGroup.Count; i < n; i++) {
			this.StartCoroutine (this.CoShowDropDirectionAnimation (this.dropGroup [i]));
		}

	}

	/// <summary>
	/// Walks from the far end of the line back to its bottom board, waiting 0.1 s before each cell
	/// that has a default panel layer.
	/// </summary>
	private IEnumerator CoShowDropDirectionAnimation (List<Board> line)
	{
		for (int j = line.Count - 1; j > -1; j--) {
			Board bd = line [j];
			if (bd.Panel [BoardPanel.TYPE.DEFAULT] != null) {
                yield return new WaitForSeconds(0.1f);
				bd.Panel [BoardPanel.TYPE.DEFAULT].GetComponent<Panel> ().ShowDirection ();
			}
		}
	}

	/// <summary>
	/// The Shining component is switched off while its rotation is reset and the piece is rescaled,
	/// then switched back on.
	/// </summary>
	private void ResetRainbowTransform (GameObject piece)
	{
		var tempScript = piece.transform.Find("Image").GetComponent<Shining>();
	    tempScript.enabled = false;
	    tempScript.transform.localRotation = Quaternion.identity;
	    JMFUtils.autoScalePadded (piece);
	    tempScript.enabled = true;
	}

	public void Shuffle ()
	{
		StartCoroutine (this.CoShuffle ());
	}

	/// <summary>
	/// SHUFFLE pauses the pump. While no swap exists, every matchable piece not marked
	/// ignoreShuffle is rerolled as a normal piece, giving up after about 1000 tries. Ten quick
	/// random recolors at 0.05 s follow as the visual shuffle, then the chosen colors are put back,
	/// or the game ends as NO_MORE_TO_MATCH.
	/// </summary>
	private IEnumerator CoShuffle ()
	{
		this.State = JMF_GAMESTATE.SHUFFLE;
		JMFRelay.FireOnShuffle ();
		int tryCount = 0;
		bool isSuggestablePieces = this.IsSuggestablePieces ();
		Dictionary<Board, int> replacedDict = new Dictionary<Board, int> ();
		yield return new WaitForSeconds (1);
		while (!isSuggestablePieces) {
			replacedDict.Clear ();
			for (int i = 0; i < this.boards.Count; i++) {
				if (!this [i].IsFilled) {
					continue;
				}
				if (!this [i].PD.isMatchable) {
					continue;
				}
				if (this [i].PD.ignoreShuffle) {
					continue;
				}
				int randomColorIndex = this.GetRandomColorIndex ();
				this [i].ResetPiece (this.GetPieceType<NormalPiece> (), randomColorIndex);
				replacedDict.Add (this [i], randomColorIndex);
			}
			isSuggestablePieces = this.IsSuggestablePieces ();
			if (tryCount > 999) {
				break;
			}
			tryCount++;
		}
		for (int i = 0; i < 10; i++) {
			foreach (Board bd in replacedDict.Keys) {
				bd.ResetPiece (this.GetPieceType<NormalPiece> (), this.GetRandomColorIndex ());
			}
			yield return new WaitForSeconds (0.05f);
		}
		if (tryCount > 999) {
			this.EndGame (GAMEOVER_REASON.NO_MORE_TO_MATCH, false, 0);
			yield break;
		}
		foreach (Board bd in replacedDict.Keys) {
			bd.ResetPiece (this.GetPieceType<NormalPiece> (), replacedDict [bd]);
		}
		this.State = JMF_GAMESTATE.PLAY;
	}

	/// <summary>
	/// The combo sound name stops rising at 10 even when ComboCount goes higher.
	/// </summary>
	public void IncreaseCombo ()
	{
		this.ComboCount++;
		JMFRelay.FireOnIncreaseCombo (this.ComboCount);
		BMSoundHelper.Play ("combo" + Mathf.Min (this.ComboCount, 10), false, 1f);
	}

	/// <summary>
	/// Hits every neighbor of the matched boards once, leaving out the matched boards themselves.
	/// Each burst cake is hit through one of its cells only, and color icing is hit only by a match
	/// of its own color.
	/// </summary>
	public void SplashHit (List<Board> baseBoards, int matchColorIndex)
	{
		List<Board> splashBoards = new List<Board> ();
		List<Board> splashCakes = new List<Board> ();
		for (int i = 0; i < baseBoards.Count; i++) {
			foreach (Board bd in baseBoards [i].Neighbours) {
				if (baseBoards.Contains (bd)) {
					continue;
				}
				if (splashBoards.Contains (bd)) {
					continue;
				}
				if (bd.Panel.PND is BurstCakePanel) {
					Board root = (bd.PND as BurstCakePanel).GetRootCake (bd.Panel);
					if (splashCakes.Contains (root)) {
						continue;
					}
					splashCakes.Add (root);
				}
				if (bd.Panel.PND is ColorIcingPanel && bd.Panel.ColorIndex != matchColorIndex) {
					continue;
				}
				splashBoards.Add (bd);
			}
		}
		for (int i = 0; i < splashBoards.Count; i++) {
			splashBoards [i].SplashHit (matchColorIndex);
		}
	}

	/// <summary>
	/// Tests whether placing B's color in A's cell forms a match. The direction pointing back to B
	/// is left out, since that cell will then hold A's piece. Each line needs at least two
	/// same-colored boards, and the square check, when two-two pieces are allowed, needs all four
	/// of its boards.
	/// </summary>
	private bool CanBeMatched (Board _bdA, Board _bdB, JMF_DIRECTION except)
	{
		var tempArrayH = new List<Board> ();
		var tempArrayV = new List<Board> ();
		//추가2X2
		var tempArrayS = new List<Board>();

		if (except != JMF_DIRECTION.LEFT) {
			tempArrayH.AddRange (this.GetSameColorBoards (_bdA,  _bdB.ColorIndex, JMF_DIRECTION.LEFT));
		}
		if (except != JMF_DIRECTION.RIGHT) {
			tempArrayH.AddRange (this.GetSameColorBoards (_bdA,  _bdB.ColorIndex, JMF_DIRECTION.RIGHT));
		}
		if (except != JMF_DIRECTION.UP) {
			tempArrayV.AddRange (this.GetSameColorBoards (_bdA , _bdB.ColorIndex, JMF_DIRECTION.UP));
		}
		if (except != JMF_DIRECTION.DOWN) {
			tempArrayV.AddRange (this.GetSameColorBoards (_bdA, _bdB.ColorIndex, JMF_DIRECTION.DOWN));
		}
        //추가2X2
        if(isTwoTwoAvailiable) {
		tempArrayS.AddRange(this.GetSquareMatchableBoards(_bdA, _bdB));
        }
		if (tempArrayH.Count < 2) {
			tempArrayH.Clear ();
		}
		if (tempArrayV.Count < 2) {
			tempArrayV.Clear ();
		}
	   if(tempArrayS.Count < 4) {
            tempArrayS.Clear();
        }
		return tempArrayH.Count > 1 || tempArrayV.Count > 1 || tempArrayS.Count > 1;
	}

	/// <summary>
	/// Joins same-colored runs on both sides of bd and returns an empty list unless they add up to
	/// at least two, which means three in a row counting bd.
	/// </summary>
	public List<Board> GetRowMatchableBoards (Board bd, int colorIndex, JMF_DIRECTION except)
	{
		List<Board> tempArray = new List<Board> ();
		if (except != JMF_DIRECTION.LEFT) {
			tempArray.AddRange (this.GetMatchableBoards (bd, colorIndex, JMF_DIRECTION.LEFT));
		}
		if (except != JMF_DIRECTION.RIGHT) {
			tempArray.AddRange (this.GetMatchableBoards (bd, colorIndex, JMF_DIRECTION.RIGHT));
		}
		if (tempArray.Count < 2) {
			tempArray.Clear ();
		}
		return tempArray;
	}

	/// <summary>
	/// Same as the row version, along the column.
	/// </summary>
	public List<Board> GetColMatchableBoards (Board bd, int colorIndex, JMF_DIRECTION except)
	{
		List<Board> tempArray = new List<Board> ();
		if (except != JMF_DIRECTION.DOWN) {
			tempArray.AddRange (this.GetMatchableBoards (bd, colorIndex, JMF_DIRECTION.DOWN));
		}
		if (except != JMF_DIRECTION.UP) {
			tempArray.AddRange (this.GetMatchableBoards (bd, colorIndex, JMF_DIRECTION.UP));
		}
		if (tempArray.Count < 2) {
			tempArray.Clear ();
		}
		return tempArray;
	}

	/// <summary>
	/// Swaps unconditionally: the pieces trade places after the tween, both cells are marked for a
	/// match check, and the change lollipop is used.
	/// </summary>
	private void SwapPiece (Point ptA, Point ptB)
	{
		BMSoundHelper.Play ("blockchange", false, 1f);
		Board bdA = this [ptA];
		Board bdB = this [ptB];
		Debugger.Assert (bdA.Piece != null && bdB.Piece != null,
			"GameManager.SwapPiece error ViewLV." + this.CurrentLevel.ViewIndex);
		bdA.State = Board.STATE.SWAP;
		bdB.State = Board.STATE.SWAP;

		Sequence sq = new Sequence (new SequenceParms ()
			.OnComplete (() => {
				bdA.State = Board.STATE.STABLE;
				bdB.State = Board.STATE.STABLE;

				GamePiece piece = bdA.Piece;
				bdA.Piece = bdB.Piece;
				bdB.Piece = piece;
				bdA.IsNeedMatchCheck = true;
				bdB.IsNeedMatchCheck = true;
                this.playOverlayHandler.UseChangeLollipop();
			})
		);
		sq.Append (HOTween.To (bdA.Piece.GO.transform, this.switchSpeed, "position", bdB.Position));
		sq.Insert (0f, HOTween.To (bdB.Piece.GO.transform, this.switchSpeed, "position", bdA.Position));
		sq.Play ();
	}

	/// <summary>
	/// Walks from bd in one direction and collects boards until one is off the grid, not matchable,
	/// or a different color.
	/// </summary>
	private List<Board> GetMatchableBoards (Board bd, int colorIndex, JMF_DIRECTION direction)
	{
		Debugger.Assert (bd != null, "GameManager.GetMatchableBoards : Board is null.");
		List<Board> boards = new List<Board> ();
		Board tempBD = bd[direction];
		while (tempBD != null) {
			if (IsMatchableBoard (tempBD, colorIndex)) {
				boards.Add (tempBD);
				tempBD = tempBD[direction];
			} else {
				break;
			}
		}
		return boards;
	}

	/// <summary>
	/// Checks for a square around bdA in bdB's color. For each start code 1, 3, 5, 7 it tests bdA's
	/// neighbors at three consecutive direction codes, wrapping past 8 to 1 (start 7 tests 7, 8,
	/// 1). All three matching adds bdB and returns four boards; otherwise the result is empty.
	/// </summary>
	public List<Board> GetSquareMatchableBoards(Board bdA, Board bdB){
		var colorIndex = bdB.ColorIndex;
		Debugger.Assert (bdA != null, "GameManager.GetMatchableBoards : Board is null.");
		HashSet<Board> hashSet = new HashSet<Board> ();
		int direction = 1;
		Board tempBD = null;
		for (int i = 0;  i < 4; i++) {
			hashSet.Clear ();
			direction = i * 2 + 1;
			for (int j = 0; j < 3;j++) {
				tempBD = bdA[(JMF_DIRECTION)direction];
				if (tempBD != null && IsMatchableBoard(tempBD, colorIndex)){
					hashSet.Add (tempBD);
				}else{
					break;
				}
				direction += 1;
				if (direction >= 9) {
					direction = 1;
				}
			}
			if (hashSet.Count >= 3) {
				hashSet.Add (bdB);
				break;
			}else if(i == 3 ||hashSet.Count < 4) {
				hashSet.Clear ();
			}
		}

		return new List<Board>( hashSet);
	}

	/// <summary>
	/// A board is matchable here only if its piece can match and has the given color.
	/// </summary>
	private bool IsMatchableBoard (Board bd, int colorIndex)
	{
		if (!bd.IsMatchable) {
			return false;
		}
		if (bd.ColorIndex != colorIndex) {
			return false;
		}
		return true;
	}

	private List<Board> GetSameColorBoards (Board bd, JMF_DIRECTION direction)
	{
		return this.GetSameColorBoards (bd, bd.ColorIndex, direction);
	}

	/// <summary>
	/// Walks like GetMatchableBoards, stepping through the neighbor in that direction each time.
	/// </summary>
	private List<Board> GetSameColorBoards (Board bd, int colorIndex, JMF_DIRECTION direction)
	{
		Debugger.Assert (bd != null, "GameManager.GetSameColorBoards : Board is null.");
		List<Board> boards = new List<Board> ();
		Board tempBD = bd;
		do {
			if (tempBD[direction] == null) {
				break;
			}
			if (!tempBD[direction].IsMatchable) {
				break;
			}
			if (tempBD[direction].ColorIndex != colorIndex) {
				break;
			}
			boards.Add (tempBD[direction]);
			tempBD = tempBD[direction];
		} while (tempBD != null);
		return boards;
	}

	/// <summary>
	/// Picks a weight table: the easiest one available after five or more straight fails or a
	/// clear, the normal one after three or four fails, otherwise the hard one. Colors with weight
	/// 0 drop out. The bag gets each remaining color exactly weight times in shuffled slots, so
	/// weights {20, 20, 20, 20, 20, 0} give 100 slots and colors 0..4.
	/// </summary>
	private List<int> GetColorIndices ()
	{
		List<int> probability = new List<int> { 20, 20, 20, 20, 20, 20 };
		if (this.CurrentLevel.StraightFailCount >= 5 || this.CurrentLevel.record.Cleared) {
			if (this.CurrentLevel.easyProbability != null) {
				probability = new List<int> (this.CurrentLevel.easyProbability);
			} else if (this.CurrentLevel.normalProbability != null) {
				probability = new List<int> (this.CurrentLevel.normalProbability);
			} else {
				probability = new List<int> (this.CurrentLevel.hardProbability);
			}
		} else if (3 <= this.CurrentLevel.StraightFailCount && this.CurrentLevel.StraightFailCount <= 4) {
			if (this.CurrentLevel.normalProbability != null) {
				probability = new List<int> (this.CurrentLevel.normalProbability);
			} else {
				probability = new List<int> (this.CurrentLevel.hardProbability);
			}
		} else {
			probability = new List<int> (this.CurrentLevel.hardProbability);
		}

		List<int> indices = new List<int> { 0, 1, 2, 3, 4, 5 };
		this.regenTotalCount = 0;
		for (int i = 0; i < probability.Count; i++) {
			if (probability [i] == 0) {
				indices.Remove (i);
			}
			this.regenTotalCount += probability [i];
		}
		this.regenColorIndex = 0;
		this.regenColors = new int[this.regenTotalCount];
		int count = 0;
		int k = 0;
		// Slots are visited in random order while colors are handed out in blocks, so the bag ends
		// up shuffled.
		SeltaVex.BMTool.ExecuteForEachRandomIndex (0, this.regenTotalCount - 1, (int i) => {
			if (probability [indices [k]] <= count) {
				k++;
				count = 0;
			}
			this.regenColors [i] = indices [k];
			count++;
			return true;
		});
		return indices;
	}

	/// <summary>
	/// A matchable, switchable board lists each neighbor where its own color would line up with at
	/// least two same-colored boards, ignoring the side facing back to bd. Combinable neighbors are
	/// checked only when no color match is found.
	/// </summary>
	private List<Board> GetCandidatesOfMatch (Board bd)
	{
		List<Board> neighbors = new List<Board> ();
		if (bd.IsMatchable) {
			if (!bd.Panel.IsSwitchable ()) {
				return neighbors;
			}
			if (this.IsMatchableBoardByColor (bd.Top, bd.ColorIndex, JMF_DIRECTION.DOWN)) {
				neighbors.Add (bd.Top);
			}
			if (this.IsMatchableBoardByColor (bd.Bottom, bd.ColorIndex, JMF_DIRECTION.UP)) {
				neighbors.Add (bd.Bottom);
			}
			if (this.IsMatchableBoardByColor (bd.Left, bd.ColorIndex, JMF_DIRECTION.RIGHT)) {
				neighbors.Add (bd.Left);
			}
			if (this.IsMatchableBoardByColor (bd.Right, bd.ColorIndex, JMF_DIRECTION.LEFT)) {
				neighbors.Add (bd.Right);
			}
		}

		if (neighbors.Count <= 0) {
			if (IsCombinable (bd, bd.Top)) {
				neighbors.Add (bd.Top);
			}
			if (IsCombinable (bd, bd.Bottom)) {
				neighbors.Add (bd.Bottom);
			}
			if (IsCombinable (bd, bd.Left)) {
				neighbors.Add (bd.Left);
			}
			if (IsCombinable (bd, bd.Right)) {
				neighbors.Add (bd.Right);
			}
		}

		return neighbors;

	}

	/// <summary>
	/// Tries each of the four neighbors as the swap target and measures the runs of _bd's color
	/// around it, ignoring the side facing back to _bd (a DOWN neighbor ignores UP). It keeps the
	/// neighbor with the largest total; with none, both lists stay empty and the direction stays
	/// UP.
	/// </summary>
	private Dictionary<string, object> GetCandidatesOfMatch2 (Board _bd)
	{
		Dictionary<string, List<Board>> matches = new Dictionary<string, List<Board>> ();
		Dictionary<string, object> dict = new Dictionary<string, object> ();

		JMF_DIRECTION[] dropDirs = {
			JMF_DIRECTION.DOWN, 
			JMF_DIRECTION.UP,          
			JMF_DIRECTION.RIGHT, 
			JMF_DIRECTION.LEFT                            
		};
		JMF_DIRECTION[] exceptDirs = {
			JMF_DIRECTION.UP, //DOWN
			JMF_DIRECTION.DOWN,//UP
			JMF_DIRECTION.LEFT,//RIGHT
			JMF_DIRECTION.RIGHT//LEFT
		};

		int colorIndex = _bd.ColorIndex;
		Board neighBd;
		List<Board> rows = new List<Board> ();
		List<Board> cols = new List<Board> ();
		//방향 기본값
		JMF_DIRECTION direction = JMF_DIRECTION.UP;

		matches.Add ("row", new List<Board> ());
		matches.Add ("col", new List<Board> ());
		dict.Add ("row", matches ["row"]);
		dict.Add ("col", matches ["col"]);
		dict.Add ("direction", direction);

		if (_bd == null) {
			return dict;      
		}
		if (!_bd.IsFilled) {
			return dict;
		}
		if (!_bd.Panel.IsSwitchable ()) {
			return dict;
		}

		for (int i = 0; i < 4; i++) {
			neighBd = _bd [dropDirs [i]]; //보드를 i 방향으로 이동
			if (neighBd == null) {
				continue;
			}
			if (!neighBd.IsFilled) {
				continue;
			}
			if (!neighBd.Panel.IsSwitchable ()) {
				continue;
			}

			rows.Clear ();
			cols.Clear ();
			if (exceptDirs [i] != JMF_DIRECTION.LEFT) {
				rows.AddRange (this.GetSameColorBoards (neighBd, colorIndex, JMF_DIRECTION.LEFT));
			}
			if (exceptDirs [i] != JMF_DIRECTION.RIGHT) {
				rows.AddRange (this.GetSameColorBoards (neighBd, colorIndex, JMF_DIRECTION.RIGHT));
			}
			if (exceptDirs [i] != JMF_DIRECTION.UP) {
				cols.AddRange (this.GetSameColorBoards (neighBd, colorIndex, JMF_DIRECTION.UP));
			}
			if (exceptDirs [i] != JMF_DIRECTION.DOWN) {
				cols.AddRange (this.GetSameColorBoards (neighBd, colorIndex, JMF_DIRECTION.DOWN));
			}

			if (rows.Count < 2) {
				rows.Clear ();
			}
			if (cols.Count < 2) {
				cols.Clear ();
			}

			if (matches ["row"].Count + matches ["col"].Count < rows.Count + cols.Count) {
				matches ["row"] = new List<Board> (rows);
				matches ["col"] = new List<Board> (cols);
				direction = dropDirs [i];
			}
		}

		dict ["row"] = matches ["row"];
		dict ["col"] = matches ["col"];
		dict ["direction"] = direction;

		return dict;
	}

	/// <summary>
	/// Both cells must be filled, stable and switchable, and either piece's definition may accept
	/// the pair.
	/// </summary>
	private bool IsCombinable (Board bdA, Board bdB)
	{
		if (bdA == null || bdB == null) {
			return false;
		}
		if (!bdA.IsFilled || !bdB.IsFilled) {
			return false;
		}
		if (!bdA.IsStable || !bdB.IsStable) {
			return false;
		}
		if (!bdA.Panel.IsSwitchable () || !bdB.Panel.IsSwitchable ()) {
			return false;
		}
		return (bdA.PD.IsCombinable (bdA.Piece, bdB.Piece) ||
		bdB.PD.IsCombinable (bdB.Piece, bdA.Piece));
	}

	/// <summary>
	/// True when placing the color at bd would make a row or column match.
	/// </summary>
	private bool IsMatchableBoardByColor (Board bd, int colorIndex, JMF_DIRECTION except)
	{
		if (bd == null) {
			return false;
		}
		if (!bd.IsFilled) {
			return false;
		}
		if (!bd.Panel.IsSwitchable ()) {
			return false;
		}
		List<Board> rows = this.GetRowMatchableBoards (bd, colorIndex, except);
		List<Board> cols = this.GetColMatchableBoards (bd, colorIndex, except);
		return rows.Count > 1 || cols.Count > 1;
	}

	/// <summary>
	/// Returns the boards from both lines instead of only a yes or no.
	/// </summary>
	private List<Board> MatchableBoardByColor (Board bd, int colorIndex, JMF_DIRECTION except)
	{
		List<Board> neighbors = new List<Board> ();
		if (bd == null) {
			return neighbors;
		}
		if (!bd.IsFilled) {
			return neighbors;
		}
		if (!bd.Panel.IsSwitchable ()) {
			return neighbors;
		}
		List<Board> rows = this.GetRowMatchableBoards (bd, colorIndex, except);
		neighbors.AddRange (rows);
		List<Board> cols = this.GetColMatchableBoards (bd, colorIndex, except);
		neighbors.AddRange (cols);
		return neighbors;
	}

	/// <summary>
	/// The pieces trade places in the board data only after the tween, and only when either
	/// direction forms a match; that move is then counted. A failed swap adds tweens back to the
	/// start, so it takes twice switchSpeed and costs no move.
	/// </summary>
	private void SwitchBlocks (Board bdA, Board bdB)
	{
		BMSoundHelper.Play ("blockchange", false, 1f);
		bool canBeMatched = false;
		if (bdB.Piece.IsMatchable () &&
		 CanBeMatched (bdA, bdB, bdA.GetNeighborDirection (bdB))) {
			canBeMatched = true;
		}
		if (bdA.Piece.IsMatchable () &&
			CanBeMatched (bdB, bdA, bdB.GetNeighborDirection (bdA))) {
			canBeMatched = true;
		}
		bdA.State = Board.STATE.SWAP;
		bdB.State = Board.STATE.SWAP;

		Sequence sqA = new Sequence (new SequenceParms ()
			.OnComplete (() => {
				bdA.State = Board.STATE.STABLE;
				bdB.State = Board.STATE.STABLE;

				if (canBeMatched) {
					GamePiece piece = bdA.Piece;
					bdA.Piece = bdB.Piece;
					bdB.Piece = piece;
					bdA.IsNeedMatchCheck = true;
					bdB.IsNeedMatchCheck = true;
					this.OnPlayerMove ();
				}
			})
		);

		TweenParms tp = new TweenParms ().Prop ("position", bdB.Position)
			.Ease (EaseType.Linear);
		sqA.Append (HOTween.To (bdA.Piece.GO.transform, this.switchSpeed, tp));

		tp = new TweenParms ().Prop ("position", bdA.Position)
			.Ease (EaseType.Linear);
		sqA.Insert (0f, HOTween.To (bdB.Piece.GO.transform, this.switchSpeed, tp));

		if (canBeMatched) {
		} else {
			tp = new TweenParms ().Prop ("position", bdA.Position)
				.Ease (EaseType.Linear);
			sqA.Insert (this.switchSpeed, HOTween.To (bdA.Piece.GO.transform, this.switchSpeed, tp));

			tp = new TweenParms ().Prop ("position", bdB.Position)
				.Ease (EaseType.Linear);
			sqA.Insert (this.switchSpeed, HOTween.To (bdB.Piece.GO.transform, this.switchSpeed, tp));
		}
		sqA.Play ();
	}

	/// <summary>
	/// Only `from` is tweened onto `to`, and the pieces do not trade places. Both cells are marked
	/// for a match check, the move is counted, and onComplete runs last.
	/// </summary>
	private void Merge (Board from, Board to, Action onComplete)
	{
		from.State = Board.STATE.SWAP;
		to.State = Board.STATE.SWAP;
		Sequence sqA = new Sequence (new SequenceParms ()
			.OnComplete (() => {
				from.State = Board.STATE.STABLE;
				to.State = Board.STATE.STABLE;
				from.IsNeedMatchCheck = true;
				to.IsNeedMatchCheck = true;
				this.OnPlayerMove ();
				if (onComplete != null) {
					onComplete ();
				}
			})
		);
		sqA.Append (HOTween.To (from.Piece.GO.transform, this.switchSpeed, "position", to.Position));
		sqA.Play ();
	}

	/// <summary>
	/// Clears any hint, counts the move and raises the player-move event.
	/// </summary>
	public void OnPlayerMove ()
	{
		StopSuggestPiece ();
		Moves++;
		this.PlayMoved = true;
		JMFRelay.FireOnPlayerMove ();
	}

	/// <summary>
	/// The first expired bomb gets the large explosion and any others get small ones. The 1 s wait
	/// happens only if something exploded, then onComplete runs.
	/// </summary>
	private IEnumerator ShowExplosion (Action onComplete)
	{
		bool explodedFirst = false;
		for (int i = 0; i < this.boards.Count; i++) {
			if (!this [i].IsFilled) {
				continue;
			}
			if (!(this [i].PD is TimeBombPiece)) {
				continue;
			}
			Block block = this [i].Piece.GO.GetComponent<Block> ();
			if (block.TimeBombFallBackTime > 0) {
				continue;
			}
			if (explodedFirst) {
				block.SmallExplosion ();
			} else {
				explodedFirst = true;
				block.LargeExplosion ();
			}
		}
		if (explodedFirst) {
			yield return new WaitForSeconds (1);
		}
		if (onComplete != null) {
			onComplete ();
		}
	}

	/// <summary>
	/// Pushes nearby pieces outward and back. Strength falls off as ((radius - d) / radius)^2, so
	/// radius 3 and d 1.5 give 0.25. With duration 1 the push takes 0.2 s after a delay of 0.2 -
	/// 0.2 * 0.25 = 0.15 s, and the return takes 0.8 s. Pieces already tweening are skipped.
	/// </summary>
	public void ShootShockWave (Point pt, float radius, float force, float duration)
	{
		float ratio_a = duration * 0.2f;
		float ratio_b = duration * 0.8f;
		List<Board> targets = this [pt].GetBoardsFromRadius (radius);
		foreach (Board item in targets) {
			if (!item.IsFilled) {
				continue;
			}
			if (HOTween.IsTweening (item.Piece.GO.transform)) {
				continue;
			}
			Vector3 direction = item.Position - this [pt].Position;
			float ratio = Mathf.Pow ((radius - direction.magnitude) / radius, 2.0f);
			Vector3 shockWave = direction * force * ratio;
			if (item.IsFilled) {
				float delay = ratio_a - ratio_a * ratio;
				Vector3 toward = item.Piece.GO.transform.position + shockWave;
				Sequence sq = new Sequence (new SequenceParms ()
					.IntId (item.Piece.GO.GetInstanceID () + 1));
				sq.AppendInterval (delay);
				sq.Append (HOTween.To (item.Piece.GO.transform, ratio_a, new TweenParms ()
					.Prop ("position", toward)
					.Ease (EaseType.EaseOutCubic)));
				sq.Append (HOTween.To (item.Piece.GO.transform, ratio_b, new TweenParms ()
					.Prop ("position", item.Position)
					.Ease (EaseType.EaseInCubic)));
				sq.Play ();
			}
		}
	}

	/// <summary>
	/// Treats bd as the top-left cell of its puzzle image and collects cells to the right (+x) and
	/// downward (-y). Rotation turns the 2x1 piece vertical and the 2x3 piece three wide by two
	/// tall. Other image types give an empty list.
	/// </summary>
	public List<Board> GetBoardsBelongedToPuzzle (Board bd)
	{
		List<Board> ret = new List<Board> ();
		PuzzleControl.IMAGE_TYPE type = bd.puzzleInfo.ImageType;
		int rotate = bd.puzzleInfo.Rotate;
		switch (type) {
		case PuzzleControl.IMAGE_TYPE.PUZZLE2x1:
			if (rotate == 0) {
				ret.Add (this [bd.PT]);
				ret.Add (this [bd.PT.X + 1, bd.PT.Y]);
			} else {
				ret.Add (this [bd.PT]);
				ret.Add (this [bd.PT.X, bd.PT.Y -1 ]);
			}
			break;
		case PuzzleControl.IMAGE_TYPE.PUZZLE2x2:
			ret.Add (this [bd.PT]);
			ret.Add (this [bd.PT.X + 1, bd.PT.Y]);
			ret.Add (this [bd.PT.X, bd.PT.Y -1 ]);
			ret.Add (this [bd.PT.X + 1, bd.PT.Y - 1 ]);
			break;
		case PuzzleControl.IMAGE_TYPE.PUZZLE2x3:
			if (rotate == 0) {
				ret.Add (this [bd.PT			  ]);
				ret.Add (this [bd.PT.X + 1, bd.PT.Y]);
				ret.Add (this [bd.PT.X	 , bd.PT.Y - 1]);
				ret.Add (this [bd.PT.X + 1, bd.PT.Y - 1]);
				ret.Add (this [bd.PT.X	 , bd.PT.Y - 2]);
				ret.Add (this [bd.PT.X + 1, bd.PT.Y - 2]);
			} else {
				ret.Add (this [bd.PT			  ]);
				ret.Add (this [bd.PT.X + 1, bd.PT.Y]);
				ret.Add (this [bd.PT.X + 2	 , bd.PT.Y]);
				ret.Add (this [bd.PT.X		, bd.PT.Y - 1]);
				ret.Add (this [bd.PT.X + 1, bd.PT.Y - 1]);
				ret.Add (this [bd.PT.X + 2	 , bd.PT.Y - 1]);
			}
			break;
		}
		return ret;
	}

	/// <summary>
	/// Prints rows from the top, with "9" for empty panels and the color digit for filled cells.
	/// Other unfilled cells print nothing, so a row can be shorter than nine characters.
	/// </summary>
	public override string ToString ()
	{
		string str = string.Empty;
		for(int i = 8 ; i >= 0; i --){
			for(int j = 0 ; j < WIDTH ; j++){
				if (this [j, i].Panel.PND is EmptyPanel) {
					str += "9";
				} else if (this [j, i].IsFilled) {
					str += this [j, i].Piece.ColorIndex.ToString ();
				}
			}
			str += "\n";
		}
		return str;
	}
	#endregion
}
