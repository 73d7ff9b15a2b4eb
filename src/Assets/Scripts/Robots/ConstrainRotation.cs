/*
 * On each physics step, removes any rotation except the turn about the hinge axis, measured from
 * the local rotation captured in Awake.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

[RequireComponent(typeof (Rigidbody))]
[RequireComponent(typeof (HingeJoint))]
public class ConstrainRotation : MonoBehaviour {
	private Quaternion neutralRotation;
	private Quaternion inverseNeutral;

	private void Awake() {
		neutralRotation = transform.localRotation;
		inverseNeutral = Quaternion.Inverse(neutralRotation);
	}
	
	private void FixedUpdate() {
		var axis = hingeJoint.axis;
		// The rotation is moved into the neutral frame before it is filtered by the hinge axis,
		// then moved back into local space.
		var rot = neutralRotation * VectorHelper.AlignedComponent(inverseNeutral * transform.localRotation, axis);
		transform.localRotation = rot;
	}
}
