using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class DriverTests : RobotTest
{
	// The motor's command in joystick units, 0 when the controller gave it none
	static float Command(string motor)
	{
		float command = Motor(motor).command;
		return float.IsNaN(command) ? 0 : command * 127;
	}

	[Fact]
	public void JoystickDrivesTheWheels()
	{
		Level("Clawbot IQ");
		Run("axis Vertical 1");
		Assert.Contains("motor leftMotor: command 1, position", output.ToString());
		Assert.True(Motor("rightMotor").Position > 0);
	}

	/// <summary>
	/// 0.5 on both axes gives full power left and none right. 0.1 on both gives nothing at all.
	/// </summary>
	[Theory]
	[InlineData(0.5f, 0f, 90, 90)]
	[InlineData(0f, 1f, 127, -127)]
	[InlineData(0.5f, 0.5f, 127, 0)]
	[InlineData(0.1f, 0.1f, 0, 0)]
	public void MixRightSplitsDriveAndTurn(float drive, float turn, float left, float right)
	{
		Level("Clawbot IQ");
		Run("axis Vertical " + drive, "axis Horizontal " + turn);
		Assert.Equal(left, Command("leftMotor"), 3);
		Assert.Equal(right, Command("rightMotor"), 3);
	}

	// Two sticks on the arm: the one pushed further wins; a touch inside the dead zone runs nothing
	[Theory]
	[InlineData(0.3f, -0.6f, -76, true)]
	[InlineData(0.00005f, 0f, 0, false)]
	public void LargestAxisOutsideTheDeadZoneDrives(float a, float b, float command, bool inUse)
	{
		Desktop();
		// Replaces the driver controls in RobotInfo's data, which Level reads. Desktop comes first
		// so the lookup finds the robot. The reset's Reload restores the data for later tests.
		RobotInfo.List.Lookup("Clawbot IQ").levelsettings.driverControls = new InputMapping[] { (InputMapping)new XmlSerializer(typeof(InputMapping)).Deserialize(new StringReader(
			"<InputMapping xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'><Motor name='armMotor' />" +
			"<Axis xsi:type='InputAxis' name='A' scale='127' /><Axis xsi:type='InputAxis' name='B' scale='127' /></InputMapping>")) };
		Level("Clawbot IQ");
		Run("axis A " + a, "axis B " + b);
		Assert.Equal(command, Command("armMotor"), 3);
		Assert.Equal(inUse, ((InputController)Object.FindObjectOfType(typeof(InputController))).InUse);
	}

	[Fact]
	public void RunningProgramTakesOverFromTheJoystick()
	{
		Level("Clawbot IQ");
		// The axis is set after the program runs and still leaves the wheels at 0.
		Run("robotc connect", "robotc run", "axis Vertical 1");
		Assert.Equal(0, Command("leftMotor"));
		Assert.False(((InputController)Object.FindObjectOfType(typeof(InputController))).InUse);
	}

	// The claw's stick moves a set point that stays when the stick is let go and stops at full power
	[Fact]
	public void PositionControlHoldsTheClaw()
	{
		Level("Clawbot IQ");
		// Pushing and releasing the stick leaves the set point where it moved, which reads 10.
		Run("axis Joy1 Axis 3 1", "axis Joy1 Axis 3 0");
		Assert.Equal(10, Command("clawMotor"), 3);
		// After 30 frames held at -1, a full push reads -117 rather than 127: the command follows
		// the set point, not the stick.
		Run("axis Joy1 Axis 3 -1", "frames 30", "axis Joy1 Axis 3 1");
		Assert.Equal(-117, Command("clawMotor"), 3);
	}
}
