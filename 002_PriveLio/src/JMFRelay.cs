/*
 * The play scene's event hub. Each event is a public static delegate that listeners add
 * themselves to (and may test for null); each Fire method calls it when someone listens. The
 * lower-case onChangeRemain methods fire the same events as the upper-case fields.
 */
using System;

/// <summary>
/// Listeners subscribe with +=; the delegates are public fields, so an assignment with = replaces
/// every listener already added, and any code can also invoke one directly without its Fire method.
/// </summary>
public static class JMFRelay
{
	#region GAME FLOW
	public static Action OnGameReady;
	public static Action OnGameStart;
	public static Action OnPlayerMove;
	public static Action OnBoardStable;
	public static Action OnShuffle;
	public static Action OnStartBonus;
	/// <summary>
	/// A Func and not an Action, so listeners return an int. With several listeners, a multicast
	/// call yields only the last one's result, and FireOnGameOver drops even that.
	/// </summary>
	public static Func<bool, int, int, int> OnGameOver;
	/// <summary>
	/// Score is a long, unlike the int counts below, so totals past int's range still reach
	/// listeners.
	/// </summary>
	public static Action<long> OnChangeScore;
	public static Action<int> OnChangeRemainMove;
	public static Action<int> OnIncreaseCombo;
	public static Action<int> OnFinishCombo;
	public static Action<int> OnAchieveStar;
	/// <summary>
	/// Passes the boss's health together with the colour of the match that changed it.
	/// </summary>
	public static Action<int, int> OnChangeBossHealth;
	public static Action<Point> OnClickPanel;
	public static Action<Point> OnClickPiece;

	/// <summary>
	/// Each Fire reads the field twice, once to test it and once to call it. Invoking a null
	/// delegate throws a NullReferenceException, so with no listener the call is skipped and
	/// nothing happens.
	/// </summary>
	public static void FireOnGameReady() { if (OnGameReady != null) OnGameReady(); }
	public static void FireOnGameStart() { if (OnGameStart != null) OnGameStart(); }
	public static void FireOnPlayerMove() { if (OnPlayerMove != null) OnPlayerMove(); }
	public static void FireOnBoardStable() { if (OnBoardStable != null) OnBoardStable(); }
	public static void FireOnShuffle() { if (OnShuffle != null) OnShuffle(); }
	public static void FireOnStartBonus() { if (OnStartBonus != null) OnStartBonus(); }
	/// <summary>
	/// The arguments go in the order of the Func's first three type parameters, isWin then grade
	/// then score.
	/// </summary>
	public static void FireOnGameOver(bool isWin, int grade, int score) { if (OnGameOver != null) OnGameOver(isWin, grade, score); }
	public static void FireOnChangeScore(long score) { if (OnChangeScore != null) OnChangeScore(score); }
	public static void FireOnChangeRemainMove(int remain) { if (OnChangeRemainMove != null) OnChangeRemainMove(remain); }
	public static void FireOnIncreaseCombo(int combo) { if (OnIncreaseCombo != null) OnIncreaseCombo(combo); }
	public static void FireOnFinishCombo(int combo) { if (OnFinishCombo != null) OnFinishCombo(combo); }
	public static void FireOnChangeBossHealth(int health, int matchColor) { if (OnChangeBossHealth != null) OnChangeBossHealth(health, matchColor); }
	public static void FireOnClickPanel(Point pt) { if (OnClickPanel != null) OnClickPanel(pt); }
	public static void FireOnClickPiece(Point pt) { if (OnClickPiece != null) OnClickPiece(pt); }
	#endregion

	#region MISSION
	/// <summary>
	/// The display variants are separate delegates from their plain twins (Shade has only this
	/// one), so firing one never reaches listeners of the other.
	/// </summary>
	public static Action OnChangeRemainShadeForDisplay;
	public static Action<int> OnChangeRemainCaramel;
	public static Action<int> OnChangeRemainCage;
	public static Action<int> OnChangeRemainSnow;
	public static Action<int> OnChangeRemainIcing;
	public static Action<int> OnChangeRemainTimeBomb;
	public static Action<int> OnChangeRemainMystery;
	public static Action<int> OnChangeRemainCake;
	public static Action<int> OnChangeRemainBurstCake;
	public static Action<int> OnChangeRemainChameleon;
	public static Action<int> OnChangeRemainPie;
	public static Action<int> OnChangeRemainGold;
	public static Action<int> OnChangeRemainPuzzle;
	public static Action<int> OnChangeRemainPenguin;
	public static Action<int> OnChangeRemainPenguinForDisplay;
	public static Action<int> OnChangeRemainCocoaMarshmallow;
	public static Action<int> OnChangeRemainTwotwo;
	/// <summary>
	/// The BLOCKER_TYPE tells listeners which of the four blocker kinds was collected, and the int
	/// is the count still left.
	/// </summary>
	public static Action<BLOCKER_TYPE, int> OnCollectBlocker;
	public static Action<BLOCKER_TYPE, int> OnCollectBlockerForDisplay;
	public static Action<SINKER_TYPE, int> OnCollectTreasure;
	public static Action<SINKER_TYPE, int> OnCollectTreasureForDisplay;
	public static Action<int, int> OnCollectJewel;
	public static Action<SJ_COMBINE_TYPE, int> OnCollectSpecialJewel;

