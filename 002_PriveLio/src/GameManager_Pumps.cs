/*
 * Runs the board's turn cycle as a chain of pumps: on each call, Next() returns either itself to
 * keep waiting or another GM pump to hand over to. IdlePump watches for swaps, drops and matches,
 * and handles hints and reshuffles. DropPump steals, slides and regenerates pieces until the board
 * is stable, then passes to MatchPump. A turn with no match then runs through jam jars, cookie
 * cutters, puzzles, pies, the boss and time bombs in that order, and several of these send control
 * back to DropPump after changing the board. Pumps share state only through GM and their own
 * fields, which ResetPump rebuilds by scanning the current boards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PriveLio.Diagnostics;
using SeltaVex;

public class IdlePump : GamePump
{
	/// <summary>
	/// Seconds left before the next hint; reloaded from GM.suggestionTimer whenever the board is
	/// busy, so a hint only appears after that much uninterrupted idle time.
	/// </summary>
	private float suggestionTimer;
	/// <summary>
	/// Countdown for repeating the drop-direction animation, reloaded the same way as
	/// suggestionTimer.
	/// </summary>
	private float dropDirectionAniTimer;
	//
	// 속성
	//
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.IDLE; }
	}
	
	//
	// 메서드
	//
	public override GamePump Next()
	{
		// Once the game is over the pipeline stays parked here.
		if (GM.State == JMF_GAMESTATE.OVER) {
			// 개임 끝나면 빠져나간다
			return this;
		}
		
		if (!GM.IsAllBoardStable) {
			// 처리중이던 것들이 있으면, 그대로 대기한다.
			return this;
		}

		// Each flag is raised if any single board needs that work; the checks below give swaps
		// priority over drops, and drops over matches.
		bool isNeedSwapCheck = false;
		bool isNeedDropCheck = false;
		bool isNeedMatchCheck = false;
		foreach (Board bd in GM.Boards) {
			if (bd.State == Board.STATE.SWAP) {
				isNeedSwapCheck = true;
			}
			if (bd.IsNeedDropCheck) {
				isNeedDropCheck = true;
			}
			if (bd.IsNeedMatchCheck) {
				isNeedMatchCheck = true;
			}
		}
		
		//
		// 펌프는 연산용이 아닌, 보드의 탑을 이용해서 매치로 진행할 것인지 드롭으로 진행할 것인지에 대한
		// 처리만 해 준다.
		// 즉, 연산과 루프 연결은 펌프에서 한다.
		//

		//
		// 조각 교체 중에는 패스...
		//
		if (isNeedSwapCheck) {
			// Timers are reloaded on every busy frame so the idle countdown starts fresh after the
			// board settles.
			this.suggestionTimer = GM.suggestionTimer;
			this.dropDirectionAniTimer = GM.dropDirectionAniTimer;
			return this;
		}
		
		//
		// 드롭 해야 될 것이 있으면, 드롭 펌프로 간다.
		//
		if (isNeedDropCheck) {
			this.suggestionTimer = GM.suggestionTimer;
			this.dropDirectionAniTimer = GM.dropDirectionAniTimer;
			return GM.dropPump;
		}

		//
		// 매치가 할 수 있는 경우이면, 매치 펌프로 간다.
		//
		if (isNeedMatchCheck) {
			this.suggestionTimer = GM.suggestionTimer;
			this.dropDirectionAniTimer = GM.dropDirectionAniTimer;
			return GM.matchPump;
		}

		// Reset only when nothing is left to drop or match, so the next chain of matches scores
		// from multiplier 1 again (MatchPump adds GM.matchScore * ComboCount).
		GM.ComboCount = 1;
        if (GM.State == JMF_GAMESTATE.PLAY)
		{
			// If no valid move exists, the board is reshuffled before any hint is tried.
			if (!GM.IsSuggestablePieces())
			{
				return GM.shufflePump;
			}

			// At 60 fps with a 5 second timer, about 300 idle frames pass before SuggestPiece
			// runs; if it fails, the board is reshuffled instead.
			this.suggestionTimer -= Time.deltaTime;
			if (this.suggestionTimer < 0)
			{
				this.suggestionTimer = GM.suggestionTimer;
				if (!GM.SuggestPiece())
				{
					return GM.shufflePump;
				}
			}
			if (GM.isShowableDropDirection)
			{
				this.dropDirectionAniTimer -= Time.deltaTime;
                // Because isSawStartDropAni starts false, the first animation plays at once; after
                // that it repeats every dropDirectionAniTimer seconds.
                if (this.dropDirectionAniTimer < 0 || GM.isSawStartDropAni == false)
				{
					GM.isSawStartDropAni = true;
					this.dropDirectionAniTimer = GM.dropDirectionAniTimer;
					GM.ShowDropDirectionAnimation();
				}
			}
			JMFUtils.GM.CheckHideMarshMallow();
		}
		//
		// 개발이 필요없으면 대기
		//
		return this;
	}
}
public class WaitStablePump : GamePump
{
	/// <summary>
	/// Time accumulated since this pump took over; cleared when it hands back to idle and in
	/// ResetPump.
	/// </summary>
	private float elapsedTime;
	//
	// 속성
	//
	public float MinWaitTime { get; set; }
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.WAIT; }
	}
	
	//
	// 메서드
	//
	public override GamePump Next()
	{
		this.elapsedTime += Time.deltaTime;

		// The comparison is <=, so with MinWaitTime 0.5 the pump leaves only once more than 0.5 s
		// have passed and every board is IDLE.
		if (elapsedTime <= MinWaitTime)
		{
			return this;
		}
		
		foreach (Board bd in GM.Boards)
		{
			if (bd.State != Board.STATE.IDLE)
			{
				return this;
			}
		}
		// Cleared so the next entry waits the full minimum again.
		this.elapsedTime = 0;
		
		return GM.idlePump;
	}
	public override void ResetPump()
	{
		this.elapsedTime = 0;
	}
}
public class ShufflePump : GamePump
{
	/// <summary>
	/// Splits the work across calls: the first call shuffles, and a later call (outside the SHUFFLE
	/// game state) returns to idle.
	/// </summary>
	bool shuffled = false;
	//
	// 속성
	//
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.SHUFFLE; }
	}
	
	//
	// 메서드
	//
	public override GamePump Next()
	{
		// While GM is in the SHUFFLE state, this pump neither shuffles nor leaves.
		if (GM.State == JMF_GAMESTATE.SHUFFLE)
		{
			return this;
		}
		if (shuffled)
		{
			shuffled = false;
			return GM.idlePump;
		}

		// 보드 위치를 섞어준다.
		GM.Shuffle();
		shuffled = true;

		return this;
	}
	public override void ResetPump()
	{
		shuffled = false;
	}
}
public class DropPump : GamePump
{
    /// <summary>
    /// Filled by ResetPump from the level, or with 81 zeros when the level has none.
    /// </summary>
    private int[] dropDirections;
    /// <summary>
    /// On portal levels, counts Next calls in the current drop phase; it is zeroed when the phase
    /// ends, after CollectSinker, or when dropping boards are regenerated.
    /// </summary>
    private int retryCount = 0;
    private int targetRetryCount = 0;
    /// <summary>
    /// Number of empty cells sampled on the 30th retry; used to scale the retry limit.
    /// </summary>
    private int emptyPieceCount = 0;
    private bool isCreatePieceInEmpty = false;
    //
    // 속성
    //
    public override PUMP_STATE State
	{
		get { return PUMP_STATE.DROP; }
	}
	
	//
	// 메서드
	//
	public override GamePump Next()
	{

		// Dropping is held while any two-by-two piece is still flying.
		if (GameManager.howManyFlyingTwotwo > 0) {
			return this;
		}

        // Portal-level watchdog. Call 1 sets the limit to 30 with no creation in empty cells. Call
        // 30 counts empty cells (say 5), sets the limit to 85 and allows creation. Once the count
        // passes the limit, the limit is recomputed: with 3 floating columns it becomes
        // 5*(10-3)+80 = 115.
        if (GM.hasPortalLevel)
        {
            retryCount++;
            if (retryCount == 1)
            {
                isCreatePieceInEmpty = false;
                targetRetryCount = 30;
                emptyPieceCount = 0;
            }
            else if (retryCount == 30)
            {
                GM[0, 0].InitDroppingBoards();
                emptyPieceCount = GM.GetEmptyPieceCount();
                targetRetryCount = emptyPieceCount + 80;
                isCreatePieceInEmpty = true;
            }

            if (retryCount > targetRetryCount)
            {
                int colCount = GM[0, 0].GetFloatingColumnCount(GM.spawnableTopBoards);
                targetRetryCount = (emptyPieceCount * (10 - colCount)) + 80;
            }
        }

		// Bottom spawn boards take pieces first, then each portal exit pulls from the board above
		// it, and only then does every board slide.
		for (int i=0,n=GM.spawnableBottomBoards.Count;i < n;i++)
		{
			GM.spawnableBottomBoards[i].StealPiece(isCreatePieceInEmpty);
		}

		foreach (Board bd in GM.Boards)
		{
            
			if (bd.PortalType == PORTAL_TYPE.OUT && bd.Top != null)
			{
				bd.Top.StealPiece(isCreatePieceInEmpty);
			}
		}
        
        foreach (Board bd in GM.Boards)
        {
            bd.SlidePiece();
            // IsStealed is cleared after sliding so each board can be stolen from again on the
            // next call.
            bd.IsStealed = false;
        }

		if (!GM.IsAllBoardStable)
		{
			// 위치 교환이 다 끝나지 않으면 대기로 간다.
            if (GM.hasPortalLevel)
            {
                // If the count still exceeds the limit after it was recomputed above, the drop is
                // treated as stuck: the counter restarts and the dropping boards are regenerated.
                if (retryCount > targetRetryCount)
                {
                    retryCount = 0;
                    GM[0, 0].RegenDroppingBoards();
                }
            }
			// Not stable yet, so stealing and sliding repeat on the next call.
			return this;
		}
		
		// 리젠
		foreach (Board bd in GM.Boards)
		{
			// New pieces are only generated once every board has settled.
			bd.RegenPiece();
		}
		
		// 광산지역 보스 이동이 일어난 이후에 집계가 감소하는 문제... CollectSinker 호출 시점 이동
		if (MissionCollectManager.ins.CollectSinker ()) {
			// 트위스터가 땅속에 있을 때 자유이동(드래그X)되어 소멸하므로,
			// 집계 이후에 매치 처리가 진행되지 않도록 합니다.
			retryCount = 0;
			// Staying in DropPump makes the next call run the steal, slide and regen steps again
			// before any matching happens.
			return this;
		}

		
		retryCount = 0;


		// 다음은 매치들이 있는지 확인하고, 있으면 매치펌프로 간다.(크래시가 발생되면 안된다)
		JMFUtils.GM.SetAvailableDestroyForPancakeFountain();

		JMFUtils.GM.SetAvailableDestroyForBoss();

		// The static two-by-two candidate lists are emptied before the match pass.
		TwotwoPiece.candidateBlocks.Clear();
		TwotwoPiece.candidateNormalBlocks.Clear();
		return GM.matchPump;
	}
	/// <summary>
	/// Rebuilds the spawn board lists that Next iterates; the asserts report a level with no top or
	/// bottom spawn boards.
	/// </summary>
	public override void ResetPump()
	{
        retryCount = 0;
        //spwanableBoard 셋팅인데 LevelMaker에서 온 GM.CurrentLevel은 정보가 없으므로 LevelMaker에서 리턴시 셋팅해줌.
        GM.spawnableTopBoards = GM[0, 0].GetSpawnableTopBoards();
        GM.spawnableBottomBoards = GM[0, 0].GetSpawnableBottomBoards();

        dropDirections = (GM.CurrentLevel.dropDirections == null) ? new int[81] : GM.CurrentLevel.dropDirections;

        Debugger.Assert(GM.spawnableTopBoards.Count > 0, "LevelNumber : "+GM.CurrentLevel.GlobalIndex + "GM.spawnableTopBoards count error");
        Debugger.Assert(GM.spawnableBottomBoards.Count > 0, "LevelNumber : " + GM.CurrentLevel.GlobalIndex + "GM.spawnableBottomBoards count error");

	}
}
public class MatchPump : GamePump
{
	//
	// 속성
	//
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.MATCH; }
	}
	
	//
	// 메서드
	//
	public override GamePump Next()
	{
		bool isMatched = false;
		
		if (!GM.IsAllBoardStable)
		{
			return this;
		}

		// Piece types are tried from the highest index down, and types without a match condition
		// are skipped. Each type gets its own visited set, so a board is tried at most once per
		// type.
		for (int i = GM.PieceTypes.Length - 1; i >= 0; i--)
		{
			if (GM.PieceTypes [i].hasMatchCondition == false) {
				continue;
			}
			HashSet<Board> matchSquareParents = new HashSet<Board>();
			foreach (Board bd in GM.Boards)
			{
				if (bd.IsNeedMatchCheck == false)
				{
					continue;
				}
				
				if (matchSquareParents.Contains(bd))
				{
					continue;
				}
				
				if (bd.IsMatchable)
				{
					//
					// 매치 가능한 보드를 발견하면, 단순 매치 연산을 시작한다.
					//
					matchSquareParents.Add(bd);
					// Without two-by-two support an empty square list is passed, so only row and
					// column matches count.
					List<Board> linkedSquares = new List<Board>();

					if(GM.isTwoTwoAvailiable)
						linkedSquares = GM.GetSquareMatchableBoards(bd, bd);

					List<Board> linkedCubesX = GM.GetRowMatchableBoards(bd, bd.ColorIndex, JMF_DIRECTION.NONE);
					List<Board> linkedCubesY = GM.GetColMatchableBoards(bd, bd.ColorIndex, JMF_DIRECTION.NONE);
					
					if (Match(GM.PieceTypes[i], bd, linkedCubesX, linkedCubesY, linkedSquares))
					{
						isMatched = true;
					}
					
					// The flag is cleared only on the index 0 pass, so higher-index types leave a
					// matchable board available for lower-index types to try.
					if (i == 0)
					{
						// 자기 차례에 매치를 체크했으면, 제거한다.
						bd.IsNeedMatchCheck = false;
					}
				}
				else
				{
					// 매치 못하는 보드는 제거한다.
					bd.IsNeedMatchCheck = false;
				}
			}
		}
		//
		// 매치된 보드가 있었으면
		//
		if (isMatched)
		{
			// Any match raises the combo and sends the board to drop; if there is no match, the
			// turn moves on to the jam jar checks.
			GM.IncreaseCombo();
			return GM.dropPump;
		}
		
		return GM.jamJarPump;
	}

	/// <summary>
	/// Resolves overlaps between lines and squares before calling the piece definition. For
	/// example, X=3 and Y=1 clears the squares (three or more in a line) and also clears Y (two X
	/// with one Y), leaving a plain row. X=2 and Y=2 keeps both lines and drops the squares.
	/// </summary>
	bool Match(PieceDefinition pd, Board bd, List<Board> linkedCubesX, List<Board> linkedCubesY, List<Board> linkedSquares)
	{
		Debugger.Assert(linkedCubesX != null, "GameManager.Match : X List is null.");
		Debugger.Assert(linkedCubesY != null, "GameManager.Match : Y List is null.");
		Debugger.Assert(linkedSquares != null, "GameManager.Match : Square List is null.");

		int matchScore = 0;
		int matchColorIndex = bd.Piece.ColorIndex;
        bool showHitEffect = false;
		// Captured before pd.Match, which takes bd by ref, so the effect check uses the piece that
		// was there before the match.
		PieceDefinition matchedPiece = bd.Piece.PD;

		if (linkedCubesX.Count >= 3 || linkedCubesY.Count >= 3)
		{
			linkedSquares.Clear();//정사각형이 걸리더라도.. 큐브가 걸려있으면 정사각형은 상관 없음
		}

		if (linkedCubesX.Count >= 2 && linkedCubesY.Count >= 2)
		{
			linkedSquares.Clear();//x, y가 2개씩 이상 걸리면 정사각형은 상관 없음
		}

		if (linkedCubesX.Count >= 2 && linkedCubesY.Count == 1)
		{
			linkedCubesY.Clear();//정사각형+큐브가 걸려있으면 큐브를 우선함
			linkedSquares.Clear();//정사각형+큐브가 걸려있으면 큐브를 우선함
		}

		if (linkedCubesY.Count >= 2 && linkedCubesX.Count == 1)
		{
			linkedCubesX.Clear();//정사각형+큐브가 걸려있으면 큐브를 우선함
			linkedSquares.Clear();//정사각형+큐브가 걸려있으면 큐브를 우선함
		}

		if (pd.Match(ref bd, linkedCubesX, linkedCubesY, linkedSquares, out matchScore))
		{
			// A normal match gets the combo bonus instead of the hit effect: with matchScore 50
			// and ComboCount 3, 150 is added. The effect is only shown when pd is not normal and
			// the matched piece is normal or a penguin.
			if (pd is NormalPiece)
			{
				matchScore += GM.matchScore * GM.ComboCount;
			}
			else if (IsShowEffectPiece(matchedPiece))
			{
                showHitEffect = true;
			}

			List<Board> allMatchedBoards = new List<Board>();
			allMatchedBoards.Add(bd);

			// Each member is taken out of further match checks and hit, its Hit result is added to
			// the score, and it is collected with the origin board for the splash.
			foreach (Board member in linkedCubesX)
			{
				member.IsNeedMatchCheck = false;
                matchScore += member.Hit(true, showHitEffect);
				allMatchedBoards.Add(member);
			}

			foreach (Board member in linkedCubesY)
			{
				member.IsNeedMatchCheck = false;
                matchScore += member.Hit(true, showHitEffect);
				allMatchedBoards.Add(member);
			}
			foreach (Board member in linkedSquares)
			{
				member.IsNeedMatchCheck = false;
                matchScore += member.Hit(true, showHitEffect);
				allMatchedBoards.Add(member);
			}

			// The total score is awarded once, at the origin board's position.
			GM.IncreaseScore(matchScore, bd.PT, matchColorIndex);
			
			linkedCubesX.Clear();
			linkedCubesY.Clear();
			linkedSquares.Clear();

            GM.SplashHit(allMatchedBoards, matchColorIndex);
			BMSoundHelper.Play("3m", false, 1.0f);
			return true;
		}
		
		return false;
	}
	private bool IsShowEffectPiece(PieceDefinition pd)
	{
		if (pd is NormalPiece)
		{
			return true;
		}
		
		if(pd is PenguinPiece)
		{
			return true;
		}
		
		return false;
	}
}
public class JamJarPump : GamePump
{
	/// <summary>
	/// Jam jars keyed by their board; an entry is removed as soon as its jar starts exploding.
	/// </summary>
	public Dictionary<Board, JamJar> jamjars = new Dictionary<Board, JamJar>();
	/// <summary>
	/// Holds at most one board, because IsExplod stops at the first empty jar.
	/// </summary>
	private List<Board> explodBds = new List<Board>();

	/// <summary>
	/// True from the start of an explosion until the panel's destroy callback runs; Next waits
	/// during that time.
	/// </summary>
	private bool exploded = false;
	private int explodedCount = 0;
	//
	// 속성
	//
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.JAMJAR; }
	}
	
	//
	// 메서드
	//
	public override GamePump Next()
	{
		if (exploded) {
			return this;
		}
		// A pending explosion is handled before absorbing any pieces, one jar per call.
		if (IsExplod())
		{
			PerformPower();
			return this;
		}

		// A jar absorbs the piece above it only if that piece is normal, has a GameObject, and has
		// the same color as the jar panel. Each absorption costs one durability, so a jar with 3
		// needs three such pieces.
		List<Board> bds = new List<Board>(jamjars.Keys);
		bool isMovable = false;
		for (int i=0, n=bds.Count;i<n;i++)
		{
			if(null == bds[i].Top) 
				continue;

			if(null == bds[i].Top.Piece) 
				continue;
			
			if (!(bds[i].Top.PD is NormalPiece)) 
				continue;
			
			if (bds[i].Top.Piece.GO == null)
				continue;
			
			if (bds[i].Panel.ColorIndex!=bds[i].Top.ColorIndex) 
				continue;

			JamJar jamjar = jamjars[bds[i]];
			Board _bd = bds[i];

			jamjar.Durability--;
			isMovable = true;
			
			// The callback captures the per-iteration locals, so each animation marks its own top
			// board for dropping and refreshes its own jar sprite.
			Move(_bd, _bd.Top, () =>
            {
				_bd.Top.IsNeedDropCheck = true;
				jamjar.SetSprite();
            });
		}

		if (isMovable)
		{
			// Absorbed pieces leave holes, so the board goes back to drop.
			return GM.dropPump;
		}

		if (IsExplod())
		{
			PerformPower();
            return this;
		}
		return GM.cookieCutterPump;
	}
	/// <summary>
	/// Finds every board whose panel definition is JamJarPanel and caches the JamJar component from
	/// the panel's GameObject.
	/// </summary>
	public override void ResetPump()
	{
		exploded = false;
		explodBds.Clear();
		jamjars.Clear();
		foreach (Board bd in GM.Boards)
		{
			if (bd.PND is JamJarPanel)
			{
				JamJar jamjar = bd.Panel.GO.GetComponent<JamJar>();
				jamjars.Add(bd, jamjar);
			}
		}
	}

	private bool IsExplod()
	{
		explodBds.Clear();
		List<Board> bds = new List<Board>(jamjars.Keys);
		for (int i=0, n=bds.Count;i<n;i++)
		{
			JamJar jamjar = jamjars[bds[i]];
			if (jamjar.Durability <= 0)
			{
				this.explodBds.Add(bds[i]);
				break;
			}
		}

		return this.explodBds.Count > 0;
	}
	/// <summary>
	/// Moves the piece onto the jar and shrinks it to 0.01 scale at the same time (both tweens
	/// start at 0 and last 0.3 s), while Hit is given the same 0.3 s with the completion callback.
	/// </summary>
	private void Move(Board bd, Board bdTop, Action onComplete)
	{
		Sequence s = DOTween.Sequence();
		Tweener t1 = bdTop.Piece.GO.transform.DOMove(bd.Position, 0.3f);
		s.Insert(0, t1);

		Tweener t3 = bdTop.Piece.GO.transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 0.3f);
		s.Insert(0, t3);

		s.Play();
		
		bdTop.Hit(0.3f, onComplete);
	}
	/// <summary>
	/// Removes the jar before its destroy animation so it cannot be chosen again. When the
	/// animation finishes, the panel's durability is set to -1 and the panel is destroyed.
	/// </summary>
	private void PerformPower()
	{
		exploded = true;
		Board explodBd = this.explodBds[0];
		this.explodBds.RemoveAt(0);
		jamjars.Remove(explodBd);

		GM.GetPanelType<JamJarPanel>().DestroyPanel(explodBd.Panel, () =>
		{
			this.exploded = false;
			
			explodBd.Panel.Durability = -1;
			explodBd.Panel.Destroy(false, true, -1, (success) => { });
        });
	}
}
public class CookieCutterPump : GamePump
{
	public List<Board> cookieCutters = new List<Board>();
	//
	// 속성
	//
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.COOKIECUTTER; }
	}
	
	//
	// 메서드
	//
	public override GamePump Next()
	{
		// A cutter fires when a normal piece of its color sits above it: the piece is hit and the
		// cutter panel is destroyed. Removing it from the list and stepping i back keeps the next
		// cutter from being skipped, and each cutter fires at most once per level.
		for (int i = 0; i < cookieCutters.Count; i++)
		{
			if (null == cookieCutters[i].Top)
                continue;

            if (null == cookieCutters[i].Top.Piece)
                continue;
			
			if (!(cookieCutters[i].Top.PD is NormalPiece))
			    continue;
			
			if (cookieCutters[i].Top.Piece.GO == null)
				continue;

            if (cookieCutters[i].Panel.ColorIndex != cookieCutters[i].Top.ColorIndex)
                continue;

            cookieCutters[i].Top.Hit();
			cookieCutters[i].Panel.Destroy(false, true, cookieCutters[i].Panel.ColorIndex, (success) => { });
			cookieCutters.Remove(cookieCutters[i]);
			i--;
		}

		return GM.puzzlePump;
	}
	public override void ResetPump()
	{
		cookieCutters.Clear();
		foreach (Board bd in GM.Boards)
		{
			if (bd.PND is CookieCutterPanel)
			{
				cookieCutters.Add(bd);
			}
		}
	}
}
public class PuzzlePump : GamePump
{
	/// <summary>
	/// Maps each board that carries a puzzle to the boards GM reports as belonging to that puzzle.
	/// </summary>
	public Dictionary<Board, List<Board>> puzzles = new Dictionary<Board, List<Board>>();
	//
	// 속성
	//
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.PUZZLE; }
	}
	
	//
	// 메서드
	//
	public override GamePump Next()
	{
		GainPuzzle();
		return GM.piePump;
	}

	/// <summary>
	/// A puzzle is collected once every member board has ShadedDurability below zero. Keys are
	/// copied to a list first because entries are removed inside the loop.
	/// </summary>
	private void GainPuzzle()
	{
		bool isClear;
		List<Board> members = new List<Board>();
		List<Board> keys = new List<Board>(puzzles.Keys);
		for (int i=0, n=keys.Count;i<n;i++)
		{
			isClear = true;
			members = puzzles[keys[i]];
			for (int j=0, m=members.Count;j<m;j++)
			{
				if (members[j].ShadedDurability >= 0)
				{
					isClear = false;
					break;
				}
			}
			
			// 모두 소멸되었으면 퍼즐 획득
			if (isClear)
			{
				GM.IncreaseScore(1000, keys[i].LocalPosition, 6);
				MissionCollectManager.ins.CollectPuzzle(keys[i]);
				puzzles.Remove(keys[i]);
			}
		}
	}
	public override void ResetPump()
	{
		puzzles.Clear();
		foreach (Board bd in GM.Boards)
		{
			if (bd.puzzle != null)
			{
				// 이 보드를 소유한 퍼즐들
				puzzles.Add(bd, GM.GetBoardsBelongedToPuzzle(bd));
			}
		}
		// Records how many puzzles the level starts with; collecting a puzzle does not change this
		// count.
		GM.PuzzleCount = puzzles.Count;
	}
}
public class PiePump : GamePump
{
	public List<Board> pies = new List<Board>();
	/// <summary>
	/// Pies fired on the current call; PerformPower works from this list.
	/// </summary>
	public List<Board> explodePies = new List<Board>();
	/// <summary>
	/// Number of destroy animations and hits still running; Next waits until it falls back to zero.
	/// </summary>
	private int explodeCount = 0;

	/// <summary>
	/// Set when a pie fires; after the animations finish, the next call clears it and goes to drop.
	/// </summary>
	private bool exploded = false;
	//
	// 속성
	//
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.PIE; }
	}
	
	//
	// 메서드
	//
	public override GamePump Next()
	{
		if (explodeCount > 0) {
			return this;
		}
		if (exploded) {
			exploded = false;
			return GM.dropPump;
		}

		explodePies.Clear();
		// The break fires at most one pie per call; the remaining pies wait for a later pass.
		for (int i=0; i<pies.Count; i++)
		{
			if ((pies[i].PND as ColorPiePanel).IsExplodable(pies[i].Panel))
			{
				explodePies.Add(pies[i]);
				exploded = true;
				MissionCollectManager.ins.CollectMultiColorBlocker(pies[i]);
				GM.IncreaseScore(pies[i].PND.destroyScore, pies[i].PT, 6);
				pies.RemoveAt(i);
				i--;

				break;
			}
		}

		if (exploded)
		{
			PerformPower();
			return this;
		}
		return GM.bossPump;
	}
	public override void ResetPump()
	{
		explodeCount = 0;
		exploded = false;
		pies.Clear();
		explodePies.Clear();

		foreach (Board bd in GM.Boards)
		{
			if (bd.PND is ColorPiePanel)
			{
				pies.Add(bd);
			}
		}
	}

	/// <summary>
	/// Destroys each fired pie, then hits boards in rings from distance 1 to 8 with a delay of 0.1
	/// s per ring (0.3 s at distance 3). whiteListBds keeps a board from being hit twice across
	/// rings and pies, and other pies are never hit. Each hit adds to explodeCount and its callback
	/// subtracts again.
	/// </summary>
	private void PerformPower()
	{
		
		List<Board> whiteListBds = new List<Board>();
		whiteListBds.AddRange(explodePies);
		
		for (int i=0; i<explodePies.Count; i++)
		{
			++this.explodeCount;
			
			explodePies[i].Panel.Durability = -1;
			(explodePies[i].Panel.PND as ColorPiePanel).ShowRainbowEffect(explodePies[i]);
			explodePies[i].Panel.Destroy(false, true, -1, (success) =>
			{
				--this.explodeCount;
			});
		}

		for (int depth=1; depth<9; depth++)
		{
			for (int i=0; i<explodePies.Count; i++)
			{
				List<Board> targets = new List<Board>();
				List<Board> neighbors = explodePies[i].GetBoardsFromDistance(depth);
				for (int j=0; j<neighbors.Count; j++)
				{
					if (whiteListBds.Contains(neighbors[j]))
					{
						continue;
					}

					if (neighbors[j].PND is ColorPiePanel)
					{
						continue;
					}

					targets.Add(neighbors[j]);
				}

				for (int j=0; j<targets.Count; j++)
				{
					++this.explodeCount;
					targets[j].Hit(0.1f * depth, () => --this.explodeCount);
				}

				whiteListBds.AddRange(neighbors);
			}
		}

	}
}
public class BossPump : GamePump
{
    /// <summary>
    /// Each tracker moves ACTION → WAIT → ATTACK → FINISH: ACTION plays an animation whose callback
    /// sets WAIT, WAIT sends the board to drop, and ATTACK may throw blocks.
    /// </summary>
    public enum STEP { ACTION, WAIT, ATTACK, FINISH }
    public List<Board> bossBds = new List<Board>();
	/// <summary>
	/// Set once any board has a BossPanel; after that the boss is driven through bossBds[0].PND,
	/// and otherwise through the piece at bossBds[0].PD.
	/// </summary>
	private bool isPanel = false;
	/// <summary>
	/// True while a boss animation or throw is running; Next returns this until the callback clears
	/// it.
	/// </summary>
	private bool isWait = false;
	/// <summary>
	/// GM.Moves at the last regular attack, so that attack runs at most once per Moves value.
	/// </summary>
	private int prevMove = 0;
	/// <summary>
	/// All three start at FINISH and ResetPump puts them back there; only a value of ACTION starts
	/// that sequence in Next.
	/// </summary>
	public STEP startStep = STEP.FINISH;
    public STEP angryStep = STEP.FINISH;
    public STEP attackStep = STEP.FINISH;

	//
	// 속성
	//
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.BOSS; }
	}
	
	//
	// 메서드
	//
	public override GamePump Next()
	{
		if (isWait)
		{
			return this;
		}

		// With no live boss, a turn that used a move goes to the time bomb check; otherwise the
		// end-phase pump is chosen.
		if (!(GM.CurrentLevel.isBossGame) || Boss.Current == null || Boss.Current.Dead)
		{
			if (GM.PlayMoved)
            {
                GM.PlayMoved = false;
                return GM.timebombPump;
            }

            return GetNextPhaseOfEnd();
		}
		if (!GM.IsAllBoardStable)
		{
			return this;
		}
        // 보스 초기화 및 드레이크 액션 처리
		if (!isPanel)
		{
			ResetBossBoard();
		}

        // 보스 액션에 대한 처리	
		if (startStep == STEP.ACTION)
		{
			ShowStartAction(() => { startStep = STEP.WAIT; });
			return this;
		}
		else if (startStep == STEP.WAIT)
		{
            startStep = STEP.ATTACK;
			return GM.dropPump;
		}
		else if (startStep == STEP.ATTACK)
        {
			if (isPanel)
			{
				if ((bossBds[0].PND as BossPanel).CanStartAttack())
                {
					ShowAttack();
				}
			}
			startStep = STEP.FINISH;
            return this;
		}

        if (angryStep == STEP.ACTION)
		{
            string tutorial = TutorialOverlayHandler.GetAvailable(GM.CurrentLevel.GlobalIndex, 1);
            if (tutorial != null)
            {
                TutorialOverlayHandler.Activate(tutorial);
            }
            ShowAngryModeAction(() => { angryStep = STEP.WAIT; });
            return this;
        }
        else if (angryStep == STEP.WAIT)
        {
            angryStep = STEP.ATTACK;
            return GM.dropPump;
        }
        else if (angryStep == STEP.ATTACK)
        {
			if (isPanel)
            {
				if ((bossBds[0].PND as BossPanel).CanAngryAttack())
                {
					ShowAttack();
				}
			}
            angryStep = STEP.FINISH;
			return this;
        }

        // Attacks are spaced by BossAttackPerMove. With PrevAttackMove 10 and a spacing of 3,
        // Moves 11 and 12 skip, while 13 proceeds because 13-10 is not below 3.
        if (Boss.Current.PrevAttackMove == GM.Moves || GM.Moves - Boss.Current.PrevAttackMove < BossAttackPerMove())
        {
            if (GM.PlayMoved)
            {
                GM.PlayMoved = false;
                return GM.timebombPump;
            }

            return GetNextPhaseOfEnd();
        }

        // 보스 공격에 대한 처리
        if (attackStep == STEP.FINISH && prevMove != GM.Moves)
        {
            attackStep = STEP.ACTION;
        }
        if (attackStep == STEP.ACTION)
        {
            ShowAttackAction(() => { attackStep = STEP.WAIT; });
            return this;
        }
        else if (attackStep == STEP.WAIT)
        {
            attackStep = STEP.ATTACK;
            return GM.dropPump;
        }
        else if (attackStep == STEP.ATTACK) {
            // Unlike the start and angry throws, this one is not gated by CanStartAttack or
            // CanAngryAttack.
            ShowAttack();
			attackStep = STEP.FINISH;
			prevMove = GM.Moves;
			return GM.dropPump;
        }

        if (isWait)
        {
            return this;
        }

		if (GM.PlayMoved)
        {
            GM.PlayMoved = false;
            return GM.timebombPump;
        }

        return GetNextPhaseOfEnd();
	}

    private int BossAttackPerMove()
	{
		int val;
        if (Boss.Current.IsAngryIdleMode)
        {
			val = GM.CurrentLevel.bossAngryAttackPerMove;
		}
        else
        {
			val = GM.CurrentLevel.bossAttackPerMove;
		}

		return val;
	}
  
	private void ShowAttack()
	{
		isWait = true;
		if (isPanel)
		{
			Dictionary<string, int> infoDic = (bossBds[0].PND as BossPanel).GetBossAttackInfo();
			if ((bossBds[0].PND as BossPanel).IsCustomThrowBlock())
			{
				(bossBds[0].PND as BossPanel).ThrowBlock(infoDic, () =>
                {
					isWait = false;
				});
			}
			else {
				(bossBds[0].PND as BossPanel).ThrowBlock(null, infoDic, () =>
                {
                    isWait = false;
                });
			}
		}
		else {
			Dictionary<string, int> infoDic = (bossBds[0].PD as BossPiece).GetBossAttackInfo();
			(bossBds[0].PD as BossPiece).ThrowBlock(null, infoDic, () =>
            {
                isWait = false;
			});
		}
	}
	/// <summary>
	/// prob is a flat array of 5-int records: isPiece, number, color, strength, weight. The weights
	/// are summed and one record is picked by cumulative weight; for weights 2 and 3, a rnd of 0–1
	/// picks the first and 2–4 the second. If nothing is picked, the defaults stay 1, -1, -1, -1.
	/// </summary>
	public Dictionary<string, int> GetBossAttackInfo()
	{
		int sum = 0;
		int accrue = 0;

		int[] prob;
		if (Boss.Current.IsAngryIdleMode)
		{
			prob = GM.CurrentLevel.bossAngryAttackProbability;
		}
		else {
			prob = GM.CurrentLevel.bossAttackProbability;
		}

		for (int i = 0, n = prob.Length; i < n; i = i + 5)
		{
			sum += prob[i + 4];
		}

		int rnd = BMTool.Rand(0, sum);
		int isPiece = 1;
		int number = -1;
		int color = -1;
        int strength = -1;

		for (int i = 0, n = prob.Length; i < n; i = i + 5)
		{
			accrue += prob[i + 4];
			if (rnd < accrue)
			{
				isPiece = prob[i];
				number = prob[i + 1];
				color = prob[i + 2];
                strength = prob[i + 3];

				break;
			}
		}

		Dictionary<string, int> dic = new Dictionary<string, int>();
		dic.Add("isPiece", isPiece);
		dic.Add("number", number);
		dic.Add("color", color);
        dic.Add("strength", strength);
		return dic;
	}
	/// <summary>
	/// The caller's callback runs before isWait is cleared, so the step change happens before Next
	/// can proceed.
	/// </summary>
	public void ShowStartAction(Action callback)
	{
        isWait = true;
		if (isPanel)
		{
			(bossBds[0].PND as BossPanel).OnStartAction(() =>
			{
				if (callback != null)
					callback();

				isWait = false;
			});
		}
		else {
			(bossBds[0].PD as BossPiece).OnStartAction(() =>
			{
				if (callback != null)
					callback();

				isWait = false;
			});
		}
	}
	public void ShowAngryModeAction(Action callback)
	{
        isWait = true;
        if (isPanel)
        {
			(bossBds[0].PND as BossPanel).OnAngryModeAction(() =>
			{
				if (callback != null)
					callback();

                isWait = false;
			});
		}
		else {
			(bossBds[0].PD as BossPiece).OnAngryModeAction(() =>
			{
				if (callback != null)
					callback();

                isWait = false;
			});
		}
	}
	public void ShowAttackAction(Action callback)
	{
        isWait = true;
        if (isPanel)
        {
			(bossBds[0].PND as BossPanel).OnAttackAction(() =>
            {
				if (callback != null)
					callback();

                isWait = false;
			});
		}
		else {
			(bossBds[0].PD as BossPiece).OnAttackAction(() =>
            {
				if (callback != null)
					callback();

                isWait = false;
			});
		}
	}
	/// <summary>
	/// Pins GM.Pump to this pump with isWait set while the boss is removed, then hands to drop in
	/// the callback. A panel boss that is not destroyed after death only switches to the clear pump
	/// if the level is cleared. Otherwise only the root panel plays a destroy animation, and the
	/// other body panels are set to -1 durability and invalidated.
	/// </summary>
	public void ShowDestroy()
	{
		if (!isPanel)
		{
			ResetBossBoard();
			GM.Pump = GM.bossPump;
			isWait = true;

			bossBds[0].RemovePiece(true, 1.5f, () =>
			{
				isWait = false;
				GM.Pump = GM.dropPump;
			});
			bossBds.Clear();
		}
		else {
			// 몸체 아이템이 다른 보드에 놓여진 경우
			if (!(bossBds[0].PND as BossPanel).IsDestroyAfterDie())
			{
				if (GM.IsClearedLevel(GM.CurrentLevel))
				{
					GM.Pump = GM.clearPump;
				}
				return;
			}

			// 리젠용 풀링
			Boss.Current.Recycle();

			GM.Pump = GM.bossPump;
			isWait = true;

			// 몸체가 다수 보드에 소속될 수 있는 경우이므로
			// 몸체의 메인 패널만 연출을 보여주고
			BoardPanel rootBoardPanel = (bossBds[0].PND as BossPanel).GetRootBoardPanel(bossBds[0].Panel);

			for (int i = 0, n = bossBds.Count; i < n; i++)
			{
                if (rootBoardPanel == bossBds[i].Panel)
                {
					continue;
				}
				bossBds[i].Panel.Durability = -1;
                bossBds[i].Panel.Invalidate();
			}

            rootBoardPanel.Owner.Panel.Durability = -1;
            rootBoardPanel.Owner.Panel.Destroy(false, true, -1, (success) =>
			{
				isWait = false;
				GM.Pump = GM.dropPump;
			});

			bossBds.Clear();
		}
	}
	/// <summary>
	/// Collects every boss panel or boss piece board; isPanel is only raised here, and ResetPump is
	/// what lowers it.
	/// </summary>
	public void ResetBossBoard()
	{
		bossBds.Clear();
		foreach (Board bd in GM.Boards)
		{
			if (bd.PND is BossPanel)
			{
				isPanel = true;
				bossBds.Add(bd);
			}
			else if (bd.PD is BossPiece)
			{
				bossBds.Add(bd);
			}
		}
	}
	public override void ResetPump()
	{
		isWait = false;
		isPanel = false;
		startStep = STEP.FINISH;
        angryStep = STEP.FINISH;
        attackStep = STEP.FINISH;
		prevMove = 0;

		ResetBossBoard();
	}
}
public class TimebombPump : GamePump
{
	//
	// 속성
	//
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.TIMEBOMB; }
	}

	//
	// 메서드
	//
	public override GamePump Next()
	{
		// Raised when any filled board holds a time bomb whose FallBackTime has reached zero or
		// less; the scan stops at the first one, and the turn always continues to the caramel
		// pump.
		GM.ExplodedBomb = false;
		foreach (Board bd in GM.Boards)
		{
			if (!bd.IsFilled)
			{
				continue;
			}
            if (!(bd.PD is TimeBombPiece))
            {
                continue;
            }
			if (bd.Piece.FallBackTime > 0)
			{
				continue;
			}
			
			GM.ExplodedBomb = true;
			break;
		}
		
		return GM.caramelPump;
	}
}
