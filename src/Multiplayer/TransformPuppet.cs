/*
 * Eases its object toward the last received pose: six floats, position x, y, z then Euler x, y, z,
 * as TransformSerializer sends them.
 */
using UnityEngine;

public class TransformPuppet : MonoBehaviour, ComponentPuppet {
	private Vector3 correctPlayerPos;
	private Quaternion correctPlayerRot;

	public virtual string GetDataName() {
		return name + ":Transform";
	}
	
	private void Awake() {
		// Disabled until the first PutData, so FixedUpdate never pulls toward a zero pose.
		enabled = false;
	}
	
	public virtual void PutData(object data) {
		float[] fdata = (float[])data;
		correctPlayerPos = new Vector3(fdata[0], fdata[1], fdata[2]);
		correctPlayerRot = Quaternion.Euler(fdata[3], fdata[4], fdata[5]);
		enabled = true;
	}

	private void FixedUpdate() {
		// E.g. fixedDeltaTime 0.02 gives 0.1, closing a tenth of the remaining gap each step.
		transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.fixedDeltaTime * 5);
		transform.rotation = Quaternion.Slerp(transform.rotation, correctPlayerRot, Time.fixedDeltaTime * 5);
	}
	
}
