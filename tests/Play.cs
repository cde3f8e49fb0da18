using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game the way the host does: a new game, then commands typed as a player and the server would.
static class Play
{
	static string Root()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	// A new game and the README's login, up to the main screen (the example's shows and money change left out);
	// edit changes its lines.
	public static void Login(Func<string, string> edit = null)
	{
		Host.Start();
		Run(File.ReadLines(Path.Combine(Root(), "stubs/Host/examples/login.txt")).TakeWhile(l => !l.StartsWith("wait")).Select(edit ?? (l => l)).ToArray());
		Run("wait 1");
	}

	// Runs commands; returns what the game printed.
	public static string Run(params string[] lines)
	{
		TextWriter before = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { foreach (string line in lines) Host.Execute(line); }
		finally { Console.SetOut(before); }
		return output.ToString();
	}

	public static string Text(string path)
	{
		return Engine.Find(path).GetComponent<Text>().text;
	}
}
