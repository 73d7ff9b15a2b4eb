using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// Nothing in the game starts a Recorder or a Playback or spawns a remote player: a level scene holds them with their
// fields set in its inspector, and a remote player's connection calls SpawnRemotePlayer. The tests do as those do.
public class RecordingTests : LevelTest
{
	Playback PlayBack(string file, GameObject puppet)
	{
		Playback playback = Manager().gameObject.AddComponent<Playback>();
		playback.filename = file;
		playback.puppets = new GameObjectPuppet[] { puppet.GetComponent<RobotPuppet>() };
		playback.playback = true;
		return playback;
	}

	GameObject Puppet()
	{
		return Manager().SpawnRemotePlayer(RobotInfo.current.model, new Vector3(0.3f, 0, -0.9f), Quaternion.identity);
	}

	[Fact]
	public void RecordedRunMovesARemotePuppet()
	{
		Play("BASIC MOVEMENT 1");
		Recorder recorder = Manager().gameObject.AddComponent<Recorder>();
		recorder.filename = Path.Combine(folder, "run.rec");
		recorder.sources = new GameObjectSerializer[] { Robot().GetComponent<RobotSerializer>() };
		recorder.record = true;
		Run("robotc connect", "robotc run", "robotc motor 9 100");
		Move("0.2", "0.3");
		Robot().transform.rotation = Quaternion.Euler(0, 90, 0);
		Run("frames 20");
		recorder.record = false;
		Run("robotc stop");
		Assert.True(File.Exists(recorder.filename));

		GameObject puppet = Puppet();
		Assert.Null(puppet.GetComponentInChildren<RobotMotor>());
		Playback playback = PlayBack(recorder.filename, puppet);
		Run("frames 150");
		Assert.False(playback.playback);
		Assert.InRange(Vector3.Distance(puppet.transform.position, Robot().transform.position), 0, 0.01f);
		Assert.InRange(Quaternion.Angle(puppet.transform.rotation, Robot().transform.rotation), 0, 1);
		Assert.InRange(puppet.transform.Find("armMotor").GetComponent<RobotJoint>().Position, 9.9f, 10);
	}

	[Fact]
	public void PlaybackRefusesOtherTypes()
	{
		Play("BASIC MOVEMENT 1");
		string file = Path.Combine(folder, "foreign.rec");
		Recorder.Recording recording = new Recorder.Recording { period = 0.02f };
		Hashtable entry = new Hashtable();
		entry["Clawbot IQ(Clone):GameObject"] = new List<string> { "x" };
		recording.entries.Add(entry);
		using (FileStream stream = File.Create(file))
			new BinaryFormatter().Serialize(stream, recording);
		GameObject puppet = Puppet();
		PlayBack(file, puppet);
		Run("frames 10");
		Assert.Equal(new Vector3(0.3f, 0, -0.9f), puppet.transform.position);
		Assert.Contains(Engine.Printed, line => line.Contains("Unexpected type in recording"));
	}
}
