using UnityEngine;

public class RobotPuppet : GameObjectPuppet {
	private void Awake() {
		//remove all sensor and motor components; the puppet only follows remote data
		foreach (RobotSensor sensor in this.FindComponentsInDescendents<RobotSensor>()) {
			GameObject.DestroyImmediate(sensor);
		}
		foreach (RobotMotor motor in this.FindComponentsInDescendents<RobotMotor>()) {
			GameObject.DestroyImmediate(motor);
		}
		gameObject.AddComponent<TransformPuppet>();
	}
}
