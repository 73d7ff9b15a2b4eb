/*
 * Adds a TransformSerializer on wake so this object's pose joins its serialized data.
 */
using UnityEngine;

public class SharedObjectSerializer : GameObjectSerializer {
	
	private void Awake() {
		gameObject.AddComponent<TransformSerializer>();
	}
}
