// Stand-in for the Unity player: the console host that starts the game.
namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			return 0;
		}
	}
}
