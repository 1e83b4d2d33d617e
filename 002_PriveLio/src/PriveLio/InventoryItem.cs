/*
 * One kind of item in the wallet and how many the player holds.
 */
namespace PriveLio
{
	public class InventoryItem
	{
		public string id;
		public int count;
	}
}
