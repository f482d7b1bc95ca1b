// Stand-in host doing the Unity player's part: the program. An optional first argument seeds the
// random numbers; then it starts the scene and runs the commands read from standard input, one a
// line, until `quit`, the end of input, or the game quitting (Application.Quit).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int seed;
		if (args.Length > 0 && int.TryParse(args[0], out seed)) UnityEngine.Random.InitState(seed);
		Host.start();
		// Input from a file or pipe is echoed, so the output reads as a transcript.
		bool echo = Console.IsInputRedirected;
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (echo && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
			string output = Host.execute(line);
			if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
		}
		if (Application.quitRequested) Console.WriteLine("(the game quit)");
		return 0;
	}
}
