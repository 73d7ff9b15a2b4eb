using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SensorTests : RobotTest
{
	[Fact]
	public void SonarFollowsAnObjectPutInFront()
	{
		Level("Clawbot IQ - Deluxe");
		// The sonar reads 710 with nothing ahead and 120 once the obstacle is moved in front.
		Assert.Equal(710, Sensor("06 Value"));
		Run("move Obstacle -0.3 0.1 -0.5");
		Assert.Equal(120, Sensor("06 Value"));
	}

	// The wheel turned by the program, the robot turned a quarter and standing on the green pad
	[Theory]
	[InlineData(TPlatformType.desktop, 1f, 900, 59, 100, 0)]
	[InlineData(TPlatformType.VIQ, 2.6667f, 900, 235, 150, 0)]
	[InlineData(TPlatformType.VEX2, 1f, 900, 1692, 0, 4096)]
	[InlineData(TPlatformType.SPHEROV1, 1f, -90, 59, 100, 0)]
	public void ScalesPerPlatform(TPlatformType platform, float countsPerDegree, int gyro, int active, int green, int red)
	{
		OnPlatform(platform, delegate
		{
			Play("SENSORS 4: COLOR", "sp1", "Clawbot IQ - Deluxe");
			Run("robotc connect", "robotc run", "robotc motor 0 100", "frames 10", "move Clawbot 0 0.01 0.2");
			Robot().transform.rotation = Quaternion.Euler(0, 90, 0);
			// On VIQ there are 2.6667 counts a degree, so 90 degrees read 240.
			Assert.Equal(Mathf.RoundToInt(Motor("leftMotor").Position * countsPerDegree), Sensor("00 Position"));
			// A quarter turn reads 900 on these platforms and -90 on SPHEROV1.
			Assert.Equal(gyro, Sensor("03 Position"));
			Assert.Equal(active, Sensor("02 Active"));
			Assert.Equal(green, Sensor("02 Green"));
			Assert.Equal(red, Sensor("02 Red"));
		});
	}

	// platforms.xml lists desktop, PC and Windows: the desktop's ports and the robots' connections to them serve another
	// platform, and Play's Desktop() then finds no desktop and leaves the platform as it is
	static void OnPlatform(TPlatformType platform, Action test)
	{
		PlatformInfo listed = PlatformInfo.Find(platform) ?? PlatformInfo.Find(TPlatformType.desktop);
		BinderData.PlatformType = listed.id;
		foreach (RobotInfo robot in RobotInfo.List)
		{
			foreach (PlatformRef p in robot.platforms.Where(p => p.id == listed.id))
				p.id = platform;
			foreach (RobotInfo.Device.Connection c in robot.motors.Concat<RobotInfo.Device>(robot.sensors).SelectMany(d => d.connections).Where(c => c.platform == listed.id))
				c.platform = platform;
		}
		TPlatformType id = listed.id;
		// The borrowed entry gets its own id back in finally, even when an assertion throws.
		listed.id = platform;
		BinderData.PlatformType = platform;
		try
		{
			test();
		}
		finally
		{
			listed.id = id;
		}
	}

	// The beacon ahead to the right, to the left once turned, hidden behind the obstacle, out of range
	[Theory]
	[InlineData(0, null, 6)]
	[InlineData(90, null, 2)]
	[InlineData(0, "Obstacle 0.05 0.1 0", 0)]
	[InlineData(0, "IR Beacon 0.4 0.5 2", 0)]
	public void IRSeekerFindsTheBeacon(float yaw, string move, int direction)
	{
		Level("Clawbot IQ - Deluxe");
		Robot().transform.rotation = Quaternion.Euler(0, yaw, 0);
		if (move != null)
			Run("move " + move);
		Assert.Equal(direction, Sensor("08 Direction"));
	}

	// A second, farther beacon straight ahead leaves the nearer one ahead to the right the strongest
	[Fact]
	public void IRSeekerHeedsTheNearerBeacon()
	{
		Level("Clawbot IQ - Deluxe");
		Run("move IR Beacon 0.2 0.1 0");
		GameObject far = new GameObject("Far Beacon");
		// The tag alone makes the seeker take it for a beacon.
		far.tag = "IR Emitter";
		far.transform.position = new Vector3(-0.1f, 0.1f, 1.1f);
		Assert.Equal(6, Sensor("08 Direction"));
	}

	// Below the zero point the potentiometer's angle wraps round
	[Theory]
	[InlineData(127, 2407)]
	[InlineData(-127, 4357)]
	public void PotentiometerReadsTheArm(int power, int value)
	{
		Level("Clawbot IQ - Deluxe");
		Run("robotc connect", "robotc run", "robotc motor 9 " + power, "frames 40");
		Assert.Equal(value, Sensor("07 Value"));
	}

	[Fact]
	public void TouchLedShowsTheProgramsColour()
	{
		Level("Clawbot IQ");
		Renderer led = GameObject.Find("touchLED").renderer;
		Color unset = led.material.color;
		Run("robotc connect", "robotc run");
		Assert.Equal(unset, led.material.color);
		Run("robotc led 1 0 255 0");
		// Each channel shows as 0.375 plus half its value over 255: 0 gives 0.375 and 255 gives
		// 0.875.
		Assert.Equal(new Color(0.375f, 0.875f, 0.375f), led.material.color);
	}

	// No robot carries one: an EV3 brick's LED on its own, its colour kept in the synch variable
	[Fact]
	public void Ev3LedShowsTheSynchVariable()
	{
		Level("Clawbot IQ");
		GameObject go = new GameObject("EV3 LED");
		EV3_LED led = go.AddComponent<EV3_LED>();
		led.ledRenderer = go.AddComponent<MeshRenderer>();
		// Cell 1 of the synch variable holds the LED's colour: 7 once connected, 1 (green) while
		// running, 2 (red).
		BinderData.Cell synch = new BinderData.Variable((TBinderVariableKey)VByte.LED.SYNCH, 0)[1];
		Run("robotc connect");
		Assert.Equal(7, synch.Value);
		synch.Value = 2;
		// The LED takes some frames to follow a change made while not running.
		Run("frames 40");
		Assert.Equal(Color.red, led.ledRenderer.material.color);
		Run("robotc run");
		Assert.Equal(1, synch.Value);
		Assert.Equal(Color.green, led.ledRenderer.material.color);
		synch.Value = 2;
		Run("frames 2", "robotc pause");
		// Pausing keeps the value set while running.
		Assert.Equal(2, synch.Value);
		Assert.Equal(Color.red, led.ledRenderer.material.color);
	}
}
