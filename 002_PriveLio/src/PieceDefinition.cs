/*
 * Base of every piece kind. One component per kind sits on GameManager's piece field and serves
 * every piece of that kind, so a definition keeps no per-piece state. DefaultValueSetter fills the
 * fields; the hooks below give the plain answer a kind keeps when it does not override them.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PieceDefinition : MonoBehaviour
{
	#region CONFIG
	public int createScore;
	public int destroyScore;
	public bool isFallable;
	public bool isMatchable;
	public bool ignoreShuffle;
	public bool isDestroyable;
	public bool isSlidableSide;
	public bool isSplashHitable;
	public bool hasMatchCondition;
	public bool hasPerformPower;
	public float retainmentTime;
	public float destroyStartDelay;
	public float startDelay;
	public float sequenceDelay;
	public float effectTime;
	public string[] imageNames = new string[0];
	#endregion

	public GameManager GM { get { return JMFUtils.GM; } }

	#region HOOKS
	/// <summary>
	/// The seconds the destroy effect takes before the cell is free again.
	/// </summary>
	public virtual float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		return effectTime;
	}

	protected virtual void OnPieceCreate(GamePiece gp)
	{
	}

	/// <summary>
	/// The score of a destroyed piece.
	/// </summary>
	protected virtual int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		return destroyScore;
	}

	public virtual void PerformPower(GamePiece gp)
	{
	}

	/// <summary>
	/// Makes this kind out of a match at bd when the runs through it qualify; score is what it
	/// earned, which the matcher adds to the runs' own hits.
	/// </summary>
	public virtual bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, List<Board> linkSquare, out int score)
	{
		score = 0;
		return false;
	}

	/// <summary>
	/// The boards a swap would match into this kind, for the hint; none by default.
	/// </summary>
	public virtual List<Board> GetMatchedBoards(List<Board> linkX, List<Board> linkY)
	{
		return new List<Board>();
	}

	public virtual bool IsCombinable(GamePiece gp, GamePiece other)
	{
		return false;
	}

	/// <summary>
	/// Runs the combination of two swapped pieces; returns how long the board has to wait for it.
	/// </summary>
	public virtual float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		return 0f;
	}

	/// <summary>
	/// Whether a new piece of this kind may come in at a spawn point now.
	/// </summary>
	public virtual bool CanSpawn(Point pt)
	{
		return false;
	}

	/// <summary>
	/// The kind this one lets come in at a spawn point now, or null.
	/// </summary>
	public virtual PieceDefinition GetSpawnableDefinition(Point pt)
	{
		return null;
	}

	public virtual bool IsChanceOfSpawn()
	{
		return false;
	}

	public virtual int GetColorIndex()
	{
		return GM.GetRandomColorIndex();
	}
	#endregion

	#region CALLERS
	public void FireOnPieceCreate(GamePiece gp)
	{
		OnPieceCreate(gp);
	}

	public int FireOnPieceDestroy(GamePiece gp, bool isByMatch, PieceDefinition hitPD)
	{
		return OnPieceDestroy(gp, isByMatch);
	}

	/// <summary>
	/// A special is never made on a mystery cell: when bd holds a mystery piece, it changes places
	/// with the first other board of the runs, so the special is made there and the mystery cell is
	/// still hit as part of the run.
	/// </summary>
	protected void SwapMysteryPiece(ref Board bd, List<Board> linkX, List<Board> linkY)
	{
		if (!(bd.PD is MysteryPiece)) {
			return;
		}
		foreach (List<Board> link in new[] { linkX, linkY }) {
			for (int i = 0; i < link.Count; i++) {
				if (link[i].PD is MysteryPiece) {
					continue;
				}
				Board other = link[i];
				link[i] = bd;
				bd = other;
				return;
			}
		}
	}
	#endregion
}
