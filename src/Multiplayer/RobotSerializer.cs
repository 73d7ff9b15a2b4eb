/*
 * Adds a TransformSerializer on wake so the robot's pose joins its serialized data.
 */
using UnityEngine;

public class RobotSerializer : GameObjectSerializer {
	
	private void Awake() {
		gameObject.AddComponent<TransformSerializer>();
	}
}
