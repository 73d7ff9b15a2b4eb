using UnityEngine;
using Xunit;

public class BeltwayTests : LevelTest
{
	static float BeltSpeed()
	{
		// The scroll speed of the "Belt East" texture stands for the belt's speed and direction in
		// these tests.
		return GameObject.Find("Belt East").GetComponent<ScrollingTexture>().scrollSpeed;
	}

	[Fact]
	public void LedColourRunsTheBeltToTheReverseBadge()
	{
		Session.current = new GuestSession();
		Play("BELTWAY - 2 MINUTES");
		Assert.Equal("2:00", Label("timerStyle"));
		Run("robotc connect", "robotc run");
		Move("0.45", "0");
		// Five frames let the belt carry the robot before the checks below.
		Run("robotc led 1 255 255 0", "frames 5");
		Assert.Equal(-0.8f, BeltSpeed());
		// With a negative scroll speed the robot moves towards +z, so a belt at -0.8 carries the
		// robot away from z 0.
		Assert.True(Robot().transform.position.z > 0.05f);
		// Changing from yellow to this colour earns the badge; the same colour without the
		// reversal first earns none, as ReverseBadgeNeedsTheBeltReversed shows.
		Run("robotc led 1 0 255 191");
		Move("0.45", "1.05");
		Assert.Equal(new string[] { "RVW-IQHR-2-BELTWAY-1" }, Earned());
		Assert.True(Shows("Beltway: Reverse"));
		// One block at this spot scores 2, the score the match-end test also expects.
		Run("move Blue Block 1 0 0.05 0.3");
		Assert.Equal("2", Label("scoreStyle"));
	}

	[Theory]
	[InlineData("BELTWAY - 2 MINUTES", "1:57")]
	[InlineData("BELTWAY - 5 MINUTES", "4:57")]
	[InlineData("BELTWAY - UNLIMITED", "X:XX")]
	public void ClockOfTheLevel(string level, string clock)
	{
		Play(level);
		// The clock starts only with the running program (it stays at 2:00 for 100 frames before),
		// so these 125 frames count from the run.
		Run("robotc connect", "robotc run", "frames 125");
		Assert.Equal(clock, Label("timerStyle"));
	}

	[Fact]
	public void ClockRunsWhileTheProgramRunsAndTheBeltStands()
	{
		Play("BELTWAY - 2 MINUTES");
		Run("frames 100");
		Assert.Equal("2:00", Label("timerStyle"));
		Run("robotc connect", "robotc run");
		Move("0.45", "0");
		Run("robotc led 1 255 255 0", "frames 5");
		// While the belt moves the clock holds still; it runs again only once the LED is off and
		// the belt stops.
		string clock = Label("timerStyle");
		Run("frames 100");
		Assert.Equal(clock, Label("timerStyle"));
		Run("robotc led 1 0 0 0", "frames 100");
		Assert.NotEqual(clock, Label("timerStyle"));
	}

	// Yellow runs the belt backwards, violet forwards, off stops it; a stop zone's colour carries the robot to that
	// zone, slowing down within half a metre, where the robot stays; a stopped program stops the belt until it runs again
	[Fact]
	public void LedColoursDriveTheBelt()
	{
		Play("BELTWAY - 2 MINUTES");
		Run("robotc connect", "robotc run");
		Move("0.45", "0.8");
		Run("robotc led 1 255 255 0");
		Assert.Equal(-0.8f, BeltSpeed());
		Run("robotc stop");
		Assert.Equal(0, BeltSpeed());
		Run("robotc run");
		Assert.Equal(-0.8f, BeltSpeed());
		Run("robotc led 1 255 0 255");
		Assert.Equal(0.8f, BeltSpeed());
		Run("robotc led 1 0 0 0");
		Assert.Equal(0, BeltSpeed());
		float stopped = Robot().transform.position.z;
		Run("frames 50");
		// Exact equality: with the belt off the robot must not drift at all.
		Assert.Equal(stopped, Robot().transform.position.z);
		Move("0.45", "0.8");
		// From z 0.8 the belt runs at 0.8, drops to 0.3 inside half a metre of the zone and then
		// stops, leaving the robot between z -0.3 and -0.1.
		Run("robotc led 1 255 172 0");
		Assert.Equal(0.8f, BeltSpeed());
		Run("frames 60");
		Assert.Equal(0.3f, BeltSpeed());
		Run("frames 60");
		Assert.Equal(0, BeltSpeed());
		Run("frames 100");
		Assert.InRange(Robot().transform.position.z, -0.3f, -0.1f);
	}

