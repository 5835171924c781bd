// The start of MAG: loads a scene (default Main), then runs one typed command a line from standard input.
using System;

namespace MAG_Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Game.Start(args.Length > 0 ? args[0] : "Main", null);
			string line;
			while (!Game.Ended && (line = Console.ReadLine()) != null)
			{
				Game.Run(line);
			}
			return 0;
		}
	}
}
