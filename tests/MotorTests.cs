/*
 * Exercises the robot's motors through commands that act as a connected program: connect, run, set
 * a channel's power and mode, then step frames and read joint positions and sensor cells. Motor()
 * and Sensor() come from RobotTest, and Sensor parses the printed sensor dump, so a motor's angle
 * can be set against its encoder count. Several tests check that a mode falls back to plain power
 * mode once its goal is reached or its input is refused.
 */
using UnityEngine;
using Xunit;

public class MotorTests : RobotTest
{
	[Fact]
	public void BinderPowerTurnsTheWheelWhileTheProgramRuns()
	{
		Level("Clawbot IQ - Deluxe");
		Run("robotc connect", "robotc motor 0 100", "frames 10");
		// Power is set while the program is only connected, so the wheel hasn't moved yet.
		Assert.Equal(0, Motor("leftMotor").Position);
		Run("robotc run", "frames 10");
		float angle = Motor("leftMotor").Position;
		Assert.InRange(angle, 100, 180);
		// Here the encoder cell reads the motor's degrees rounded, one count per degree.
		Assert.Equal(Mathf.RoundToInt(angle), Sensor("00 Position"));
	}

	[Theory]
	[InlineData(12, false)]
	[InlineData(13, true)]
	public void PowerBelowTheDeadbandIsIgnored(int power, bool turns)
	{
		Level("Clawbot IQ");
		// Power 12 leaves the wheel still and 13 turns it, so the deadband ends between them.
		Run("robotc connect", "robotc run", "robotc motor 0 " + power, "frames 5");
		Assert.Equal(turns, Motor("leftMotor").Position > 0);
	}

	// Each joint kind at its limit, with the motor's position through its gears
	[Theory]
	[InlineData("Clawbot IQ", "armMotor", -127, -90f, -210f)]
	[InlineData("Omniplow IQ", "plowMotor", 127, 0.0548f, 164.8f)]
	[InlineData("Clampbot IQ", "clampMotor", 127, 60f, 60f)]
	public void JointsStopAtTheirLimitsThroughTheirGears(string robot, string name, int power, float joint, float position)
	{
		Level(robot);
		// Channel 9 at full power for 40 frames drives each joint into its limit; the clamp's
		// motor reads the same 60 as its joint, while the arm's joint stops at -90 with its motor
		// at -210.
		Run("robotc connect", "robotc run", "robotc motor 9 " + power, "frames 40");
		RobotMotor motor = Motor(name);
		Assert.Equal(joint, motor.drivenJoints[0].Position, 3);
		Assert.Equal(position, motor.Position, 0);
	}

	[Fact]
	public void RunToPositionStopsWithinFiveCounts()
	{
		Level("Clawbot IQ");
		// After 60 frames the arm sits within 5 of -60, and the channel has gone back to power
		// mode with a zero command.
		Run("robotc connect", "robotc run", "robotc motor 9 80 eRunToPosition -60", "frames 60");
		BinderData.Motor channel = new BinderData.Motor(9);
		Assert.InRange(Motor("armMotor").Position, -65, -55);
		Assert.Equal(TBinderMotorMode.eMotorPower, channel.Mode);
		Assert.Equal(0, channel.Command);
	}

	// About the set point in counts a second: the encoder's rate filter reads 1.2 times the counts at 0.02 s steps
	[Fact]
	public void RunAtSpeedHoldsTheEncoderRate()
	{
		Level("Clawbot IQ - Deluxe");
		// The first 30 frames let the speed settle before the count is sampled.
		Run("robotc connect", "robotc run", "robotc motor 0 127 eRunAtSpeed 300", "frames 30");
		int start = Sensor("00 Position");
		Run("frames 49");
		// 49 frames of 0.02 s is just under a second, so the gain is checked against the 300 set
		// point with a range of 240 to 330.
		Assert.InRange(Sensor("00 Position") - start, 240, 330);
		Run("robotc motor 0 127 eRunAtSpeed 0");
		Assert.Equal(TBinderMotorMode.eMotorPower, new BinderData.Motor(0).Mode);
	}

	[Fact]
	public void FollowerRunsAtItsRatioOfTheMaster()
	{
		Level("Clawbot IQ");
		Run("robotc connect", "robotc run", "robotc motor 5 50 eFollow 0", "robotc motor 0 100", "frames 10");
		// Ratio 50 makes the follower on channel 5 turn half as far as its master on channel 0.
		Assert.Equal(Motor("leftMotor").Position / 2, Motor("rightMotor").Position, 0);
		// Channel 3 has no master motor, so the follow is refused with a log line and channel 5
		// drops to power mode with a zero command.
		Run("robotc motor 5 50 eFollow 3");
		Assert.True(Printed("log: Could not find master motor on channel 3"));
		Assert.Equal(TBinderMotorMode.eMotorPower, new BinderData.Motor(5).Mode);
		Assert.Equal(0, new BinderData.Motor(5).Command);
	}

	// The wheel holds through its encoder; the arm has no encoder and coasts
	[Theory]
	[InlineData(0, "leftMotor")]
	[InlineData(9, "armMotor")]
	public void HoldKeepsWhereTheMotorStopped(int channel, string name)
	{
		Level("Clawbot IQ - Deluxe");
		Run("robotc connect", "robotc run", "robotc motor " + channel + " -60", "frames 5");
		// The position two frames after eHold is the one that must stay, to the nearest degree,
		// for 30 more frames.
		Run("robotc motor " + channel + " 0 eHold", "frames 2");
		float stopped = Motor(name).Position;
		Run("frames 30");
		Assert.Equal(stopped, Motor(name).Position, 0);
		Assert.DoesNotContain("NullReferenceException", output.ToString());
	}

	// A motor on a port the platform lacks is disabled with a warning, and a follower's search passes over it
	[Fact]
	public void MotorOnAPortNotOnThePlatformIsDisabled()
	{
		Desktop();
		// The port is changed before Level loads the robot, so the motor finds no channel when it
		// is set up.
		RobotInfo.List.Lookup("Clawbot IQ - Deluxe").motors.Lookup("leftMotor").connections[0].port = "Port 13";
		Level("Clawbot IQ - Deluxe");
		Assert.True(Printed("log: No associated Binder channel for motor leftMotor"));
		Assert.False(Motor("leftMotor").enabled);
		Run("robotc connect", "robotc run", "robotc motor 5 50 eFollow 3");
		Assert.True(Printed("log: Could not find master motor on channel 3"));
		Assert.DoesNotContain(Engine.Printed, l => l.Contains("Exception"));
	}
}
