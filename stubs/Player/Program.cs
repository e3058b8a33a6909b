// Stand-in for the Unity player: the console that starts the headless app and game (see HeadlessPlayer),
// prints the game's log and the board, and reads the player's taps.
using System;

namespace Alsanor.Player
{
	public static class Program
	{
		/// <summary>
		/// Usage: Player [world index] [level index], from a folder two levels below the root (the configs are
		/// read from ../../configs). Reads "tap &lt;cell index&gt;" lines; two taps on neighbouring cells swap them.
		/// </summary>
		public static int Main(string[] args)
		{
			var player = new HeadlessPlayer(args.Length > 0 ? int.Parse(args[0]) : 0, args.Length > 1 ? int.Parse(args[1]) : 0);
			while (player.RunUntilInput())
			{
				Console.Write(player.Board());
				Console.Write("> ");
				string line = Console.ReadLine();
				if (line == null)
				{
					return 0;
				}
				var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				int index;
				if (words.Length == 2 && words[0] == "tap" && int.TryParse(words[1], out index))
				{
					player.Tap(index);
				}
				else
				{
					Console.WriteLine("tap <cell index>");
				}
			}
			Console.WriteLine("The level is over.");
			return 0;
		}
	}
}
