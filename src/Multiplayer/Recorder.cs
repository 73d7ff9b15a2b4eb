/*
 * Captures the state of a set of serializer sources at a fixed period into a list of hashtables,
 * then writes the list to a file with BinaryFormatter when recording stops. As in Playback, Update
 * polls the public record flag to start or stop, and OnDestroy also stops, so an active recording
 * is still written out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.IO;

public class Recorder : MonoBehaviour {
	[System.Serializable]
	public class Recording {
		public float period;
		public List<Hashtable> entries = new List<Hashtable>();
	}
	
	public float period = Time.fixedDeltaTime;
	public string filename;
	public bool record = false;
	
	public GameObjectSerializer[] sources;
	
	private Recording recording = null;
	private static BinaryFormatter serializer = new BinaryFormatter();
	
	/// <summary>
	/// Entries after the first include only the sources that report data.
	/// </summary>
	private void AddEntry() {
		Hashtable entry = new Hashtable();
		foreach (GameObjectSerializer go in sources) {
			if (go.HasData()) {
				entry.Add(go.GetDataName(), go.GetData());
			}
		}
		recording.entries.Add(entry);
	}
		
	public void StartRecording() {
		if (recording != null) {
			return;
		}
		record = true;
		recording = new Recording{period = this.period};
		// The first entry stores every source's full state as the baseline for later entries.
		Hashtable entry = new Hashtable();
		foreach (GameObjectSerializer go in sources) {
			entry.Add(go.GetDataName(), go.GetFullState());
		}
		recording.entries.Add(entry);
		InvokeRepeating("AddEntry", this.period, this.period);
	}
	
	public void StopRecording() {
		if (recording == null) {
			return;
		}
		CancelInvoke("AddEntry");
		try {
			using (FileStream stream = File.Create(filename)) {
				serializer.Serialize(stream, recording);
			}
		} catch (System.Exception e) {
			Debug.LogException(e, this);
		}
		// The state is reset even if writing failed, so after the exception is logged the captured
		// data is dropped.
		record = false;
		recording = null;
	}
	
	private void Update() {
		if (record) {
			StartRecording();
		} else {
			StopRecording();
		}
	}
	
	private void OnDestroy() {
		StopRecording();
	}
}
