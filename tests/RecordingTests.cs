using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// Nothing in the game starts a Recorder or a Playback or spawns a remote player: a level scene holds them with their
// fields set in its inspector, and a remote player's connection calls SpawnRemotePlayer. The Player's record and
// playback commands do as those do.
public class RecordingTests : LevelTest
{
	static GameObject Puppet()
	{
		// The first puppet found is used, and each test here spawns just one.
		return Object.FindObjectsOfType<RobotPuppet>()[0].gameObject;
	}

	[Fact]
	public void RecordedRunMovesARemotePuppet()
	{
		Play("BASIC MOVEMENT 1");
		Run("robotc connect", "robotc run", "record run.rec", "robotc motor 9 100");
		Move("0.2", "0.3");
		Robot().transform.rotation = Quaternion.Euler(0, 90, 0);
		Run("frames 20", "record stop", "robotc stop");
		Assert.True(File.Exists(Path.Combine(folder, "run.rec")));

		Run("playback run.rec");
		GameObject puppet = Puppet();
		// The puppet has no motors, so only the recording moves it.
		Assert.Null(puppet.GetComponentInChildren<RobotMotor>());
		// stopped, then started again: it plays from the start
		Playback playback = Manager().GetComponent<Playback>();
		playback.playback = false;
		Run("frames 1");
		playback.playback = true;
		Run("frames 150");
		Assert.False(playback.playback);
		// After 150 frames the playback has ended, with the puppet within 0.01 and one degree of
		// the robot.
		Assert.InRange(Vector3.Distance(puppet.transform.position, Robot().transform.position), 0, 0.01f);
		Assert.InRange(Quaternion.Angle(puppet.transform.rotation, Robot().transform.rotation), 0, 1);
		Assert.InRange(puppet.transform.Find("armMotor").GetComponent<RobotJoint>().Position, 9.9f, 10);
		// The puppet is spawned where the robot stood once moved to 0.2, 0.3.
		Assert.Contains("puppet 1: Clawbot IQ(Clone) at (0.2, 0.0, 0.3)", output.ToString());
	}

	// What the claw holds is recorded by the cube's ID, and the puppet's claw takes that cube
	[Fact]
	public void PuppetHoldsTheCubeTheRobotHeld()
	{
		Play("ROBOT SKILLS");
		Run("robotc connect", "robotc run");
		Move("-0.45", "-0.62");
		// The claw closes on the cube before recording and opens after it, so the cube is free
		// when playback starts.
		Run("robotc motor 10 100", "frames 30", "record hold.rec", "frames 10", "record stop", "robotc motor 10 -100", "frames 30");
		Assert.Null(GameObject.Find("Red Block 1").GetComponent<HeldObject>().owner);

		Run("playback hold.rec", "frames 30");
		Assert.Equal(GameObject.Find("Red Block 1").rigidbody, Puppet().GetComponentInChildren<HoldObject>().holding);
	}

	[Fact]
	public void PlaybackRefusesOtherTypes()
	{
		Play("BASIC MOVEMENT 1");
		// A GameObject key holding a list of strings is a type playback does not take. Playback
		// logs it once over ten frames, leaves the puppet where it spawned and stops.
		Recorder.Recording recording = new Recorder.Recording { period = 0.02f };
		Hashtable entry = new Hashtable();
		entry["Clawbot IQ(Clone):GameObject"] = new List<string> { "x" };
		recording.entries.Add(entry);
		using (FileStream stream = File.Create(Path.Combine(folder, "foreign.rec")))
			new BinaryFormatter().Serialize(stream, recording);
		Run("playback foreign.rec", "frames 10");
		Assert.Equal(Robot().transform.position, Puppet().transform.position);
		Assert.Single(Engine.Printed, line => line.Contains("Unexpected type in recording"));
		Assert.False(Manager().GetComponent<Playback>().playback);
	}
}
