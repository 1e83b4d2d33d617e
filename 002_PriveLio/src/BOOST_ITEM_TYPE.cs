/// <summary>
/// Items sold in the buy popup, in the order of its price and count tables; the lower-case name is
/// the wallet id.
/// </summary>
public enum BOOST_ITEM_TYPE
{
	HAMMER,
	HONEY_BRUSH,
	HONEY_STICK,
	MAGIC_WAND,
	CHANGE_LOLLIPOP,
	MYSTIC_POWDER,
	RAINBOW,
	EXTRA_MOVE,
	BOMB_LOLLIPOP,
}
