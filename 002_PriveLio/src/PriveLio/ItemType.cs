/*
 * Int-backed ItemType with Cash2Item as 0 and Action2Item as 1.
 */
namespace PriveLio
{
	public enum ItemType: int
	{
		Cash2Item = 0,
		Action2Item = 1
	}
}
