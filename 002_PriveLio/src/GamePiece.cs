/*
 * Each GamePiece ties one board cell (its Owner) to a pooled GameObject, a PieceDefinition and a
 * color index. Reset stores the definition, releases the old object and maps the definition's
 * class to a PIECETYPE. It then calls ChangePiece, which fetches, names, parents and scales a new
 * pooled object and fires the definition's create hook. Destroy runs the power and destroy hooks
 * at once and empties the cell, then finishes on DOTween timers: the old object is pooled, score
 * is awarded and the cell may become a follow-up piece. Drop moves the object toward its owner
 * with HOTween at a speed that gains gravity on each call, and flips State between DROP and
 * STABLE. Tweens are keyed by the object's instance id and small offsets of it, and Abandon stops
 * them before the object returns to the pool.
 */
using System;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Diagnostics;
using UnityEngine;
using Holoville.HOTween;
using DG.Tweening;
using PriveLio.ExtensionMethod;

public class GamePiece
{
	private GameManager GM { get { return JMFUtils.GM; } }
	/// <summary>
	/// Set only by SetPieceType from the definition's class. ChangePiece and GetImageName branch on
	/// it, and it keeps its old value when no class matches.
	/// </summary>
	public PIECETYPE _myType;
	/// <summary>
	/// Resting scale captured in ChangePiece once the object is sized. Drop stretches relative to
	/// it and tweens back to it.
	/// </summary>
	private Vector3 orgScale;
	public enum STATE { STABLE = 0, DROP };
	private STATE state = STATE.STABLE;
	public STATE State
	{
		get { return state; }
		private set {
			if (state == value) {
				return;
			}
			state = value;
		}
	}
	
	private GameObject piece;
	private Board owner;
	private PieceDefinition pd;
	/// <summary>
	/// -1 means no color yet; the setter never stores anything below -1.
	/// </summary>
	private int colorIndex = -1;
	/// <summary>
	/// Seeded from the level default in both constructors. The FallBackTime getter reads the Block
	/// instead, so this field only feeds the setter.
	/// </summary>
	private int fallBackTime;
	
	/// <summary>
	/// Drop speed, reset to GM.startVelocity by Reset and at the end of a drop. Because Drop's
	/// tween is SpeedBased, HOTween reads this as a speed rather than a duration.
	/// </summary>
	public float velocity;
	
	#region "Getter & Setter"
	/// <summary>
	/// Setting a non-null object that has a Block links the block back to this piece and snaps the
	/// object onto its owner's position. Setting null only clears the field.
	/// </summary>
	public GameObject GO { 
		get { return piece; } 
		private set {
			piece = value;
			if ((piece != null) && (Owner != null) && piece.GetComponent<Block>() != null) {
				piece.GetComponent<Block>().Owner = this;
				Position = Owner.Position;
			}
		}
	}
	
	/// <summary>
	/// When the piece already has an object with a PieceTracker, the new owner's PT is copied into
	/// it, so the new owner must be non-null in that case.
	/// </summary>
	public Board Owner { 
		get { return owner; } 
		set {
			if (owner == value) {
				return;
			}
			
			owner = value;
			if ((GO != null) && (GO.GetComponent<PieceTracker>() != null)) {
				GO.GetComponent<PieceTracker>().PT = owner.PT;
			}
		}
	}

	/// <summary>
	/// A non-null value re-derives _myType and builds a new pooled object with the current color
	/// index. Null only clears the field, and Destroy and Remove rely on that before they drop GO.
	/// </summary>
	public PieceDefinition PD {
		get { return pd; } 
		private set {
			if (pd == value) {
				return;
			}

			pd = value;
			if (pd != null) {
				PriveLio.Diagnostics.Debugger.Assert(ColorIndex < pd.imageNames.Length,
				                        "PieceDefinition.PD : Color index is wrong.");
				
				SetPieceType(pd);
				ChangePiece (colorIndex);
			}
		}
	}

	/// <summary>
	/// Values below -1 are clamped, so assigning -5 stores -1.
	/// </summary>
	public int ColorIndex
	{
		get { return colorIndex; }
		set {
			value = Mathf.Max(-1, value);
			if (colorIndex == value) {
				return;
			}
			colorIndex = value;
		}
	}

