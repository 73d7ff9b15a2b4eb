/*
 * Replays a file written by Recorder. A coroutine reads the serialized recording and, at the
 * recording's period, hands each entry's data to every puppet whose data name appears in it. The
 * public playback flag acts as a switch that Update polls each frame to start or stop the
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.IO;

public class Playback : MonoBehaviour {
	
	public string filename;
	public bool playback = false;
	private bool isPlayback = false;
	
	public GameObjectPuppet[] puppets;
		
	private static BinaryFormatter serializer = new BinaryFormatter { Binder = new RecordingBinder() };

	/// <summary>
	/// Resolves only the recording class and the collection and array types it holds; any other
	/// type name in the stream throws a SerializationException.
	/// </summary>
	private class RecordingBinder : SerializationBinder {
		public override System.Type BindToType(string assemblyName, string typeName) {
			System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
			if (type == typeof(Recorder.Recording) || type == typeof(List<Hashtable>) || type == typeof(Hashtable)
				|| type == typeof(Hashtable[]) || type == typeof(float[])) {
				return type;
			}
			throw new SerializationException("Unexpected type in recording: " + typeName);
		}
	}
		
	private IEnumerator PlayRecording() {
		playback = true;
		isPlayback = true;
		try {
			Recorder.Recording recording = null;
			using (FileStream stream = File.OpenRead(filename)) {
				recording = (Recorder.Recording)serializer.Deserialize(stream);
			}
			// When an entry lacks a puppet's key, that puppet is left unchanged for that step.
			foreach (Hashtable data in recording.entries) {
				foreach (GameObjectPuppet p in puppets) {
					object d = data[p.GetDataName()];
					if (d != null) {
						p.PutData((Hashtable)d);
					}
				}
				yield return new WaitForSeconds(recording.period);
			}	
		} finally {
			// Clears both flags when the replay ends, so Update does not restart a finished
			// replay.
			isPlayback = false;
			playback = false;
		}
	}
	
	public void StartRecording() {
		if (isPlayback) {
			return;
		}
		StartCoroutine("PlayRecording");
		playback = isPlayback;
	}
	
	public void StopRecording() {
		if (!isPlayback) {
			return;
		}
		// Stops by the same method-name string that was used to start the coroutine.
		StopCoroutine("PlayRecording");
		isPlayback = false;
		playback = false;
	}
	
	private void Update() {
		if (playback) {
			StartRecording();
		} else {
			StopRecording();
		}
	}
}
