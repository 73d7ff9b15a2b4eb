/*
 * Applies a Hashtable of received data to descendant ComponentPuppets, matching each by its data
 * name and skipping names with no entry.
 */
using UnityEngine;
using System.Collections;

public class GameObjectPuppet : MonoBehaviour {

	public string GetDataName() {
		return name + ":GameObject";
	}

	public void PutData(Hashtable data) {
		foreach (ComponentPuppet p in this.FindComponentsInDescendents<ComponentPuppet>()) {
			object o = data[p.GetDataName()];
			if (o != null) {
				p.PutData(o);
			}
		}
	}
}
