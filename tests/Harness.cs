using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as its own process with a fresh HOME (or a given one), types the commands and
/// returns everything it printed.
/// </summary>
public static class GameProcess
{
	/// <summary>From the main menu: open level 1's start menu.</summary>
	public const string openLevel1 = "click FooterMenu/Play;click Levels/Slot1/level;";
	/// <summary>On a level's start menu: start the level.</summary>
	public const string pressStart = "click startButton;wait 0.1;";
	/// <summary>In a started level 1: drive straight into the parking lot and stop there (a win in 5.03 s).</summary>
	public const string parkLevel1 = "press Gas;wait 3.8;release Gas;press Brake;wait 3;";
	public const string startLevel1 = openLevel1 + pressStart;
	public const string winLevel1 = startLevel1 + parkLevel1;

	/// <summary>
	/// What each "show" printed, in order (what came before the first "show" is left out).
	/// </summary>
	public static string[] shows(string output) {
		return output.Split("> show").Skip(1).ToArray();
	}

	/// <summary>
	/// The first line of a show that starts with the given text.
	/// </summary>
	public static string line(string show, string start) {
		return show.Split('\n').First(l => l.TrimStart().StartsWith(start));
	}

	public static string NewHome() {
		string home = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(home);
		return home;
	}

	public static string Run(string commands, string options = "", string home = null, string lang = "en_US.UTF-8") {
		var info = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\" " + options) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
		};
		info.Environment["HOME"] = home ?? NewHome();
		info.Environment["LANG"] = lang;
		using (var process = Process.Start(info)) {
			var error = process.StandardError.ReadToEndAsync();
			process.StandardInput.Write(commands.Replace(";", "\n") + "\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			Assert.True(process.WaitForExit(120000), "the game did not end");
			return output + error.Result;
		}
	}
}

/// <summary>
/// The example's scene built once inside the test process, for the rules that need the stand-ins'
/// switches; each call types one command and returns what it printed.
/// </summary>
public static class InProcess
{
	static readonly bool started = start();

	static bool start() {
		Environment.SetEnvironmentVariable("HOME", GameProcess.NewHome());
		Prefabs.register();
		Scene.build(false);
		Program.frames(3);
		return true;
	}

	/// <summary>
	/// Starts the in-process scene if needed and goes back to its main menu.
	/// </summary>
	public static void toMainMenu() {
		Do("show");
		GameSession.menuController.showMainMenu(true);
		Do("show");
	}

	public static string Do(string commands) {
		Assert.True(started);
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try {
			foreach (string line in commands.Split(';')) {
				Program.command(line.Trim());
				Program.frames(1);
			}
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
