/*
 * Stands in for the Unity player: the console host that starts the game. It reads one command a
 * line from the script file given as the argument, or from stdin, and prints what each printed.
 *     dotnet run --project stubs/Player [-- script.txt]
 */
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var session = new Session();
			Console.Write(session.Start());
			bool echo = args.Length > 0 || Console.IsInputRedirected;
			using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
			{
				string line;
				while (!session.Quit && (line = input.ReadLine()) != null)
				{
					if (echo && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
					Console.Write(session.Run(line));
				}
			}
			return 0;
		}
	}
}
