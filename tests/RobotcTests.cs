using UnityEngine;
using Xunit;

public class RobotcTests : RobotTest
{
	[Fact]
	public void ProgramStartsPausesAndStops()
	{
		Level("Clawbot IQ");
		// Running before connecting leaves the emulator disconnected.
		Run("robotc run");
		Assert.Equal(TEmulatorState.Disconnected, RobotCControl.state);
		Run("robotc connect", "robotc run");
		Assert.Contains("robotc: Running, platform desktop", output.ToString());
		// Start resumes a paused program, and a second Start stops it.
		Run("robotc pause", "button Start");
		Assert.Equal(TEmulatorState.Running, RobotCControl.state);
		Run("button Start");
		Assert.Equal(TEmulatorState.Stopped, RobotCControl.state);
	}

	// A download restarts the level unless the controller is told not to; the joystick's Back always does
	[Theory]
	[InlineData("robotc download", true, true)]
	[InlineData("robotc download", false, false)]
	[InlineData("button Back", false, true)]
	public void LevelRestarts(string command, bool resetOnDownload, bool restarts)
	{
		Level("Clawbot IQ");
		((RobotCControl)Object.FindObjectOfType(typeof(RobotCControl))).resetLevelOnProgramDownload = resetOnDownload;
		Run("robotc connect", "robotc run", "move Clawbot 0.2 0 0", command);
		// The robot was moved to x 0.2, and a restart puts it back at a start with x below 0. The
		// program ends stopped in every case.
		Assert.Equal(restarts, Robot().transform.position.x < 0);
		Assert.Equal(TEmulatorState.Stopped, RobotCControl.state);
	}

	// StartProgram shows it while disconnected; the joystick's Start calls StartProgram only when paused, that is connected
	[Fact]
	public void StartWithoutRobotcShowsThePopupUntilItRuns()
	{
		Level("Clawbot IQ");
		RobotCControl.StartProgram();
		// One step lets the popup be drawn.
		commands.Step(1);
		Assert.NotNull(Find(s => s.image == "noRobotCWindow"));
		Run("robotc connect", "robotc run");
		Assert.Null(Find(s => s.image == "noRobotCWindow"));
	}

	[Fact]
	public void PlatformChangeLeavesTheLevel()
	{
		Level("Clawbot IQ");
		// A platform change sends the game back to the Menu scene.
		Run("robotc platform PC");
		Assert.Equal("Menu", Scenes.Names[Application.loadedLevel]);
	}
}
