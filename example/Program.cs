// The start: runs a scene or level and reads host commands (see Host) from a file or standard input.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// dotnet run --project example -- [scene or level name] [commands file] [--seed N] [--prefs folder]
/// (PlayerPrefs are kept in ./PlayerPrefs unless --prefs names another folder.)
/// Each command line is echoed with "> " before what it printed, so the output reads as a transcript.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		List<string> positional = new List<string>();
		int seed = 1;
		string prefs = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--seed" && i + 1 < args.Length)
				seed = int.Parse(args[++i]);
			else if (args[i] == "--prefs" && i + 1 < args.Length)
				prefs = args[++i];
			else
				positional.Add(args[i]);
		}
		string scene = positional.Count > 0 ? positional[0] : Scenes.Boot;
		TextReader input = positional.Count > 1 ? new StreamReader(positional[1]) : Console.In;

		Console.Write(Host.Start(scene, prefs, seed));
		if (Engine.QuitRequested)
		{
			Console.WriteLine("(the application quit: Application.Quit was called)");
			return 0;
		}
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			if (line == "quit")
				break;
			Console.Write(Host.Do(line));
			if (Engine.QuitRequested)
			{
				Console.WriteLine("(the application quit: Application.Quit was called)");
				break;
			}
		}
		return 0;
	}
}
