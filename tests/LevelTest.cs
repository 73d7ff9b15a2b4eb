// The tests of the challenges, playgrounds, games, recording and toolkit: a level started as the menus start it
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class LevelTest : GameTest
{
	// The level, robot and start point chosen, the level's scene loaded and its tutorial closed
	protected void Play(string level, string startPoint = "sp1", string robot = "Clawbot IQ")
	{
		Desktop();
		// The robot is looked up after Desktop, because the list depends on the platform. The
		// start point is looked up in the level just set.
		LevelInfo.current = ProductInfo.current.levels.Lookup(level);
		RobotInfo.current = RobotInfo.List.Lookup(robot);
		LevelInfo.currentStartingPoint = LevelInfo.current.startpoints.Lookup(startPoint);
		Load(((ResourceScene)LevelInfo.current.scene).name);
		// Closes the tutorial so that nothing covers the level.
		Run("click CloseButton");
	}

	protected static ChallengeManager Manager()
	{
		return (ChallengeManager)Object.FindObjectOfType(typeof(ChallengeManager));
	}

	protected static GameObject Robot()
	{
		// Read on each call, because a reset or a switch replaces the robot object.
		return Manager().currentRobot;
	}

	// Moves the robot on the floor, as the Player's move command does
	protected void Move(string x, string z)
	{
		// y 0.01 sets the robot just above the floor.
		Run("move " + Robot().name + " " + x + " 0.01 " + z);
	}

	// Centred on the place and resting on it
	protected static void AssertOn(string place, GameObject go)
	{
		Vector3 at = GameObject.Find(place).transform.position;
		Vector3 offset = go.transform.position - at;
		// Only x and z must match within 0.01. The height is checked on the collider's bottom
		// instead.
		offset.y = 0;
		Assert.True(offset.magnitude < 0.01f, go.name + " is not on " + place);
		Assert.Equal(at.y, go.CalculateColliderBounds().min.y, 3);
	}

	protected static string[] Earned()
	{
		return Session.current.GetAchievements().Where(a => a.passed).Select(a => a.slug).ToArray();
	}

	protected static string Label(string style)
	{
		return Find(s => s.style == style).text;
	}

	protected static string Scene()
	{
		return Scenes.Names[Application.loadedLevel];
	}

	protected void SignInCS2N(string scores = "")
	{
		File.WriteAllText(Path.Combine(folder, "cs2n.xml"),
			"<cs2n><user name=\"jdoe\" password=\"secret\" first=\"Jane\" last=\"Doe\">" + scores + "</user></cs2n>");
		Session.current = new CS2N();
		// If the callback runs, a failed login fails the test.
		Session.current.Login("jdoe", "secret", delegate(LoginResult result) { Assert.Equal(LoginResult.SUCCESS, result); });
	}

	// Each switch of the robot away from the start tiles costs a touch penalty, so enough of them use up the clock
	protected void UseUpClock(int switches)
	{
		for (int i = 0; i < switches; i++)
		{
			// (0, 0) is off the start tiles, so every switch costs the penalty.
			Move("0", "0");
			Run("click switchBtnStyle", "click SWITCH");
		}
	}

	// The claw takes Red Block 2, the robot goes onto sp1's tile and is switched: the block is set down centred on that tile
	protected void SwitchHoldingABlockOnTheStartTile(string level)
	{
		Play(level);
		Run("robotc connect", "robotc run");
		Move("-0.35", "-0.6");
		Run("robotc motor 10 100", "frames 20");
		// (-0.3, -0.9) is sp1's tile, which the block's asserted position confirms.
		Move("-0.3", "-0.9");
		Run("click switchBtnStyle", "click SWITCH");
		Vector3 block = GameObject.Find("Red Block 2").transform.position;
		Assert.Equal(-0.3f, block.x, 3);
		Assert.Equal(-0.9f, block.z, 3);
	}
}
