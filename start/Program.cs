// The start program: does the host's part that the engine would do. It builds the game's scene
// (Scene), runs the frames at a fixed step, turns typed commands into input and prints what the
// screen would show. Commands come from standard input; the README lists them.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main (string[] args)
	{
		configure(args);
		Scene.open();
		Host.runSeconds(0.5f);
		Host.log.WriteLine("ready (type help)");
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Commands.run(line))
				break;
		}
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>
	/// Settings: --prefs FILE (JIGSAW_PREFS), --seed N (JIGSAW_SEED), --data URL (JIGSAW_DATA),
	/// --key TEXT (JIGSAW_KEY), --platform NAME (JIGSAW_PLATFORM), --country CODE (JIGSAW_COUNTRY); a command-line value wins over the environment.
	/// </summary>
	public static void configure (string[] args)
	{
		PlayerPrefs.filePath = setting(args, "--prefs", "JIGSAW_PREFS", Path.Combine(Path.GetTempPath(), "jigsaw-prefs.txt"));
		UnityEngine.Random.seed = int.Parse(setting(args, "--seed", "JIGSAW_SEED", "1"), CultureInfo.InvariantCulture);
		Scene.dataBase = setting(args, "--data", "JIGSAW_DATA", Scene.dataBase);
		Scene.scoreKey = setting(args, "--key", "JIGSAW_KEY", Scene.scoreKey);
		Scene.country = setting(args, "--country", "JIGSAW_COUNTRY", Scene.country);
		Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), setting(args, "--platform", "JIGSAW_PLATFORM", Application.platform.ToString()), true);
	}

	static string setting (string[] args, string flag, string env, string fallback)
	{
		int i = Array.IndexOf(args, flag);
		if (i >= 0 && i + 1 < args.Length)
			return args[i + 1];
		return Environment.GetEnvironmentVariable(env) ?? fallback;
	}
}
