using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as its own process with a fresh HOME (or a given one), types the commands and
/// returns everything it printed.
/// </summary>
public static class GameProcess
{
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
