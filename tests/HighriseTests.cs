using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HighriseTests : LevelTest
{
	[Fact]
	public void MatchScoresAndSubmitsToCS2N()
	{
		SignInCS2N();
		Play("CS2N COMPETITION");
		Assert.Equal("1:00", Label("timerStyle"));
		// Two blocks in the scoring zone give 2.
		Run("move Green Block 1 0 0.05 0.3", "move Blue Block 1 0.1 0.05 0.3");
		Assert.Equal("2", Label("scoreStyle"));
		// With 0.02 s a frame, as FiltersSmoothTheirInput implies, 3000 frames are 60 s, the whole
		// clock.
		Run("robotc connect", "robotc run", "frames 3000");
		Assert.Equal("0:00", Label("timerStyle"));
		Assert.True(Shows("You scored 2 points"));
		Run("click submitScoreButton");
		Assert.True(Printed("open: http://www.cs2n.org/competitions/vex-highrise-skills-2014-15/submit"));
		// The submitted score ends up in cs2n.xml in the test's folder.
		Assert.Contains("value=\"2\"", File.ReadAllText(Path.Combine(folder, "cs2n.xml")));
	}

	[Fact]
	public void ClockRunsWhileTheProgramRuns()
	{
		Play("ROBOT SKILLS");
		// The clock does not run before the program starts.
		Run("frames 100");
		Assert.Equal("1:00", Label("timerStyle"));
		// 125 frames are 2.5 s, and 60 - 2.5 shows as 0:57.
		Run("robotc connect", "robotc run", "frames 125");
		Assert.Equal("0:57", Label("timerStyle"));
		// A paused program stops the clock.
		Run("robotc pause", "frames 100");
		Assert.Equal("0:57", Label("timerStyle"));
	}

	[Theory]
	[InlineData("PROGRAMMING SKILLS", TEmulatorState.Paused)]
	[InlineData("ROBOT SKILLS", TEmulatorState.Running)]
	public void ProgrammingSkillsRefusesJoysticks(string level, TEmulatorState state)
	{
		Play(level);
		Run("robotc connect", "robotc run", "joystick Logitech");
		Assert.Equal(state, BinderData.EmulatorState);
		// The no-joysticks image shows only when the joystick paused the emulator.
		Assert.Equal(state == TEmulatorState.Paused, Find(s => s.image == "noJoysticksImage") != null);
	}

	// The autoloader holds a red block at its place and gives another once that is taken away; a block off the table
	// is put back on it
	[Fact]
	public void AutoloaderAndBoundsKeepBlocksInPlay()
	{
		Play("ROBOT SKILLS");
		Vector3 loader = GameObject.Find("Autoloader").transform.position;
		// A red block set down near the autoloader is held exactly at its position.
		Run("move Red Block(Clone) 0.4 0.025 -0.5");
		Assert.Equal(loader, GameObject.Find("Red Block(Clone)").transform.position);
		// Taking the block away makes the loader give another clone, so two exist.
		Run("move Red Block(Clone) 0 0.05 0");
		Assert.Equal(2, Object.FindObjectsOfType<Block>().Count(b => b.name == "Red Block(Clone)"));
		// x = 1 is off the table, and the block is put back at x 0.6.
		Run("move Green Block 1 1 0.05 0");
		Assert.Equal(0.6f, GameObject.Find("Green Block 1").transform.position.x);
	}

	// A colour's blocks in the scoring zone count one more for each block the robot placed on its post; in programming
	// skills twice that while its post holds only blocks of its colour
	[Theory]
	[InlineData("ROBOT SKILLS", null, "1")]
	[InlineData("PROGRAMMING SKILLS", null, "2")]
	[InlineData("PROGRAMMING SKILLS", "green pushed", "1")]
	[InlineData("ROBOT SKILLS", "red placed", "2")]
	[InlineData("PROGRAMMING SKILLS", "red placed", "4")]
	public void ScoreMultipliers(string level, string onRedPost, string score)
	{
		// One red block scores 1. Programming skills doubles that to 2 while the red post is pure,
		// and a pushed green block undoes it. A placed red block adds 1: 2, doubled to 4.
		Play(level);
		Run("move Red Block 1 0 0.05 0.3");
		if (onRedPost == "green pushed")
			Run("move Green Block 1 -0.4 0.05 0.7");
		// the claw takes Red Block 2 and carries it onto the red post
		if (onRedPost == "red placed")
			Run("robotc connect", "robotc run", "move Clawbot -0.35 0.01 -0.6", "robotc motor 10 100", "frames 20", "move Clawbot -0.4 0.01 0.51");
		Assert.Equal(score, Label("scoreStyle"));
	}

	[Fact]
	public void TwelvePointsInProgrammingSkillsEarnTheCheckpoint()
	{
		Session.current = new GuestSession();
		Play("PROGRAMMING SKILLS");
		Run("move Red Block 1 -0.1 0.05 0.25", "move Red Block 2 -0.1 0.05 0.35", "move Green Block 1 0 0.05 0.25",
			"move Green Block 2 0 0.05 0.35", "move Blue Block 1 0.1 0.05 0.25");
		// Five blocks at 2 each in programming skills make 10, short of the 12 the checkpoint
		// needs.
		Assert.Equal("10", Label("scoreStyle"));
		Assert.Empty(Earned());
		Run("move Blue Block 2 0.1 0.05 0.35");
		Assert.Equal("12", Label("scoreStyle"));
		Assert.Equal(new string[] { "RVW-IQHR-1-PSKILLS-1" }, Earned());
	}

	// Switching the robot off the start tiles costs 10 s (20 s on the beltway); on them it is free
	[Theory]
	[InlineData("ROBOT SKILLS", "-0.3", "-0.9", "1:00")]
	[InlineData("ROBOT SKILLS", "0", "0", "0:50")]
	[InlineData("BELTWAY - 2 MINUTES", "0.3", "-0.9", "2:00")]
	[InlineData("BELTWAY - 2 MINUTES", "0", "0", "1:40")]
	public void SwitchingRobotCostsTouchPenalty(string level, string x, string z, string clock)
	{
		Play(level);
		Move(x, z);
		Run("click switchBtnStyle", "click CLAMPBOT IQ", "click SWITCH");
		// The new robot is a clone set on sp1 whatever the old one's position.
		Assert.Equal("Clampbot IQ(Clone)", Robot().name);
		AssertOn("sp1", Robot());
		Assert.Equal(clock, Label("timerStyle"));
	}

	// On a start tile, what the claw holds is set down centred on that tile
	[Fact]
	public void SwitchOnTheStartTileSetsHeldBlocksOnIt()
	{
		SwitchHoldingABlockOnTheStartTile("ROBOT SKILLS");
	}

	[Theory]
	[InlineData(null, true, "Login to submit.")]
	[InlineData("<score competition=\"vex-highrise-skills-2014-15\" value=\"10\"/>", true, "High score is 10")]
	[InlineData("", false, "Could not connect to CS2N.")]
	public void EndOfMatchMessages(string scores, bool reachable, string message)
	{
		// null stays signed out. An empty string signs in with no high score.
		if (scores != null)
			SignInCS2N(scores);
		if (!reachable)
			File.Delete(Path.Combine(folder, "cs2n.xml"));
		Play("CS2N COMPETITION");
		Run("move Red Block 1 0 0.05 0.3");
		// Six switches at 10 s each run the 1:00 clock to 0:00 and end the match.
		UseUpClock(6);
		Assert.True(Shows("You scored 1 points"));
		Assert.True(Shows(message));
	}
}
