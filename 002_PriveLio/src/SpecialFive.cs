/*
 * Implements the rainbow piece. It is created from a straight run of at least four. Its power or
 * swap combinations pick out same-colored pieces across the board, draw a trail to each, and then
 * destroy or convert them. PerformPower and PerformCombinationPower start coroutines that share
 * one pooled spinning rainbow animation, run CoShowTrail per target, and then either hit directly
 * or use CoChainDestroy once the board is stable. Most power paths also count boosters for
 * missions and, outside bonus state, bump and save lifetime records.
 */
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using Data.Sound;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class SpecialFive : PieceDefinition
{
	/// <summary>
	/// Prefab cloned as a child of the rainbow animation, once per target, to draw that target's
	/// trail.
	/// </summary>
	public GameObject rainbowTail;


	/// <summary>
	/// Seconds since the last rainbow coroutine reset it; Update advances it every frame.
	/// </summary>
	private float time = 0.0f;


	public override int GetColorIndex()
	{
		return 0;
	}

	protected override void OnPieceCreate(GamePiece gp)
	{
		if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY)
			BMSoundHelper.Play("5m");
	}

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		int score = destroyScore;

		// 판 깨기
		if (gp.Owner.ShadedDurability >= 0) {
			gp.Owner.ShadedDurability--;
			score += GM.backlayersScore;
		}

		return score;
	}

	/// <summary>
	/// Returns linkX itself when it holds four or more boards, else linkY under the same rule, else
	/// a new empty list; linkX wins when both qualify.
	/// </summary>
	public override List<Board> GetMatchedBoards(List<Board> linkX, List<Board> linkY)
	{
		List<Board> rVal = new List<Board>();

		if (linkX.Count >= 4) {
			rVal = linkX;
		} else if (linkY.Count >= 4) {
			rVal = linkY;
		}

		return rVal;
	}

	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, List<Board> linkSquare, out int score)
	{
		// A run of at least four on either axis is required; shorter runs score nothing and leave
		// the board untouched.
		if (linkX.Count < 4 && linkY.Count < 4) {
			score = 0;
			return false;
		}

		// 무조건 생성하므로 MysteryPiece는 바꾸어 준다.
		SwapMysteryPiece(ref bd, linkX, linkY);

		// Lambdas cannot capture a ref parameter, so the board and its current definition are
		// copied to locals first; the callback then turns the hit board into this rainbow piece
		// unless the piece there was a MysteryPiece.
		Board _bd = bd;
		PieceDefinition _pd = bd.PD;

		score = createScore;
		score += bd.Hit(true, true, () => {
			if (!(_pd is MysteryPiece))
				_bd.ResetPiece(this, GetColorIndex());
		});
		
		return true;
	}
	
	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		return 2f;
	}

	public override void PerformPower(GamePiece gp)
	{
		GM.Pump = GM.waitStablePump;
		MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.RAINBOW);

		if (GM.State != JMF_GAMESTATE.BONUS) {
			DataContainer.Data.gameData.record.RainbowLollipopCount++;
			DataContainer.Data.gameData.SaveContext();
		}
		
		// With no color passed, CoPerformRainbowPower targets whatever color GM.GetExistColorIndex
		// returns.
		StartCoroutine(CoPerformRainbowPower(gp.Owner));
	}
	
	public override bool IsCombinable(GamePiece gp, GamePiece other)
	{
		// 일반 블럭 + 파워 이펙트
		if (other.IsMatchable())
			return true;
		
		if (other.PD is SpecialFive)
			return true;
		
		return false;
	}
	
	public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		// Line, bomb, rainbow, X and two-by-two partners are tested before the matchable fallback,
		// so those partners never reach the plain color clear; an unhandled partner returns 0 and
		// starts nothing.
		if (other.PD is VerticalPiece || other.PD is HorizontalPiece) {
			// Reassigning both pieces fixes which board holds the rainbow before from is cleared;
			// the partner's board then centers the effect.
			from.Piece = gp;
			to.Piece = other;

			from.RemovePiece(startDelay);

			List<PieceDefinition> lines = new List<PieceDefinition>();
			// Each matching normal piece becomes a line piece picked at random from these two.
			lines.Add(GM.GetPieceType<VerticalPiece>());
			lines.Add(GM.GetPieceType<HorizontalPiece>());

			StartCoroutine(CoPerformRainbowCombination(to, other.ColorIndex, lines));

			MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.LINE);
			MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.RAINBOW);
			MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.LINE_RAINBOW);

			if (GM.State != JMF_GAMESTATE.BONUS) {
				DataContainer.Data.gameData.record.RainbowLollipopCount += 1;
				DataContainer.Data.gameData.SaveContext();
			}
			
			return 2f;
		}

		if (other.PD is BombPiece) {
			from.Piece = gp;
			to.Piece = other;

			from.RemovePiece(startDelay);
			
			List<PieceDefinition> bombs = new List<PieceDefinition>();
			// With a single entry, every target becomes a RainbowBombPiece.
			bombs.Add(GM.GetPieceType<RainbowBombPiece>());

			StartCoroutine(CoPerformRainbowCombination(to, other.ColorIndex, bombs));

			MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.BOMB);
			MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.RAINBOW);
			MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.BOMB_RAINBOW);

			if (GM.State != JMF_GAMESTATE.BONUS) {
				DataContainer.Data.gameData.record.BombLollipopCount++;
				DataContainer.Data.gameData.record.RainbowLollipopCount += 1;
				DataContainer.Data.gameData.SaveContext();
			}
			return 2f;//해당 시간으로 Pump폴싱 주기 설정 가능
		}

		if (other.PD is SpecialFive) {
			// Both rainbows are consumed, and the effect clears rings around the board instead of
			// a color.
			StartCoroutine(CoPerformRainbowRainbowPower(from, to, gp, other));

			MissionCollectManager.ins.CollectBoosterBlock(to, gp.PD, SJ_COMBINE_TYPE.RAINBOW);
			MissionCollectManager.ins.CollectBoosterBlock(from, other.PD, SJ_COMBINE_TYPE.RAINBOW);
			MissionCollectManager.ins.CollectBoosterBlock(to, gp.PD, SJ_COMBINE_TYPE.RAINBOWS);

			if (GM.State != JMF_GAMESTATE.BONUS) {
				DataContainer.Data.gameData.record.RainbowLollipopCount += 2;
				DataContainer.Data.gameData.SaveContext();
			}

			return 2f;
		}
			
		if (other.PD is XPiece) {
			from.Piece = gp;
			to.Piece = other;
			
			from.RemovePiece(startDelay);
			
			List<PieceDefinition> xs = new List<PieceDefinition>();
			xs.Add(GM.GetPieceType<RainbowXPiece>());
			
			StartCoroutine(CoPerformRainbowCombination(to, other.ColorIndex, xs));

			MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.X);
			MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.RAINBOW);
			MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.RAINBOW_X);

			if (GM.State != JMF_GAMESTATE.BONUS) {
				DataContainer.Data.gameData.record.RainbowLollipopCount += 1;
				DataContainer.Data.gameData.SaveContext();
			}
		
			return 2f;
		}

		if (other.PD is TwotwoPiece) {
			from.Piece = gp;
			to.Piece = other;
			
			from.RemovePiece(startDelay);
			
			List<PieceDefinition> twotwos = new List<PieceDefinition>();
			twotwos.Add(GM.GetPieceType<TwotwoPiece>());

			StartCoroutine(CoPerformRainbowCombination(to, other.ColorIndex, twotwos));
			
			// No mission collection or record update is made for this pairing.
			return 2f;
		}

		if (other.IsMatchable()) {
			// Any other matchable partner triggers a plain clear of its color.
			StartCoroutine(CoPerformRainbowPower(from, to, gp, other));
			
			return 2f;
		}
		
		return 0f;
	}
	
	/// <summary>
	/// Removes both rainbows, scores the partner's destroy value plus any shaded layer, and hits
	/// boards ring by ring outward from the partner's board.
	/// </summary>
	private IEnumerator CoPerformRainbowRainbowPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		int score = other.PD.destroyScore;

		from.RemovePiece(startDelay);
		to.RemovePiece(startDelay);

		// 판 깨기
		if (to.ShadedDurability >= 0) {
			to.ShadedDurability--;
			score += GM.backlayersScore;
		}

		GM.IncreaseScore(score, to.PT, other.ColorIndex);

		EffectManager.ins.ShowRainbowRainbowEffect(to.Position);

		BMSoundHelper.Play("double_rainbow");

		float delay = 0.25f;

		// Ring i is hit at 0.25 + 0.1*i, so ring 1 is hit at 0.35 and ring 8 at 1.05. The loop
		// stops at the first empty ring, and the final wait equals the last delay used.
		for (int i = 1; i < 9; i++) {
			delay += 0.1f;

			List<Board> list = other.Owner.GetBoardsFromDistance(i);
			if (list.Count > 0) {
				foreach (var b in list) {
					// Boards on these burst cake panels are left out of the ring hits.
					if(b.Panel.PND is BurstCakePanelB || b.Panel.PND is BurstCakePanelC || b.Panel.PND is BurstCakePanelD)
						continue;
					
					b.Hit(delay, this, to.PT, 6);
				}
			} else {
				break;
			}
		}

		yield return new WaitForSeconds(delay);
	}

	/// <summary>
	/// Angle in degrees of the vector from vStart to vEnd, measured from the +x axis; from (0,0) to
	/// (0,1) it gives 90.
	/// </summary>
	static public float GetAngle(Vector3 vStart, Vector3 vEnd)
	{
		Vector3 v = vEnd - vStart;
		return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg; // Rad2Deg = 180/PI
	}
	
	/// <summary>
	/// Aims and stretches one trail, then bounces the target and optionally converts it.
	/// </summary>
	private IEnumerator CoShowTrail(Board bd, int colorIndex, GameObject effectObj, Vector3 fromPos, Vector3 toPos, List<PieceDefinition> pds)
	{
		effectObj.transform.localPosition = Vector3.back;
		effectObj.transform.localScale = Vector3.one;
		effectObj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

		float size = effectObj.GetComponent<Renderer>().bounds.size.y;
		
		float distance = Vector2.Distance(fromPos, toPos);
		// The angle points from the target back to the origin; subtracting 90 turns the sprite's
		// local y axis onto that line.
		float angle = GetAngle(toPos, fromPos) - 90f;
		
		effectObj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
		// Y scale starts at 0 and tweens to distance / size over 0.25 s, so the trail grows to
		// span the gap; with distance 3 and sprite height 1.5 it ends at scale 2.
		effectObj.transform.localScale = new Vector3(Mathf.Min(1f, distance / size), 0f, 1f);

		var parms = new TweenParms().Prop("localScale", new Vector3(1f, distance / size, 1f));
		HOTween.To(effectObj.transform, 0.25f, parms);
		
		yield return new WaitForSeconds(0.25f);

		// The target may have been emptied during the tween, so it is checked again; cage, locked
		// and frost panels skip the blend highlight.
		if (bd.Piece != null && bd.Piece.GO != null) {
			if (!(bd.PND is CagePanel) && !(bd.PND is LockedPanel) && !(bd.PND is FrostPanel))
				bd.Piece.GO.GetComponent<Block>().ShowBlend();
			
			Bounce(bd.Piece.GO, 0.18f, 20, 0.48f);
			yield return new WaitForSeconds(0.48f);
			
			// pds is null for plain color clears, so only combinations convert pieces; caged or
			// locked targets pass null to CoChangePiece, which then changes nothing.
			if (pds != null) {
				if (!(bd.PND is CagePanel) && !(bd.PND is LockedPanel))
					StartCoroutine(CoChangePiece(bd, 0.0f, pds[Random.Range(0, pds.Count)], colorIndex));
				else
					StartCoroutine(CoChangePiece(bd, 0.0f, null, colorIndex));
			}
		}
	}

	/// <summary>
	/// Converts every normal piece of colorIndex into one of pds, then destroys them together with
	/// the partner's board once the board settles. pds[0] is read later, so the list must not be
	/// empty.
	/// </summary>
	private IEnumerator CoPerformRainbowCombination(Board to, int colorIndex, List<PieceDefinition> pds)
	{
		time = 0.0f;

		List<Board> deathNote = new List<Board>();
		List<GameObject> effectObjs = new List<GameObject>();

		deathNote.Add(to);

		GameObject rainbowAnimation = BMPool.GetItem("RainbowAnimation");
		tk2dSprite rainbowAnimationSprite = rainbowAnimation.transform.Find("Root/RainbowImage").GetComponent<tk2dSprite>();

		// The animation comes from a pool, so tweens left from an earlier use are killed and its
		// rotation, color and position are reset before new ones start.
		HOTween.Kill(rainbowAnimationSprite.transform);
		HOTween.Kill(rainbowAnimationSprite);

		rainbowAnimationSprite.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		rainbowAnimationSprite.color = Color.white;
		rainbowAnimationSprite.transform.localPosition = new Vector3(0f, 0f, 1f);

		var tp = new TweenParms()
			.Prop("localRotation",
				new PlugQuaternion(new Vector3(0f, 0f, 360f), EaseType.Linear).Beyond360())
			.Loops(-1, LoopType.Restart);

		// Rotation loops forever while alpha fades to 0.2 over 0.75 s; both stop only when the
		// next reuse kills them.
		HOTween.To(rainbowAnimationSprite.transform, 0.6f, tp);
		HOTween.To(rainbowAnimationSprite, 0.75f, "color", new Color(1f, 1f, 1f, 0.2f));

		Vector3 pos = to.Position;
		pos.z -= 10f;

		rainbowAnimation.transform.position = pos;

		Bounce(rainbowAnimationSprite.gameObject, 0.18f, 40, 0.75f);

		yield return new WaitForSeconds(0.01f);
		
		if (!deathNote.Contains(to))
			deathNote.Add(to);

		BMSoundHelper.Play("rainbow_effect");

		// Only filled boards holding a NormalPiece of the partner's color are targeted; each gets
		// its own trail and joins deathNote.
		foreach (Board item in GM.Boards) {
			if (!item.IsFilled)
				continue;

			if (!(item.PD is NormalPiece))
				continue;

			// 매칭된 보드 순서대로 이펙트 생성 & 마지막 이펙트 삭제
			if (item.ColorIndex == colorIndex) {
				var obj = Object.Instantiate(rainbowTail, rainbowAnimation.transform);			

				StartCoroutine(CoShowTrail(item, colorIndex, obj, pos, item.Position, pds));
				
				effectObjs.Add(obj);
				deathNote.Add(item);
			}
		}
		
		// The trail tween (0.25 s) plus the bounce (0.48 s) fit inside this 0.74 s wait, so
		// bounces have ended before the tails are destroyed.
		yield return new WaitForSeconds(0.74f);

		foreach (var item in effectObjs) {
			Destroy(item);
		}

		// 매칭될 보드 순서대로 폭파 & 표시
		yield return new WaitForSeconds(0.8f);

		if (pds[0] is TwotwoPiece)
		{
			StartCoroutine(CoChainDestroy(deathNote, 0f, 0f));
		}
		else
		{
			StartCoroutine(CoChainDestroy(deathNote, 0f, 0.0f));
		}
		
		// The animation goes back to the pool without waiting for CoChainDestroy, which runs on
		// its own.
		BMPool.Abandon(rainbowAnimation);
	}

	private void Update()
	{
		time += Time.deltaTime;
	}
	
	/// <summary>
	/// Clears every matchable piece of one color with direct hits rather than conversion; a
	/// colorIndex of -1 lets GM.GetExistColorIndex choose the color.
	/// </summary>
	private IEnumerator CoPerformRainbowPower(Board _bd, int colorIndex = -1)
	{
		time = 0.0f;

		yield return new WaitForSeconds(0.02f);
		
		List<GameObject> effectObjs = new List<GameObject>();
		List<Board> deathBds = new List<Board>();

		int targetColorIndex = colorIndex > -1 ? colorIndex : GM.GetExistColorIndex();

		GameObject rainbowAnimation = BMPool.GetItem("RainbowAnimation");
		tk2dSprite rainbowAnimationSprite = rainbowAnimation.transform.Find("Root/RainbowImage").GetComponent<tk2dSprite>();

		HOTween.Kill(rainbowAnimationSprite.transform);
		HOTween.Kill(rainbowAnimationSprite);

		rainbowAnimationSprite.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		rainbowAnimationSprite.color = Color.white;
		rainbowAnimationSprite.transform.localPosition = new Vector3(0f, 0f, 1f);

		var tp = new TweenParms()
			.Prop("localRotation",
				new PlugQuaternion(new Vector3(0f, 0f, 360f), EaseType.Linear).Beyond360())
			.Loops(-1, LoopType.Restart);

		HOTween.To(rainbowAnimationSprite.transform, 0.6f, tp);
		HOTween.To(rainbowAnimationSprite, 0.75f, "color", new Color(1f, 1f, 1f, 0.2f));

		Vector3 pos = _bd.Position;
		pos.z -= 10f;

		rainbowAnimation.transform.position = pos;

		Bounce(rainbowAnimationSprite.gameObject, 0.18f, 40, 0.75f);

		yield return new WaitForSeconds(0.01f);

		BMSoundHelper.Play("rainbow_effect");

		foreach (Board item in GM.Boards) {
			if (!item.IsFilled)
				continue;

			if (!item.Piece.IsMatchable())
				continue;

			// 매칭된 보드 순서대로 이펙트 생성 & 마지막 이펙트 삭제
			if (item.ColorIndex == targetColorIndex) {
				var obj = Object.Instantiate(rainbowTail, rainbowAnimation.transform);

				// Passing null for pds makes the trail only animate the target.
				StartCoroutine(CoShowTrail(item, colorIndex, obj, pos, item.Position, null));

				effectObjs.Add(obj);
				deathBds.Add(item);
			}
		}
		
		yield return new WaitForSeconds(0.74f);

		BMSoundHelper.Play("bomb");
		
		foreach (var item in effectObjs) {
			Destroy(item);
		}

		// All targets are hit at once after the tails are removed, each with its own color index.
		for(int i=0; i<deathBds.Count; i++)
			deathBds[i].Hit(0f, this, _bd.PT, deathBds[i].ColorIndex);

		yield return new WaitForSeconds(0.06f);
		
		BMPool.Abandon(rainbowAnimation);
	}

	/// <summary>
	/// Handles a rainbow swapped with a matchable piece. It removes the rainbow's board (from if
	/// that holds the rainbow, otherwise to) and scores it with any shaded-layer bonus. It then
	/// clears the partner's color, centered on to.
	/// </summary>
	private IEnumerator CoPerformRainbowPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		int score = gp.PD.destroyScore;

		if (from.Piece.PD is SpecialFive)	// 일반블럭 + 레인보우
			from.RemovePiece(startDelay);
		else                                // 레인보우 + 레인보우블럭
			to.RemovePiece(startDelay);

		// 판 깨기
		if (to.ShadedDurability >= 0) {
			to.ShadedDurability--;
			score += GM.backlayersScore;
		}

		GM.IncreaseScore(score, to.PT, other.ColorIndex);

		MissionCollectManager.ins.CollectBoosterBlock(to, gp.PD, SJ_COMBINE_TYPE.RAINBOW);

		if (GM.State != JMF_GAMESTATE.BONUS) {
			DataContainer.Data.gameData.record.RainbowLollipopCount++;
			DataContainer.Data.gameData.SaveContext();
		}

		// Yielding the started coroutine keeps this one running until the color clear finishes.
		yield return StartCoroutine(CoPerformRainbowPower(to, other.ColorIndex));
	}

	/// <summary>
	/// A null changePD makes this wait and then do nothing.
	/// </summary>
	private IEnumerator CoChangePiece(Board changeBd, float delay, PieceDefinition changePD, int color)
	{
		Debugger.Assert(changeBd != null, "SpecialFive.CoChangePiece : Board is null.");

		yield return new WaitForSeconds(delay);

		if (changePD != null) {
			changeBd.ResetPiece(changePD, color);
			EffectManager.ins.ChangeNormalBlock2SpecialBlock(changeBd.Position);
		}
	}

	private IEnumerator CoChainDestroy(List<Board> deathNote, float delay, float twotwoDelay)
	{
		Debugger.Assert(deathNote != null, "SpecialFive.CoChainDestroy : GamePiece list is null.");

		yield return new WaitForSeconds(delay);

		// Destruction waits for GM.IsStable, so pieces converted earlier have settled before they
		// are destroyed.
		while(!GM.IsStable)
			yield return null;
		
		for (int i = 0; i < deathNote.Count; i++) {
			GamePiece gp = deathNote[i].Piece;
			// Boards emptied since they were listed are skipped.
			if (gp == null || gp.PD == null || gp.GO == null)
				continue;

			yield return new WaitForSeconds(twotwoDelay);
			
			// Where the panel does not allow the piece to be destroyed, the panel is damaged
			// instead.
			if (deathNote[i].Panel.IsDestroyablePiece()) {
				gp.Destroy(false, true, false, gp.ColorIndex);	
			} else {
				deathNote[i].Panel.Destroy(false, false, -1);
			}
		}
	}
	
	// 뿅뿅
	public Tweener Bounce(GameObject go, float max, int count, float period)
	{
		// Completing any running tween first leaves the object at its final position, which the
		// path then starts and ends at.
		HOTween.Complete(go.transform);
		
		Vector3 pos = go.transform.position;
		
		List<Vector3> list = new List<Vector3>();
		list.Add(pos);
		
		for(int i=0; i<count; i++)
		{
			// Offset size rises toward the end: with max 0.18 and count 20, step 0 moves 0.009 and
			// step 19 moves the full 0.18, each in a random diagonal direction.
			float scale = max / (count - i);
			float x = Random.Range(0, 2) == 0 ? scale : -scale;
			float y = Random.Range(0, 2) == 0 ? scale : -scale;
			
			list.Add(new Vector3(pos.x + x, pos.y + y, pos.z));
		}

		list.Add(pos);
		
		var arrayTP = new TweenParms()
			.Prop("position", new PlugVector3Path(list.ToArray(), true, PathType.Curved));
		
		// The curved path through all count + 2 points plays once over period seconds.
		return HOTween.To(go.transform, period, arrayTP);
	}
}