	public int FallBackTime
	{
		// Only time-bomb pieces with a live object have a countdown; the value comes from their
		// Block, and every other piece reports 0.
		get {
			
			if ((piece != null) && (pd is TimeBombPiece)) {
				Block block = piece.GetComponent<Block>();
				
				return block.TimeBombFallBackTime;
			}			
			
			return 0; 
		}
		// The value is always stored, but it reaches a Block only when the current definition is a
		// time bomb with a live object.
		set {
			fallBackTime = value;
			
			if ((piece != null) && (pd is TimeBombPiece)) {
				Block block = piece.GetComponent<Block>();
				
				block.TimeBombFallBackTime = fallBackTime;
			}			
		}
	}

	/// <summary>
	/// Without an object, the getter yields Vector3.zero and the setter does nothing.
	/// </summary>
	public Vector3 Position
	{
		get {
			if (GO == null) {
				return Vector3.zero;
			}
			
			return GO.transform.position; 
		}
		set {
			if (GO == null) {
				return;
			}
			
			GO.transform.position = value;
		}
	}

	public Vector3 LocalPosition
	{
		get {
			if (GO == null) {
				return Vector3.zero;
			}
			
			return GO.transform.localPosition; 
		}
		// Unlike Position, this setter asserts that an object exists instead of silently skipping.
		set { 
			PriveLio.Diagnostics.Debugger.Assert(GO != null,
			                        "GamePiece.LocalPosition : GO is null");
			GO.transform.localPosition = value;
		}
	}
	public bool IsStable { get { return State == STATE.STABLE; } }

	#endregion
	
	#region "Constructors"
	/// <summary>
	/// Leaves the piece empty, with no definition and no object, until Reset is called.
	/// </summary>
	public GamePiece(Board _Owner) {
		Owner = _Owner;
		fallBackTime = Owner.GM.CurrentLevel.defaultFallBackTime;
	}
	public GamePiece(Board _Owner, PieceDefinition _pd, int _colorIndex) {
		Owner = _Owner;
		fallBackTime = Owner.GM.CurrentLevel.defaultFallBackTime;
		Reset (_pd, _colorIndex);
	}
	#endregion
	
	#region "Piece Manipulation"
	/// <summary>
	/// Rebuilds the piece in place. With isColorChanger set, a time bomb's remaining countdown is
	/// read from the old Block before that Block is released, then written to the new one. If the
	/// old piece was also a time bomb with 3 turns left, the new one keeps 3; otherwise the getter
	/// yields 0.
	/// </summary>
	public void Reset(PieceDefinition _pd, int _colorIndex, bool isColorChanger = false) {
		PriveLio.Diagnostics.Debugger.Assert(_pd != null, "GamePiece.Reset : PieceDefinition is null.");
		
		int fallBack = 0;
		
		if(isColorChanger && _pd is TimeBombPiece)
		{
			fallBack = FallBackTime;
		}
		State = STATE.STABLE;
		velocity = GM.startVelocity;
		// Writes the backing field directly so that the PD setter's SetPieceType and ChangePiece
		// do not run a second time.
		pd = _pd;
		// The stored index is at least 0, but ChangePiece below still receives the raw argument.
		ColorIndex = Mathf.Max (_colorIndex, 0);
		
		// The old object goes back to the pool without animation before ChangePiece fetches its
		// replacement.
		RemovePiece (GO, false);
		SetPieceType (_pd);
		ChangePiece (_colorIndex);
		
		if(isColorChanger && _pd is TimeBombPiece)
		{
			FallBackTime = fallBack;
		}
	}
	