	// Arrow pads start the belt while the robot's LED shows no belt command; an LED that is off stops it again
	[Theory]
	[InlineData("0.15", "128 255 0", 0.8f)]
	[InlineData("-0.15", "128 255 0", -0.8f)]
	[InlineData("0.15", "0 0 0", 0)]
	public void ArrowPadsStartTheBelt(string pad, string led, float speed)
	{
		Play("BELTWAY - 2 MINUTES");
		Run("robotc connect", "robotc run", "robotc led 1 " + led);
		// turned sideways, so that its wheels stand on one pad only
		Robot().transform.rotation = Quaternion.Euler(0, 90, 0);
		Move(pad, "-0.45");
		Assert.Equal(speed, BeltSpeed());
	}

	[Fact]
	public void ReverseBadgeNeedsTheBeltReversed()
	{
		Session.current = new GuestSession();
		Play("BELTWAY - 2 MINUTES");
		Run("robotc connect", "robotc run");
		Move("0.45", "0.6");
		Run("robotc led 1 0 255 191");
		// The belt turns at the slow 0.3, but it never ran in reverse before, so no badge follows.
		Assert.Equal(0.3f, BeltSpeed());
		Move("0.45", "1.05");
		Assert.Empty(Earned());
	}

	// Touch penalties of 20 s use up the clock; the unlimited level never ends
	[Theory]
	[InlineData("BELTWAY - 2 MINUTES", 6, "vex-highrise-2014-15")]
	[InlineData("BELTWAY - 5 MINUTES", 15, "vex-beltway5mins-2014-15")]
	[InlineData("BELTWAY - UNLIMITED", 6, null)]
	public void MatchEndSubmitsToItsCompetition(string level, int switches, string competition)
	{
		SignInCS2N();
		Play(level);
		Run("move Blue Block 1 0 0.05 0.3");
		// Six 20 s penalties use up the 120 s of the two-minute clock and fifteen the 300 s of the
		// five-minute clock; on the unlimited level six end nothing.
		UseUpClock(switches);
		Assert.Equal(competition != null, Shows("You scored"));
		if (competition != null)
		{
			Assert.True(Shows("You scored 2 points"));
			Run("click submitScoreButton");
			Assert.True(Printed("open: http://www.cs2n.org/competitions/" + competition + "/submit"));
		}
	}

	// A message sent while nothing listens goes nowhere
	[Fact]
	public void MessageWithNoListenerIsDropped()
	{
		new GameObject("Messenger").AddComponent<Messenger>();
		// There is no assertion: the test passes when the broadcast throws nothing.
		Messenger.Instance.BroadCastMessageX(new MessagePacket(MessengerEventType.Belt_Off, 0));
	}

	// The timed levels refuse joysticks while one is plugged in, and run again once it is unplugged; the unlimited
	// level allows them
	[Theory]
	[InlineData("BELTWAY - 2 MINUTES", TEmulatorState.Paused)]
	[InlineData("BELTWAY - UNLIMITED", TEmulatorState.Running)]
	public void TimedLevelsRefuseJoysticks(string level, TEmulatorState state)
	{
		Play(level);
		Run("robotc connect", "robotc run", "joystick Logitech");
		Assert.Equal(state, BinderData.EmulatorState);
		// The no-joysticks image is shown only while the level is paused by the refusal.
		Assert.Equal(state == TEmulatorState.Paused, Find(s => s.image == "noJoysticksImage") != null);
		Run("joystick none", "robotc run");
		// unplugged in the frame it was refused
		Engine.JoystickNames = new string[] { "Logitech" };
		commands.Step(1);
		Engine.JoystickNames = new string[0];
		Run("robotc run");
		Assert.Equal(TEmulatorState.Running, BinderData.EmulatorState);
	}

	// On a start tile, what the claw holds is set down centred on that tile
	[Fact]
	public void SwitchOnTheStartTileSetsHeldBlocksOnIt()
	{
		SwitchHoldingABlockOnTheStartTile("BELTWAY - 2 MINUTES");
	}

	// A body whose collider is on a child object is not the belt's to carry
	[Fact]
	public void BeltIgnoresABodyWithAChildCollider()
	{
		Play("BELTWAY - 2 MINUTES");
		GameObject crate = new GameObject("Crate");
		// The Rigidbody is on Crate and the only collider on its child Side, so the body has no
		// collider of its own.
		crate.AddComponent<Rigidbody>();
		GameObject side = new GameObject("Side");
		side.transform.parent = crate.transform;
		side.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.05f);
		Run("move Crate 0.45 0.03 0.9", "robotc connect", "robotc run");
		Move("0.45", "0");
		Run("robotc led 1 255 255 0", "frames 5", "robotc led 1 0 0 0");
		// The belt runs over the crate for five frames; the test passes when no
		// NullReferenceException was printed.
		Assert.DoesNotContain(Engine.Printed, line => line.Contains("NullReferenceException"));
	}
}
