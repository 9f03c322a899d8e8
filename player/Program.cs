using System;

/// <summary>
/// player [SCENE] [AB_flag ...]: starts at SCENE (default sZero) with the named A/B flags on, then runs
/// the commands typed on standard input, one a line. SAVE_DIR, when set, is the folder of the saves.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string scene = args.Length > 0 && !args[0].StartsWith("AB_") ? args[0] : "sZero";
		Player player = new Player(Array.FindAll(args, a => a.StartsWith("AB_")), Environment.GetEnvironmentVariable("SAVE_DIR"));
		player.Start(scene);
		string line;
		while ((line = Console.ReadLine()) != null)
			player.Run(line);
	}
}
