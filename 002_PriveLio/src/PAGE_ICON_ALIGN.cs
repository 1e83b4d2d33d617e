/// <summary>
/// Choice of page icon placement. DISABLE is value 0 and so the default.
/// </summary>
public enum PAGE_ICON_ALIGN
{
	DISABLE,
	TOP,
	BOTTOM,
}
