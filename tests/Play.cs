using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through play's scene code in a fresh saves file and plays typed commands.
public static class Play
{
	public static string PrefsFile;

	public static void Start(int seed = 1, string prefsFile = null)
	{
		// Unless a file is passed, each start gets its own folder under the temp path, so saves
		// never carry over between tests; passing PrefsFile back restarts on the same saves.
		PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "runnergame-tests", Guid.NewGuid().ToString("N"), "prefs.txt");
		Directory.CreateDirectory(Path.GetDirectoryName(PrefsFile));
		Game.Start(PrefsFile, seed);
	}

	public static string Do(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands)
			Game.Execute(command, output);
		return output.ToString();
	}
}
