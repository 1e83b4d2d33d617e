/*
 * The panel model of one cell: which panel kind lies there, its durability, colour and info, and
 * the views drawn for it from the pool: the default tile behind the piece and the kind's own skin
 * in front of or behind it. Panel.cs is the view; every rule is asked of the kind's
 * PanelDefinition, which one instance serves for every cell of that kind.
 */
using System;
using UnityEngine;
using DG.Tweening;
using PriveLio.Diagnostics;

public class BoardPanel
{
	public enum TYPE { DEFAULT, FRONT, BACK }

	public object info;
	public PANELTYPE _myType;

	readonly GameObject[] layers = new GameObject[3];

	public BoardPanel(Board owner)
	{
		Owner = owner;
	}

	#region PROPERTIES
	public Board Owner { get; private set; }
	public PanelDefinition PND { get; private set; }
	public int Durability { get; set; }
	public int ColorIndex { get; private set; }

	/// <summary>
	/// The kind's own view, drawn in front of the piece or behind it.
	/// </summary>
	public GameObject GO {
		get { return layers[(int)(PND != null && PND.isFront ? TYPE.FRONT : TYPE.BACK)]; }
	}

	public GameObject this[TYPE type] {
		get { return layers[(int)type]; }
	}
	#endregion

	#region RULES
	public bool IsSolid() { return PND != null && PND.IsSolid(this); }
	public bool IsFallable() { return PND != null && PND.IsFallable(this); }
	public bool IsFillable() { return PND != null && PND.IsFillable(this); }
	public bool IsMatchable() { return PND != null && PND.IsMatchable(this); }
	public bool IsStealable() { return PND != null && PND.IsStealable(this); }
	public bool IsSwitchable() { return PND != null && PND.IsSwitchable(this); }
	public bool IsDestroyable() { return PND != null && PND.IsDestroyable(this); }
	public bool IsSplashHitable() { return PND != null && PND.IsSplashHitable(this); }
	public bool IsDestroyablePiece() { return PND != null && PND.IsDestroyablePiece(this); }

	/// <summary>
	/// The view type of a kind: its PANELS name where PANELTYPE has the same, the three renamed
	/// ones, NONE for the kinds that have no view.
	/// </summary>
	public static PANELTYPE GetPanelType(PanelDefinition pnd)
	{
		string name = ((PANELS)Array.IndexOf(JMFUtils.GM.PanelTypes, pnd)).ToString();
		switch (name) {
		case "BASIC_BLOCK_CREATOR_PANEL":
			return PANELTYPE.CREATOR;
		case "HIDDEN_BLOCKER":
			return PANELTYPE.HIDDEN_BLOCK_COVER;
		case "WITCH":
			return PANELTYPE.BOSS_WITCH;
		}
		PANELTYPE type;
		return Enum.TryParse(name, out type) ? type : PANELTYPE.NONE;
	}
	#endregion

	#region CHANGES
	/// <summary>
	/// A new panel on the cell; a level cell with no strength given (durability below 0) gets one
	/// layer.
	/// </summary>
	public void Reset(PanelDefinition pnd, int durability, object info, int colorIndex)
	{
		PND = pnd;
		Durability = Mathf.Max(0, durability);
		this.info = info;
		ColorIndex = colorIndex;
		_myType = pnd == null ? PANELTYPE.NONE : GetPanelType(pnd);
		Invalidate();
	}

	/// <summary>
	/// One hit on the panel (force: even where the kind takes no hits): a panel out of durability
	/// is destroyed, scores and leaves a plain cell; otherwise it is redrawn one layer thinner.
	/// onComplete tells whether the panel took the hit, after the kind's hit effect.
	/// </summary>
	public void Destroy(bool isByMatch, bool force, int matchColor, Action<bool> onComplete = null)
	{
		if (PND == null || !(force || IsDestroyable() || IsSplashHitable())) {
			if (onComplete != null) onComplete(false);
			return;
		}
		float wait = PND.ShowHitEffect(this, matchColor);
		if (Durability >= 0) {
			Durability--;
		}
		if (Durability < 0) {
			PND.FireOnPanelDestroy(this);
			if (PND.destroyScore > 0) {
				Owner.GM.IncreaseScore(PND.destroyScore, Owner.PT, 6);
			}
			Owner.IsNeedDropCheck = true;
		} else {
			PND.FireOnHit(this);
		}
		Invalidate();
		if (onComplete == null) {
			return;
		}
		if (wait > 0f) {
			DOTween.Sequence().AppendInterval(wait).AppendCallback(() => onComplete(true)).Play();
		} else {
			onComplete(true);
		}
	}

	/// <summary>
	/// Redraws the views; a panel whose durability has run out becomes a plain cell first.
	/// </summary>
	public void Invalidate()
	{
		if (PND != null && Durability < 0 && !(PND is BasicPanel)) {
			PND = Owner.GM.GetPanelType<BasicPanel>();
			Durability = 0;
			info = null;
			ColorIndex = -1;
			_myType = GetPanelType(PND);
		}
		for (int i = 0; i < layers.Length; i++) {
			if (layers[i] != null) {
				BMPool.Abandon(layers[i]);
				layers[i] = null;
			}
		}
		if (PND == null) {
			return;
		}
		if (PND.hasDefaultPanel) {
			Panel tile = CreateView("Panel", 2f);
			tile.Init(PANELTYPE.DEFAULT_PANEL);
			tile.UpdateDefaultPanel(Owner.PT, Owner.dropDirection);
			layers[(int)TYPE.DEFAULT] = tile.gameObject;
		}
		if (!PND.hasNoSkin) {
			Panel skin = CreateView(PrefabName(_myType), PND.isFront ? -1f : 1f);
			skin.Init(_myType, Durability, ColorIndex, info);
			skin.UpdatePanel(info, this);
			if (skin is JamJar) (skin as JamJar).Reset(ColorIndex);
			layers[(int)(PND.isFront ? TYPE.FRONT : TYPE.BACK)] = skin.gameObject;
		}
	}

	Panel CreateView(string prefab, float z)
	{
		Panel view = BMPool.GetItem<Panel>(prefab, Owner.GM.transform);
		Debugger.Assert(view != null, "BoardPanel.CreateView : " + prefab + " has no Panel.");
		view.transform.localPosition = Owner.LocalPosition + Vector3.forward * z;
		view.PT.PT = Owner.PT;
		return view;
	}

	static string PrefabName(PANELTYPE type)
	{
		switch (type) {
		case PANELTYPE.FIVE_COLOR_BLOCKER:
			return "ColorPie5";
		case PANELTYPE.SIX_COLOR_BLOCKER:
			return "ColorPie6";
		case PANELTYPE.COLOR_BLOCK_COLLECTOR:
			return "JamJar";
		case PANELTYPE.HIDDEN_BLOCK_COVER:
			return "HiddenBlockCover";
		}
		return "Panel";
	}
	#endregion
}
