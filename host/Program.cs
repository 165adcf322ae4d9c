// The start: Unity's part for this game. It registers the game's scenes, loads the first one, runs the
// loop and reads the player's commands on standard input (README lists them).
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Scenes.Register();
			Commands.Load(args.Length > 0 ? args[0] : Scenes.Language);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!Commands.Run(line, Console.Out))
					break;
			}
			return 0;
		}
	}
}
