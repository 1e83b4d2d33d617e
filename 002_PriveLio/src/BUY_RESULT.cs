/// <summary>
/// Result of the buy popup: the item was bought, or the popup was closed without buying.
/// </summary>
public enum BUY_RESULT
{
	BUY,
	CANCLE,
}
