/*
 * Reports data only after the transform moves over 0.001 units or turns over 0.01 degrees from the
 * pose last returned by GetData, which stores that pose as the new baseline.
 */
using UnityEngine;

public class TransformSerializer : MonoBehaviour, ComponentSerializer {
	private Vector3 puppetPosition;
	private Quaternion puppetRotation;

	public bool HasData() {
		return Vector3.Distance(puppetPosition, transform.position) > 0.001 
			|| Quaternion.Angle(puppetRotation, transform.rotation) > 0.01;
	}
	
	public string GetDataName() {
		return name + ":Transform";
	}

	public object GetData() {
		puppetPosition = transform.position;
		puppetRotation = transform.rotation;
		Vector3 euler = puppetRotation.eulerAngles;
		return new float[]{puppetPosition.x, puppetPosition.y, puppetPosition.z, euler.x, euler.y, euler.z};
	}
}
