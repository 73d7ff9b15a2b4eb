/*
 * Adds a TransformPuppet on wake so received pose data moves this object.
 */
using UnityEngine;

public class SharedObjectPuppet : GameObjectPuppet {

	private void Awake() {
		gameObject.AddComponent<TransformPuppet>();
	}
}
