/*
 * Base of every panel kind. One component per kind sits on GameManager's panel field and serves
 * every cell of that kind; its rules take the cell's BoardPanel, which a caller may leave null to
 * ask about the kind alone. DefaultValueSetter fills the fields.
 */
using UnityEngine;

public abstract class PanelDefinition : MonoBehaviour
{
	#region CONFIG
	public bool isFront;
	public bool hasNoSkin;
	public bool hasDefaultPanel;
	public int destroyScore;
	public string[] imageNames = new string[0];
	#endregion

	public GameManager GM { get { return JMFUtils.GM; } }

	#region implemented by every kind
	public abstract bool IsSolid(BoardPanel bp);
	public abstract bool IsFallable(BoardPanel bp);
	public abstract bool IsFillable(BoardPanel bp);
	public abstract bool IsMatchable(BoardPanel bp);
	public abstract bool IsStealable(BoardPanel bp);
	public abstract bool IsSwitchable(BoardPanel bp);
	public abstract bool IsDestroyable(BoardPanel bp);
	public abstract bool IsSplashHitable(BoardPanel bp);
	public abstract bool IsDestroyablePiece(BoardPanel bp);
	#endregion

	#region HOOKS
	/// <summary>
	/// The cell's info read from the level's text for it; none by default.
	/// </summary>
	public virtual object ConvertToPanelInfo(string data)
	{
		return null;
	}

	/// <summary>
	/// Shows a hit; returns the seconds it takes.
	/// </summary>
	public virtual float ShowHitEffect(BoardPanel bp, int matchColor)
	{
		return 0f;
	}

	protected virtual void OnHit(BoardPanel bp)
	{
	}

	protected virtual void OnPanelDestroy(BoardPanel bp)
	{
	}

	public void FireOnHit(BoardPanel bp)
	{
		OnHit(bp);
	}

	public void FireOnPanelDestroy(BoardPanel bp)
	{
		OnPanelDestroy(bp);
	}
	#endregion
}