	public static void FireOnChangeRemainShadeForDisplay() { if (OnChangeRemainShadeForDisplay != null) OnChangeRemainShadeForDisplay(); }
	public static void FireOnChangeRemainCaramel(int remain) { Fire(OnChangeRemainCaramel, remain); }
	/// <summary>
	/// ColorIcingPanel calls this from its gain animation's callback. It passes the count it took
	/// when the cell broke: the icing total then, minus one for the breaking cell.
	/// </summary>
	public static void FireOnChangeRemainIcing(int remain) { Fire(OnChangeRemainIcing, remain); }
	public static void FireOnChangeRemainTimeBomb(int remain) { Fire(OnChangeRemainTimeBomb, remain); }
	public static void FireOnChangeRemainCake(int remain) { Fire(OnChangeRemainCake, remain); }
	public static void FireOnChangeRemainBurstCake(int remain) { Fire(OnChangeRemainBurstCake, remain); }
	public static void FireOnChangeRemainChameleon(int remain) { Fire(OnChangeRemainChameleon, remain); }
	public static void FireOnChangeRemainPie(int remain) { Fire(OnChangeRemainPie, remain); }
	public static void FireOnChangeRemainGold(int remain) { Fire(OnChangeRemainGold, remain); }
	public static void FireOnChangeRemainPuzzle(int remain) { Fire(OnChangeRemainPuzzle, remain); }
	public static void FireOnChangeRemainPenguin(int remain) { Fire(OnChangeRemainPenguin, remain); }
	public static void FireOnChangeRemainPenguinForDisplay(int remain) { Fire(OnChangeRemainPenguinForDisplay, remain); }
	public static void onChangeRemainCage(int remain) { Fire(OnChangeRemainCage, remain); }
	public static void onChangeRemainSnow(int remain) { Fire(OnChangeRemainSnow, remain); }
	public static void onChangeRemainMystery(int remain) { Fire(OnChangeRemainMystery, remain); }
	public static void onChangeRemainCocoaMarshmallow(int remain) { Fire(OnChangeRemainCocoaMarshmallow, remain); }
	public static void onChangeRemainTwotwo(int remain) { Fire(OnChangeRemainTwotwo, remain); }
	/// <summary>
	/// Collect events carry the kind collected and the count still remaining; the display variant
	/// has its own listeners.
	/// </summary>
	public static void FireOnCollectBlocker(BLOCKER_TYPE type, int remain) { if (OnCollectBlocker != null) OnCollectBlocker(type, remain); }
	public static void FireOnCollectBlockerForDisplay(BLOCKER_TYPE type, int remain) { if (OnCollectBlockerForDisplay != null) OnCollectBlockerForDisplay(type, remain); }
	public static void FireOnCollectTreasure(SINKER_TYPE type, int remain) { if (OnCollectTreasure != null) OnCollectTreasure(type, remain); }
	public static void FireOnCollectTreasureForDisplay(SINKER_TYPE type, int remain) { if (OnCollectTreasureForDisplay != null) OnCollectTreasureForDisplay(type, remain); }
	/// <summary>
	/// The jewel's colour index comes first and the remaining count second, the same order as the
	/// delegate's type arguments.
	/// </summary>
	public static void FireOnCollectJewel(int colorIndex, int remain) { if (OnCollectJewel != null) OnCollectJewel(colorIndex, remain); }
	public static void FireOnCollectSpecialJewel(SJ_COMBINE_TYPE type, int remain) { if (OnCollectSpecialJewel != null) OnCollectSpecialJewel(type, remain); }

	/// <summary>
	/// The delegate is passed by value, so the null test and the call both see the same reference.
	/// A listener removed from the field in between does not turn this call into a null call.
	/// </summary>
	static void Fire(Action<int> handler, int remain)
	{
		if (handler != null) handler(remain);
	}
	#endregion
}