	/// <summary>
	/// Returns the score from the definition's destroy hook immediately, but applies the visible
	/// effects later. An empty cell only marks its owner stable and returns 0. Definition, object
	/// and color are copied to locals first, because PD and GO are cleared before the timers fire.
	/// </summary>
	public int Destroy(bool isByMatch, bool performPower, bool force, PieceDefinition hitPD, bool isShowEffect, int matchColor, Action onComplete = null) {
		if (PD == null) 
		{
			owner.State = Board.STATE.STABLE;
			return 0;
		}

		// The owner is removed from at most one of the two candidate lists, since the checks are
		// else-if.
		if (TwotwoPiece.candidateBlocks.Contains (owner)) 
		{
			TwotwoPiece.candidateBlocks.Remove (owner);
		}
		else if(TwotwoPiece.candidateNormalBlocks.Contains (owner)) 
		{
			TwotwoPiece.candidateNormalBlocks.Remove (owner);
		}

		PriveLio.Diagnostics.Debugger.Assert(PD != null, "GamePiece.Destroy : PieceDefinition is null.");
		PriveLio.Diagnostics.Debugger.Assert(GO != null, "GamePiece.Destroy : GameObject is null.");

		if(GM.isSpecaialOfferGame)
		{
			// The special-offer counter rises only for normal pieces of the tracked color, but
			// progress is refreshed for every destroyed piece.
			if(PD is NormalPiece && ColorIndex == GM.collectedBlockForSpecialOffer) 
			{
				GM.currentCollectingBlockNumberForSpecialOffer++;
				
			}
			
			SpecialOfferManager.SO.UpdateProgress();
		}
		
		PieceDefinition _pd = PD;
		GameObject _piece = GO;
		int _colorIndex = ColorIndex;
		// The effect's duration is used below to schedule onComplete.
		float _duration = _pd.ShowDestroyEffect (this, hitPD);
		float _delay = _pd.destroyStartDelay;
		int score;

		// The power runs while PD and GO are still set, so it can still read this piece's state.
		if (performPower) {
			PD.PerformPower(this);
		}
		
		score = _pd.FireOnPieceDestroy(this, isByMatch, hitPD);
		
		// The cell reads as empty right away, while the old object keeps animating from the local
		// copy.
		PD = null;
		GO = null;
		
		// After the definition's start delay, the old object shrinks into the pool and Invalidate
		// may place a follow-up piece. Score is added here only when the destruction was not by
		// match. Matchable pieces report their color, and the others pass a fixed 6.
		DG.Tweening.Sequence seconddestroy = DOTween.Sequence().AppendInterval(_delay)
			.AppendCallback(() => 
       		{
           		Invalidate(_piece, _pd, matchColor);
           		
				if(isByMatch == false && score > 0)
				{
					if(_pd.isMatchable == true)
					{
						GM.IncreaseScore (score, Owner.PT, _colorIndex);
					}
					else
					{
						GM.IncreaseScore (score, Owner.PT, 6);
					}
				}
           		
				if(_pd is NormalPiece)
				{
					MissionCollectManager.ins.CollectBlock(Owner, _pd, _colorIndex);
				}
			});
     
		seconddestroy.Play();
		
		// onComplete fires once both the delay and the effect have run; for example, a delay of
		// 0.1 and a duration of 0.3 fire it at 0.4 seconds.
		DG.Tweening.Sequence nextPiecePump = DOTween.Sequence().AppendInterval(_delay + _duration)
			.AppendCallback(() => 
            {
				if(onComplete != null)
				{
           			onComplete ();
				}
           	});
		
		nextPiecePump.Play();
		
		return score;
	}
	
	/// <summary>
	/// Same as the full overload, with no hitting definition and isShowEffect false.
	/// </summary>
	public int Destroy(bool isByMatch, bool performPower, bool force, int matchColor, Action onComplete = null) {
		return Destroy (isByMatch, performPower, force, null, false, matchColor, onComplete);
	}
	
	/// <summary>
	/// Pools the old object with a shrink animation, then reacts to the destroyed definition's
	/// class. A blocker with a follow-up index resets this cell to that type, using matchColor when
	/// it is 0 to 5 and a random color otherwise; matchColor 7 gives a random color. It counts as
	/// collected only if the follow-up is not a blocker too. A glazed piece becomes PieceTypes[0]
	/// with its old color, since Destroy never cleared colorIndex.
	/// </summary>
	private void Invalidate(GameObject _piece, PieceDefinition _pd, int matchColor) {
		RemovePiece (_piece, true);
		
		if(_pd is BlockerPiece)
		{
			int index = (_pd as BlockerPiece).AfterPieceIndex;

			if(index != -1)
			{
				if(!(JMFUtils.GM.PieceTypes[index] is BlockerPiece)) MissionCollectManager.ins.CollectBlocker(_piece, _pd, Owner.PT);
				Reset(JMFUtils.GM.PieceTypes[index], matchColor >= 0 && matchColor < 6 ? matchColor : JMFUtils.GM.GetRandomColorIndex(), false);
				// The freshly placed piece may complete a match, so the owner is flagged for
				// another check.
				Owner.IsNeedMatchCheck = true;
			}
			else if(_pd.isSplashHitable)
			{
				MissionCollectManager.ins.CollectBlocker(_piece, _pd, Owner.PT);
			}
		}
		else if(_pd is ChameleonPiece)
		{
			MissionCollectManager.ins.CollectChameleon(Owner);
		}
		else if(_pd is GlazedPiece)
		{
			Reset(JMFUtils.GM.PieceTypes[0], ColorIndex, false);
			Owner.IsNeedMatchCheck = true;
		}
		else if(_pd is MysteryPiece)
		{
			(_pd as MysteryPiece).Reveal(this);
		}
	}
	
	public void Remove() {
		Remove (0f, null);
	}
	
