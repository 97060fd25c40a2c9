using System;
using System.IO;

// The console host: starts the game and plays the typed commands, one a line, until quit or the end of the input.
public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".runnergame", "prefs.txt");
		int seed = Environment.TickCount;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs")
				prefs = args[i + 1];
			else if (args[i] == "--seed")
				seed = int.Parse(args[i + 1]);
			else
			{
				Console.Error.WriteLine("usage: play [--prefs FILE] [--seed N]");
				return 2;
			}
		}
		string dir = Path.GetDirectoryName(Path.GetFullPath(prefs));
		Directory.CreateDirectory(dir);

		Game.Start(prefs, seed);
		Console.WriteLine("Ready. Commands: wait, click, press, slider, check, key, swipe, tilt, send, menu, pause, gui, show, quit.");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected && line.Trim().Length > 0)
				Console.WriteLine("> " + line);
			if (!Game.Execute(line, Console.Out))
				break;
		}
		return 0;
	}
}
