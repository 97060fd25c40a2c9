/*
 * Reads the options, makes the preferences file's folder, starts Game with that file and seed,
 * then passes each input line to Game.Execute, stopping once it returns false.
 */
using System;
using System.IO;

// The console host: starts the game and plays the typed commands, one a line, until quit or the end of the input.
public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".runnergame", "prefs.txt");
		int seed = Environment.TickCount;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
				prefs = args[++i];
			else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out seed))
				i++;
			else if (args[i] == "--stamina")
				GameScene.checkStamina = true;
			else
			{
				// An option missing its value, a non-numeric seed or any unknown word ends here
				// with exit code 2.
				Console.Error.WriteLine("usage: play [--prefs FILE] [--seed N] [--stamina]");
				return 2;
			}
		}
		// The full path comes first, so a bare name such as prefs.txt yields the current folder
		// rather than an empty directory name.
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
