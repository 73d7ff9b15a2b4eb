/*
 * Gathers descendant ComponentSerializers' data into a Hashtable keyed by data name. GetData takes
 * only those reporting HasData; GetFullState takes all of them.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class GameObjectSerializer : MonoBehaviour {

	public bool HasData() {
		return this.FindComponentsInDescendents<ComponentSerializer>().Any((s) => s.HasData());
	}
	
	public string GetDataName() {
		return name + ":GameObject";
	}

	public Hashtable GetData() {
		Hashtable result = new Hashtable();
		foreach (ComponentSerializer c in this.FindComponentsInDescendents<ComponentSerializer>()) {
			if (c.HasData()) {
				// Add throws on a duplicate key, so no two components may share a data name.
				result.Add(c.GetDataName(), c.GetData());
			}
		}
		return result;
	}

	public Hashtable GetFullState() {
		Hashtable result = new Hashtable();
		foreach (ComponentSerializer c in this.FindComponentsInDescendents<ComponentSerializer>()) {
			result.Add(c.GetDataName(), c.GetData());
		}
		return result;
	}
}
