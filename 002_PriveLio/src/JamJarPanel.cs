/*
 * A jar that collects pieces of its colour from the cell above it (JamJarPump) and bursts when
 * full; it takes no hits.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class JamJarPanel : PanelDefinition
{
	/// <summary>
	/// Bursts the jar's view, then, the burst shown, lets the pump clear the cell.
	/// </summary>
	public void DestroyPanel(BoardPanel bp, Action onComplete)
	{
		bp.GO.GetComponent<JamJar>().ShowBlast();
		DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() => {
			if (onComplete != null) onComplete();
		}).Play();
	}

	#region implemented abstract members of PanelDefinition
	public override bool IsSolid(BoardPanel bp) { return true; }
	public override bool IsFallable(BoardPanel bp) { return false; }
	public override bool IsFillable(BoardPanel bp) { return false; }
	public override bool IsMatchable(BoardPanel bp) { return false; }
	public override bool IsStealable(BoardPanel bp) { return false; }
	public override bool IsSwitchable(BoardPanel bp) { return false; }
	public override bool IsDestroyable(BoardPanel bp) { return false; }
	public override bool IsSplashHitable(BoardPanel bp) { return false; }
	public override bool IsDestroyablePiece(BoardPanel bp) { return false; }
	#endregion
}
