/*
 * Plays challenge levels the way the menus start them, moves the robot with Move, and checks the
 * windows drawn on the screen, the earned achievements, the emulator state and the loaded scene.
 * Tests that check badges set a GuestSession first. The others keep the NullSession that GameTest
 * installs, so only the challenge manager's own windows appear.
 */
using UnityEngine;
using Xunit;

public class ChallengeTests : LevelTest
{
	[Fact]
	public void CheckpointsAndEndZoneCompleteTheChallenge()
	{
		// A GuestSession records passed achievements, so Earned can list them.
		Session.current = new GuestSession();
		Play("BASIC MOVEMENT 1", "sp2");
		AssertOn("sp2", Robot());
		// Connecting and running the program puts the emulator in a running state; finishing the
		// challenge later leaves it Paused.
		Run("robotc connect", "robotc run");
		Move("0", "-0.3");
		Assert.True(Shows("Basic Movement 1: Checkpoint 1"));
		Move("0", "0.9");
		// Reaching the end zone before the second checkpoint shows the not-finished window instead
		// of completing.
		Assert.NotNull(Find(s => s.image == "notFinishedWindow"));
		Move("0", "0.3");
		Move("0", "0.9");
		Assert.True(Shows("Basic Movement 1: Complete"));
		// Two checkpoints and the completion each add one slug, in the order the session reports
		// them.
		Assert.Equal(new string[] { "RVW-IQHR-1-BM1-1", "RVW-IQHR-1-BM1-2", "RVW-IQHR-2-BM1-1" }, Earned());
		Assert.Equal(TEmulatorState.Paused, BinderData.EmulatorState);
		Run("click exitButtonStyle");
		Assert.Equal("Menu", Scene());
	}

	[Fact]
	public void ObstacleFailsTheChallengeUntilRetried()
	{
		Session.current = new GuestSession();
		Play("BASIC MOVEMENT 1");
		Run("robotc connect", "robotc run");
		// The point (-0.4, 0.3) lies on an obstacle, which fails the run and pauses the emulator.
		Move("-0.4", "0.3");
		Assert.True(Shows("You hit an Obstacle!"));
		Assert.Equal(TEmulatorState.Paused, BinderData.EmulatorState);
		// Moving onto the checkpoint after failing earns nothing until the challenge is retried.
		Move("0", "-0.3");
		Assert.Empty(Earned());
		Run("click retryButtonStyle");
		Assert.False(Shows("You hit an Obstacle!"));
		AssertOn("sp1", Robot());
		// Retry stops the program rather than running it again, and puts the robot back on sp1.
		Assert.Equal(TEmulatorState.Stopped, BinderData.EmulatorState);
		Move("0", "-0.3");
		Assert.Equal(new string[] { "RVW-IQHR-1-BM1-1" }, Earned());
	}

	// Signed out, no badge is earned: the manager's own success window shows, and a finished challenge cannot fail
	[Fact]
	public void FinishedChallengeShowsSuccessAndCannotFail()
	{
		// No session is set here, so the default NullSession from GameTest stays in place.
		Play("BASIC MOVEMENT 1");
		Move("0", "-0.3");
		Assert.NotNull(Find(s => s.image == "checkpointWindow"));
		Move("0", "0.3");
		Move("0", "0.9");
		Assert.NotNull(Find(s => s.style == "successWindowStyle"));
		Run("click continueButtonStyle");
		Assert.Null(Find(s => s.style == "successWindowStyle"));
		// The same obstacle spot used in the failing test, reached here after the challenge is
		// finished.
		Move("-0.4", "0.3");
		Assert.False(Shows("You hit an Obstacle!"));
	}

	[Fact]
	public void ResetRobotAndMenuButtons()
	{
		Play("BASIC MOVEMENT 1");
		GameObject first = Robot();
		Move("0.3", "0.6");
		Run("click RESET ROBOT");
		// Unity's bool conversion is false for a destroyed object, so the reset must build a new
		// robot instead of moving the old one.
		Assert.False(first);
		AssertOn("sp1", Robot());
		// recorded and shared as the first robot was
		Assert.NotNull(Robot().GetComponent<RobotSerializer>());
		Run("click MENU");
		Assert.Equal("Menu", Scene());
	}

	// The mastery badge plays its movie, then goes back to the menu
	[Fact]
	public void MasteryBadgeEndsInTheMenu()
	{
		Session.current = new GuestSession();
		Play("SEARCH AND RESCUE");
		Move("0", "-0.3");
		Move("0", "0.9");
		Assert.Contains("RVW-IQHR-3-SAR-1", Earned());
		// No click is needed: the mastery path reaches the menu on its own.
		Assert.Equal("Menu", Scene());
	}
}