	/// <summary>
	/// Clears PD and GO first so the cell is empty at once. The object is then pooled without a
	/// shrink, either now or after the delay, and onComplete runs only after that release.
	/// </summary>
	public void Remove(float delay, Action onComplete = null) {
		GameObject _go = GO;
		
		PD = null;
		GO = null;
		
		if (delay > 0f) {
			DG.Tweening.Sequence seq = DOTween.Sequence()
				.AppendInterval (delay)
					.AppendCallback(() =>
						{
							RemovePiece(_go, false);
							if (onComplete != null) {
								onComplete();
							}
						});
			seq.Play();
		} else {
			RemovePiece (_go, false);
			if (onComplete != null) {
				onComplete();
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Each call adds gravity for one frame before starting a new tween. For example, start
	/// velocity 5, gravity 30 and a 0.02 s frame give 5.6, capped at GM.maxVelocity. The BONUS
	/// state instead uses a fixed speed of 20.
	/// </summary>
	public void Drop(bool isEndOfDrop, bool isDropFromSide, JMF_DIRECTION dropDirection, Action onComplete = null) {
		PriveLio.Diagnostics.Debugger.Assert(GO != null, "GamePiece.Drop GO is null.");
		
		if (GM.State == JMF_GAMESTATE.BONUS) {
			velocity = 20f;
		} else {
			velocity += Time.deltaTime * GM.gravity;
		}
		
		velocity = Mathf.Min (GM.maxVelocity, velocity);
		
		Vector3 targetPos = Owner.Position;
		
		// Keeps the object's current depth so that only x and y move.
		targetPos.z = GO.transform.position.z;
		
		State = STATE.DROP;
		// Finishes any HOTween tween with id+1 and kills any with id+2 before the drop tween is
		// registered under the plain id.
		HOTween.Complete (GO.GetInstanceID () + 1);
		HOTween.Kill (GO.GetInstanceID () + 2);
		
		TweenParms parms = new TweenParms ().Prop ("position", targetPos)
												.IntId (GO.GetInstanceID ())
												.Ease (EaseType.Linear)
												.SpeedBased ()
												;
		
		Vector3	bounce = Vector3.zero;
		Transform goTransform = GO.transform;
		float curBounceDuration = GM.bounceDuration; 
		
		// Stretches the falling piece tall and narrow in proportion to its speed, capped at
		// sloshingRatio. With start 5, max 15 and velocity 10, the ratio is 0.5; a sloshingRatio
		// of 0.2 caps it, so width drops and height grows by 20%.
		if (GM.useJellyBounce && !isDropFromSide) {
			float ratio = Mathf.Min (GM.sloshingRatio, (velocity - GM.startVelocity) / (GM.maxVelocity - GM.startVelocity));
			
			bounce = orgScale * ratio;
			GO.transform.localScale = new Vector3 (orgScale.x - bounce.x, orgScale.y + bounce.y, orgScale.z);
			goTransform.localScale = new Vector3 (orgScale.x - bounce.x, orgScale.y + bounce.y, orgScale.z);
		}
		
		// Only the last step of a vertical drop gets a landing bounce; the piece is marked stable
		// as soon as it arrives.
		if (isEndOfDrop && !isDropFromSide) {
			parms.OnComplete (delegate {
				velocity = GM.startVelocity;
				State = STATE.STABLE;

				// The bounce target overshoots along the drop direction by Size times bounceRatio.
				// Two yoyo loops carry the piece out and back.
				Vector3 targetPos2 = targetPos + GM.GetDropDirection(dropDirection) * GM.Size * GM.bounceRatio;
				seq = new Holoville.HOTween.Sequence (new SequenceParms ().OnComplete (delegate {
					if (onComplete != null) {
						onComplete ();
					}
					// Snaps to the owner's exact position after the bounce, unless the piece was
					// emptied meanwhile.
					if ((GO != null) && (Owner != null)) {
						GO.transform.position = Owner.Position;
					}
					
				}));
				
				TweenParms parms2 = new TweenParms ().Prop ("position", targetPos2)
														.Ease (EaseType.EaseOutQuad)
														.Loops (2, Holoville.HOTween.LoopType.Yoyo)
														;
				seq.Append (HOTween.To (goTransform, curBounceDuration, parms2));
				
				// The squash spans two bounce durations, matching the two position loops. Width
				// grows and height shrinks by sloshingRatio over the first, and the second returns
				// to orgScale.
				if (GM.useJellyBounce) {
					Vector3 scale = new Vector3 (orgScale.x * (1 + GM.sloshingRatio), orgScale.y * (1 - GM.sloshingRatio), orgScale.z);
					
					parms2 = new TweenParms ().Prop ("localScale", scale)
													.Ease (EaseType.EaseOutQuad)
													;
					seq.Insert (0f, HOTween.To (goTransform, curBounceDuration, parms2));
					
					parms2 = new TweenParms ().Prop ("localScale", orgScale)
													.Ease (EaseType.EaseInQuad)
													;
					seq.Insert (GM.bounceDuration, HOTween.To (goTransform, GM.bounceDuration, parms2));
				}
				
				seq.Play ();
			});
		} else {
			// Side drops and mid-path steps skip the bounce: the piece turns stable on arrival and
			// snaps onto its owner's position.
			parms.OnComplete (delegate {
				State = STATE.STABLE;
				if ((GO != null) && (Owner != null)) {
					GO.transform.position = Owner.Position;
					goTransform.position = GO.transform.position;
				}
				if (onComplete != null) {
					onComplete ();
				}
			});
		}
		
		// The velocity argument is read as a speed because the parameters are SpeedBased.
		HOTween.To (goTransform, velocity, parms);
	}

	#region "GamePiece Informations"
	public bool IsMatchable() {
		PriveLio.Diagnostics.Debugger.Assert(PD != null, "GamePiece.IsMatchable : PD is null.");
		return PD.isMatchable;
	}
	public bool IsFallable() {
		PriveLio.Diagnostics.Debugger.Assert(PD != null, "GamePiece.AllowGravity : PD is null.");
		return PD.isFallable;
	}
	public bool IsDestroyable() {
		PriveLio.Diagnostics.Debugger.Assert(PD != null, "GamePiece.IsDestroyable : PD is null.");
		return PD.isDestroyable;
	}
	/// <summary>
	/// A fallable piece never reports that it can slide sideways, whatever its definition's flag
	/// says.
	/// </summary>
	public bool IsSlidableSide() {
		PriveLio.Diagnostics.Debugger.Assert(PD != null, "GamePiece.IsSlidableSide : PD is null.");
		if (IsFallable()) {
			return false;
		}
		return PD.isSlidableSide;
	}
	public bool IsSplashHitable() {
		PriveLio.Diagnostics.Debugger.Assert(PD != null, "GamePiece.IsSplashHitable : PD is null.");
		return PD.isSplashHitable;
	}
	#endregion
	

	
	private Holoville.HOTween.Sequence seq;
	
	#region "Special effect"
	/// <summary>
	/// Darkens the sprite to half grey and pulses it back to white forever, using loops of -1. The
	/// tween id is the object's id+1, which Abandon kills.
	/// </summary>
	public void ShineAndBlink() {
		PriveLio.Diagnostics.Debugger.Assert(PD != null, "GamePiece.ShineAndBlink : PD is null.");
		PriveLio.Diagnostics.Debugger.Assert(GO != null, "GamePiece.ShineAndBlink GO is null.");
		PriveLio.Diagnostics.Debugger.Assert(GO.GetComponent<Block>().isShinable, "GamePiece.ShineAndBlink Can not shine - " + GO.name);

		SpriteRenderer spriteRenderer = GO.GetComponent<SpriteRenderer>();

		spriteRenderer.color = new Color (0.5f, 0.5f, 0.5f, 1f);

		Tween t = spriteRenderer.DOColor (Color.white, 0.3f);
		t.SetId (GO.GetInstanceID () + 1);
		t.SetLoops (-1, DG.Tweening.LoopType.Yoyo);
		t.Play ();
	}
	#endregion
	
	/// <summary>
	/// Builds the visible object from _myType. Bosses come from the "Boss" pool and everything else
	/// from "Piece". Color-bearing types get the color appended to their name.
	/// </summary>
	private void ChangePiece(int _colorIndex = -1) {
		if (_myType == PIECETYPE.BOSS) {
			GO = BMPool.GetItem("Boss", null);
		} else {
			GO = BMPool.GetItem ("Piece", null);
		}
		
		List<PIECETYPE> _colorPiece = new List<PIECETYPE>
		{
			PIECETYPE.NORMAL,
			PIECETYPE.CHAMELEON,
			PIECETYPE.HORIZONTAL,
			PIECETYPE.VERTICAL,
			PIECETYPE.X,
			PIECETYPE.BOMB,
			PIECETYPE.CLIMBER,
			PIECETYPE.DOUBLE_LIFE,
			PIECETYPE.MOVEBOMB,
			PIECETYPE.TWOTWO
		};
		
		if(_colorPiece.Contains(_myType))
		{
			GO.name = _myType.ToString() + "_" + (COLOR_TYPE)_colorIndex;
		}
		else
		{
			GO.name = _myType.ToString();
		}
		
		
		// Every piece object is parented under the GameManager's transform.
		GO.transform.parent = GM.gameObject.transform;
		if (_myType != PIECETYPE.BOSS) {
			GO.GetComponent<PieceTracker>().PT = Owner.PT;
			GO.transform.localRotation = Quaternion.identity;
			piece.GetComponent<Block>().UpdateBlock (this);
			piece.GetComponent<Block>().Init(_myType, _colorIndex);
			// Auto-scaling runs before orgScale is read below, so the drop stretch uses the fitted
			// size.
			JMFUtils.autoScalePadded (GO);
		} else {
			GO.transform.localRotation = Quaternion.identity;
			GO.GetComponent<Boss>().SetForm(BOSS_TYPE.BOSS4);
			orgScale = new Vector3(1.1f, 1.1f, -1f);
			GO.transform.localScale = orgScale;
		}
		
		orgScale = GO.transform.localScale;

		// Moving-mole pieces rest at 80% of their fitted size.
		if (_myType == PIECETYPE.MOVING_MOLE)
		{
			orgScale *= 0.8f;
			GO.transform.localScale = orgScale;
		}
		
		// The create hook runs last, once the object is fully set up.
		PD.FireOnPieceCreate (this);
	}
	
	/// <summary>
	/// The animated path shrinks the object to a near-zero scale over 0.2 s before pooling it.
	/// </summary>
	private void RemovePiece(GameObject go, bool isAnimation) {
		if (go != null) {
			if (isAnimation) {
				Tween t = go.transform.DOScale (new Vector3(0.001f, 0.001f, 1f), 0.2f);
				t.OnComplete (
					delegate {
						Abandon (go);
					});
				t.Play ();
 			} else {
				Abandon(go);
			}
		}
	}
	
	/// <summary>
	/// Stops tweens keyed to the object's instance id and to id+1 before pooling, so a reused
	/// object is not moved or tinted by old tweens.
	/// </summary>
	private void Abandon(GameObject go) {
		if (go != null) {
			DOTween.Complete(go.GetInstanceID());
			DOTween.Kill(go.GetInstanceID() + 1);
			HOTween.Kill(go.GetInstanceID());
			
			BMPool.Abandon (go);
		}
	}
	
	#region "Base Object Override & Operator Overloadings"
	public override string ToString (){
		return string.Format ("GP[Point:{0}, PD:{1}, Color:{2}]", 
		                      (Owner == null) ? "(?,?)" : Owner.PT.ToString(),
		                      (PD == null) ? "Unknown" : PD.GetType().FullName, ColorIndex);
	}
	#endregion

	/// <summary>
	/// Checks run in order and the first matching class wins. If nothing matches, _myType keeps its
	/// previous value.
	/// </summary>
	private void SetPieceType(PieceDefinition _pd)
	{
		if(_pd is NormalPiece)
		{
			_myType = PIECETYPE.NORMAL;
		}
		else if(_pd is HorizontalPiece)
		{
			_myType = PIECETYPE.HORIZONTAL;
		}
		else if(_pd is VerticalPiece)
		{
			_myType = PIECETYPE.VERTICAL;
		}
		else if(_pd is BombPiece)
		{
			_myType = PIECETYPE.BOMB;
		}
		else if (_pd is SpecialFive)
		{
			_myType = PIECETYPE.DESTORY_ALL;
		}
		else if(_pd is IcePopPiece)
		{
			_myType = PIECETYPE.SINKER_1;
		}
		else if(_pd is IcecreamConePiece)
		{
			_myType = PIECETYPE.SINKER_2;
		}
		else if (_pd is TimeBombPiece)
		{
			_myType = PIECETYPE.MOVEBOMB;
		}
		else if (_pd is SpiralSnowPiece)
		{
			_myType = PIECETYPE.DEFAULT_BLOCKER;
		}
		else if (_pd is PenguinPiece)
		{
			_myType = PIECETYPE.CLIMBER;
		}
		else if (_pd is MysteryPiece)
		{
			_myType = PIECETYPE.RANDOM_CHANGER;
		}
		else if (_pd is ChameleonPiece)
		{
			_myType = PIECETYPE.CHAMELEON;
		}
		else if(_pd is XPiece)
		{
			_myType = PIECETYPE.X;
		}
		else if(_pd is CollectPenguinPiece)
		{
			_myType = PIECETYPE.SINKER_3;
		}
		else if(_pd is JollyfishPiece)
		{
			_myType = PIECETYPE.MULTI_BLOCKER_1;
		}
		else if(_pd is RainbowBombPiece)
		{
			_myType = PIECETYPE.BONUS_BOMB;
		}
		else if(_pd is RainbowXPiece)
		{
			_myType = PIECETYPE.BONUS_X;
		}
		else if(_pd is Collect04Piece)
		{
			_myType = PIECETYPE.SINKER_4;
		}
		else if(_pd is Collect05Piece)
		{
			_myType = PIECETYPE.SINKER_5;
		}
		else if (_pd is Jollyfish2Piece)
		{
			_myType = PIECETYPE.MULTI_BLOCKER_2;
		}
		else if (_pd is ChocolateCaramelPiece)
		{
			_myType = PIECETYPE.INCREASER_HOLDER;
		}
		else if (_pd is SugarCookiePiece)
		{
			_myType = PIECETYPE.CHANGER_TO_NORMALBLOCK;
		}
		else if (_pd is GlazedPiece)
		{
			_myType = PIECETYPE.DOUBLE_LIFE;
		}
		else if (_pd is GoldPiece)
		{
			_myType = PIECETYPE.HIDDEN_BLOCK;
		}
		else if (_pd is Boss4Piece)
		{
			_myType = PIECETYPE.BOSS;
		}
		else if (_pd is CocoaMarshmallowPiece)
		{
			_myType = PIECETYPE.MOVING_MOLE;
		}
		else if (_pd is TwotwoPiece)
		{
			_myType = PIECETYPE.TWOTWO;
		}
		else if (_pd is BoosterEffectAbsorberPiece)
		{
			_myType = PIECETYPE.BOOSTER_EFFECT_ABSORBER;
		}
    }

    /// <summary>
    /// Static version of the same mapping. It returns NONE when no class matches, including for a
    /// null definition, since is yields false on null.
    /// </summary>
    public static PIECETYPE GetPieceType(PieceDefinition _pd)
    {
        if (_pd is NormalPiece)
        {
            return PIECETYPE.NORMAL;
        }
        else if (_pd is HorizontalPiece)
        {
            return PIECETYPE.HORIZONTAL;
        }
        else if (_pd is VerticalPiece)
        {
            return PIECETYPE.VERTICAL;
        }
        else if (_pd is BombPiece)
        {
            return PIECETYPE.BOMB;
        }
        else if (_pd is SpecialFive)
        {
            return PIECETYPE.DESTORY_ALL;
        }
        else if (_pd is IcePopPiece)
        {
            return PIECETYPE.SINKER_1;
        }
        else if (_pd is IcecreamConePiece)
        {
            return PIECETYPE.SINKER_2;
        }
        else if (_pd is TimeBombPiece)
        {
            return PIECETYPE.MOVEBOMB;
        }
        else if (_pd is SpiralSnowPiece)
        {
            return PIECETYPE.DEFAULT_BLOCKER;
        }
        else if (_pd is PenguinPiece)
        {
            return PIECETYPE.CLIMBER;
        }
        else if (_pd is MysteryPiece)
        {
            return PIECETYPE.RANDOM_CHANGER;
        }
        else if (_pd is ChameleonPiece)
        {
            return PIECETYPE.CHAMELEON;
        }
        else if (_pd is XPiece)
        {
            return PIECETYPE.X;
        }
        else if (_pd is CollectPenguinPiece)
        {
            return PIECETYPE.SINKER_3;
        }
        else if (_pd is JollyfishPiece)
        {
            return PIECETYPE.MULTI_BLOCKER_1;
        }
        else if (_pd is RainbowBombPiece)
        {
            return PIECETYPE.BONUS_BOMB;
        }
        else if (_pd is RainbowXPiece)
        {
            return PIECETYPE.BONUS_X;
        }
        else if (_pd is Collect04Piece)
        {
            return PIECETYPE.SINKER_4;
        }
        else if (_pd is Collect05Piece)
        {
            return PIECETYPE.SINKER_5;
        }
        else if (_pd is Jollyfish2Piece)
        {
            return PIECETYPE.MULTI_BLOCKER_2;
        }
        else if (_pd is ChocolateCaramelPiece)
        {
			return PIECETYPE.INCREASER_HOLDER;
        }
        else if (_pd is SugarCookiePiece)
        {
            return PIECETYPE.CHANGER_TO_NORMALBLOCK;
        }
        else if (_pd is GlazedPiece)
        {
            return PIECETYPE.DOUBLE_LIFE;
        }
        else if (_pd is GoldPiece)
        {
            return PIECETYPE.HIDDEN_BLOCK;
        }
		else if (_pd is Boss4Piece)
		{
			return PIECETYPE.BOSS;
        }
		else if (_pd is CocoaMarshmallowPiece)
		{
			return PIECETYPE.MOVING_MOLE;
        }
		else if (_pd is TwotwoPiece)
		{
			return PIECETYPE.TWOTWO;
        }
		else if (_pd is BoosterEffectAbsorberPiece)
		{
            return PIECETYPE.BOOSTER_EFFECT_ABSORBER;
		}
        return PIECETYPE.NONE;
	}

	/// <summary>
	/// Color-bearing types pick from a six-name table using the given index, or the stored
	/// colorIndex when the index is negative. For example, NORMAL with colorIndex 3 gives
	/// "block_blue". All other types return one fixed name.
	/// </summary>
	public string GetImageName(int index = -1)
	{
		string[] pHeads = new string[0];
		switch(_myType)
		{
			case PIECETYPE.NORMAL:
				pHeads = new string[]{ "block_red", "block_yellow", "block_green","block_blue", "block_purple", "block_orange" };
				break;
			case PIECETYPE.HORIZONTAL:
				pHeads = new string[]{ "h_red", "h_yellow", "h_green","h_blue", "h_purple", "h_orange"};
				break;
			case PIECETYPE.VERTICAL:
				pHeads = new string[]{ "v_red", "v_yellow", "v_green","v_blue", "v_purple", "v_orange" };
				break;
			case PIECETYPE.BOMB:
				pHeads = new string[]{ "bomb_red", "bomb_yellow", "bomb_green","bomb_blue", "bomb_purple", "bomb_orange" };
				break;
			case PIECETYPE.MOVEBOMB:
				pHeads = new string[]{ "movebomb_red", "movebomb_yellow", "movebomb_green","movebomb_blue", "movebomb_purple", "movebomb_orange"};
				break;
			case PIECETYPE.CLIMBER:
				pHeads = new string[]{ "climber_red", "climber_yellow", "climber_green","climber_blue", "climber_purple", "climber_orange" };
				break;
			case PIECETYPE.RANDOM_CHANGER:
				pHeads = new string[]{ "random_red", "random_yellow", "random_green","random_blue", "random_purple","random_orange" };
				break;
			case PIECETYPE.CHAMELEON:
				pHeads = new string[]{ "block_red", "block_yellow", "block_green","block_blue", "block_purple", "block_orange" };
				break;
			case PIECETYPE.X :
				pHeads = new string[]{ "x_red", "x_yellow", "x_green","x_blue", "x_purple", "x_orange" };
				break;
			case PIECETYPE.DOUBLE_LIFE :
				pHeads = new string[]{ "block_red", "block_yellow", "block_green","block_blue", "block_purple", "block_orange" };
				break;
			case PIECETYPE.MOVING_MOLE:
				return "movingmole_closemouth";
			case PIECETYPE.TWOTWO :
				pHeads = new string[]{ "twotwo_red", "twotwo_yellow", "twotwo_green","twotwo_blue", "twotwo_purple", "twotwo_orange" };
				break;
			case PIECETYPE.DEFAULT_BLOCKER:
				return "default_blocker";
			case PIECETYPE.DESTORY_ALL:
				return "block_rainbow";
			case PIECETYPE.SINKER_1:
				return "sinker_1";
			case PIECETYPE.SINKER_2:
				return "sinker_2";
			case PIECETYPE.SINKER_3:
				return "sinker_3";
			case PIECETYPE.MULTI_BLOCKER_1:
				return "multi_blocker_1";
			case PIECETYPE.BONUS_BOMB:
				return "bomb_rainbow";
			case PIECETYPE.BONUS_X:
				return "x_rainbow";
			case PIECETYPE.SINKER_4:
				return "sinker_4";
			case PIECETYPE.SINKER_5:
				return "sinker_5";
			case PIECETYPE.MULTI_BLOCKER_2:
				return "multi_blocker_2";
			case PIECETYPE.INCREASER_HOLDER:
				return "increaser_holder";
			case PIECETYPE.CHANGER_TO_NORMALBLOCK:
				return "changer_to_normalblock";
			case PIECETYPE.HIDDEN_BLOCK:
				return "hidden_block";
			case PIECETYPE.BOSS:
				return "BOSS";
			case PIECETYPE.BOOSTER_EFFECT_ABSORBER:
				return "booster_effect_absorber";
		}
		
		return pHeads[index < 0 ? colorIndex : index];
	}
}
