/*
 * The billing side of the shop. IsRich: the player has paid ads off, the wallet holds "adsfree".
 */
namespace PriveLio.Store
{
	public static class UncleBill
	{
		public static bool IsRich
		{
			get { return Wallet.GetItemCount("adsfree") > 0; }
		}
	}
}
