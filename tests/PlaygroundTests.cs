/*
 * Plays training levels and checks achievements, shown text and scene objects as the robot is
 * moved into place. FramesLeft turns the fire room's shown countdown into frames, so tests can run
 * just past it or stop just short of it.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class PlaygroundTests : LevelTest
{
	// The fire room's countdown, in frames of 0.02 s
	int FramesLeft()
	{
		string text = Find(s => s.text.StartsWith("Fire will be extinguished in: ")).text;
		// The text after the last space is the seconds left, parsed with the invariant culture so
		// the decimal point reads alike on any locale; times 50 gives frames, so 3.5 s gives 175.
		return Mathf.RoundToInt(float.Parse(text.Substring(text.LastIndexOf(' ')), CultureInfo.InvariantCulture) * 50);
	}

	[Fact]
	public void FireGoesOutWhileTheRobotWaitsInTheRoom()
	{
		Session.current = new GuestSession();
		Play("SEARCH AND RESCUE");
		Move("0", "0.3");
		// Ten frames past the countdown is enough for the badge, the message and the swap of fire
		// objects.
		Run("frames " + (FramesLeft() + 10));
		Assert.Contains("RVW-IQHR-1-SAR-2", Earned());
		Assert.True(Shows("Search and Rescue: Fire Out"));
		Assert.NotNull(GameObject.Find("Fire Out"));
		Assert.False(GameObject.Find("cp2").renderer.enabled);
	}

	[Fact]
	public void LeavingTheFireRoomPausesItsTimer()
	{
		Session.current = new GuestSession();
		Play("SEARCH AND RESCUE");
		Move("0", "0.3");
		int wait = FramesLeft();
		Run("frames 100");
		Move("0", "-0.5");
		Run("frames 100");
		Move("0", "0.3");
		// With the countdown at W frames, 100 are counted, the 100 outside are not, and W-120 more
		// leaves 20 to go, so no badge yet; the next 40 pass the end.
		Run("frames " + (wait - 120));
		Assert.DoesNotContain("RVW-IQHR-1-SAR-2", Earned());
		Run("frames 40");
		Assert.Contains("RVW-IQHR-1-SAR-2", Earned());
	}

	// The room counts the robot's colliders (its two wheels touch the floor): it is left when the last one leaves,
	// and a robot destroyed inside it (reset) has left it
	[Fact]
	public void FireRoomCountsTheRobotsColliders()
	{
		Session.current = new GuestSession();
		Play("SEARCH AND RESCUE");
		Robot().transform.rotation = Quaternion.Euler(0, 90, 0);
		Move("0", "0.3");
		Move("0", "0.1");
		Assert.True(Shows("Fire will be extinguished in: "));
		Move("0", "-0.3");
		Assert.False(Shows("Fire will be extinguished in: "));
		Robot().transform.rotation = Quaternion.identity;
		Move("0", "0.3");
		// The reset destroys the robot while it is inside, so the countdown doesn't finish in 400
		// frames.
		Run("click RESET ROBOT", "frames 400");
		Assert.DoesNotContain("RVW-IQHR-1-SAR-2", Earned());
	}

	[Fact]
	public void LedCheckWantsItsColourOnThePad()
	{
		Session.current = new GuestSession();
		Play("SENSORS 4: COLOR");
		Run("robotc connect", "robotc run", "robotc led 1 0 255 0");
		Assert.DoesNotContain("RVW-IQHR-1-COLOR-2", Earned());
		// Red on the pad earns nothing; only green on the pad does, as the next steps show.
		Run("robotc led 1 255 0 0");
		Move("0", "0.3");
		Assert.DoesNotContain("RVW-IQHR-1-COLOR-2", Earned());
		Run("robotc led 1 0 255 0");
		Assert.Contains("RVW-IQHR-1-COLOR-2", Earned());
	}

	[Fact]
	public void GarbageShowsOneItemThatTheRobotDestroys()
	{
		Play("BASIC MOVEMENT 2");
		GameObject left = GameObject.Find("Garbage 1");
		GameObject right = GameObject.Find("Garbage 2");
		// Exactly one of the two garbage items is present.
		Assert.True(left == null ^ right == null);
		Move(left ? "-0.4" : "0.4", "0.6");
		// A missed Find gives a true null, so ?? picks the item that was found, and Unity's bool
		// conversion of it is false once it is destroyed.
		Assert.False(left ?? right);
	}
}
