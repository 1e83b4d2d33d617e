/// <summary>
/// Plain data holders for piece and panel definitions: scores, behaviour flags, timing values and
/// image name lists. They have no logic; other code fills and reads their public fields.
/// </summary>
internal class PieceDefinitionModel
{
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
	public string[] imageNames;
}

internal class PanelDefinitionModel
{
	public bool isFront;
	public bool hasNoSkin;
	public bool hasDefaultPanel;
	public int destroyScore;
	public string[] imageNames;
}
