using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// RBC reads the process's own command line, which a test cannot set: these launch the Player with the game's arguments
public class LaunchTests : GameTest
{
	[Theory]
	[InlineData("clawbot_deluxe basic_movement2 sp2 autoloadgame", "scene: Training",
		"selected: Clawbot IQ - Deluxe / BASIC MOVEMENT 2 / sp2", "robot: Clawbot IQ - Deluxe(Clone) at (0.3, 0.0, -0.9)")]
	[InlineData("omniplow beltway sp1", "scene: Splash", "selected: Omniplow IQ / BELTWAY - UNLIMITED / sp1")]
	public void ArgumentsChooseRobotLevelAndStartPoint(string arguments, params string[] shown)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		// the Player keeps its persistent files in this folder
		start.Environment["XDG_DATA_HOME"] = folder;
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		// Split on single spaces, so each word becomes its own argument.
		foreach (string argument in arguments.Split(' '))
			start.ArgumentList.Add(argument);
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		string[] lines;
		using (Process player = Process.Start(start))
		{
			// quit goes in before the output is read, so the Player exits and ReadToEnd can
			// return.
			player.StandardInput.WriteLine("quit");
			lines = player.StandardOutput.ReadToEnd().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			player.WaitForExit();
		}
		// Only these lines must appear, in any order, among the rest.
		Assert.All(shown, line => Assert.Contains(line, lines));
	}
}
