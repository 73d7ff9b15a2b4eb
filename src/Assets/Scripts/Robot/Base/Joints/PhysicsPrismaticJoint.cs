/*
 * Slides a rigidbody along its ConfigurableJoint axis, taking position as the offset from the
 * start-of-run local position projected onto that axis. RunJoint sets the joint's target velocity
 * and force limit each step, turns near-zero speeds into a hold at stickingForce, and keeps a
 * smoothed velocity. When the joint is not moving it is put back at lastPos, which RunJoint and
 * the Position setter both keep current.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(ConfigurableJoint))]
public class PhysicsPrismaticJoint : RobotJoint {

	private float lastPos;
	private float smoothedVelocity;
	
	public float minPos;
	public float maxPos;
	
	public bool freeSpin = true;
	public float stickingSpeed = 0.01f;
	public float stickingForce = 3;
	
	private Vector3 neutralPosition = Vector3.zero;
	private Quaternion neutralRotation = Quaternion.identity;
	
	protected override void Init () {
		base.Init ();
		neutralPosition = transform.localPosition; // position at start of run
		neutralRotation = transform.localRotation;
		// Runs after the neutral pose is captured, so lastPos starts at 0 and the drive starts in
		// velocity mode.
		OnEnable ();
	}
	
	private void OnEnable() {
		lastPos = Vector3.Dot(transform.localPosition - neutralPosition, Axis);
		var drive = GetComponent<ConfigurableJoint>().xDrive; // Turn on joint drive
		drive.mode = JointDriveMode.Velocity;
		GetComponent<ConfigurableJoint>().xDrive = drive;
	}
	
	private void OnDisable() {
		// Zero speed turns into a hold at stickingForce, unless puppet mode makes the body
		// kinematic.
		RunJoint(0, 0);

		if (freeSpin) {
			var drive = GetComponent<ConfigurableJoint>().xDrive; // Turn off joint drive
			drive.mode = JointDriveMode.None;
			GetComponent<ConfigurableJoint>().xDrive = drive;
		}
		if(!rigidbody.isKinematic){
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	public override float Position {
		get {
			return Vector3.Dot(transform.localPosition - neutralPosition, Axis);
		}
		set {
			// Out-of-range targets are pinned, so 0.7 with a range of 0 to 0.5 becomes 0.5.
			value = Mathf.Clamp(value, minPos, maxPos);
			if (freeSpin && !enablePuppet) {
				// A physics body is moved through rigidbody.position in world space, so the
				// neutral local point is converted through the parent first.
				rigidbody.position = transform.parent.TransformPoint(neutralPosition + value * Axis);
			}
			else {
				transform.localPosition = neutralPosition + value * Axis;
			}
			lastPos = value;
		}
	}
	
	public override float Velocity {
		get { return smoothedVelocity; }
	}
	
	public override Vector3 Axis {
		get { 
			return GetComponent<ConfigurableJoint>().axis.normalized; 
		}
	}
	
	public override float MinPosition {
		get { return minPos; }
	}
	
	public override float MaxPosition {
		get { return maxPos; }
	}
	
	public override bool IsMoving {
		get { return Mathf.Abs (smoothedVelocity) > stickingSpeed; }
	}
	
	public override Type JointType {
		get {
			return Type.Prismatic;
		}
	}

	protected override void MoveToward(float target) {
		// Closes a fixed fraction of the gap each step; with a 0.02 s fixed step that is 10
		// percent.
		Position = Mathf.Lerp(Position, target, Time.fixedDeltaTime * 5);
    }

	protected override void RunJoint(float force, float speed) {
		transform.localRotation = neutralRotation;
		rigidbody.isKinematic = enablePuppet;
		if (rigidbody.isKinematic) {
			smoothedVelocity = 0;
			return;
		}

		if (Mathf.Abs(speed) < stickingSpeed) {
			speed = 0;
			force = stickingForce;
		}

		var drive = GetComponent<ConfigurableJoint>().xDrive;
		// A negative force reverses direction: force -2 at speed 0.3 gives target -0.3 with a
		// limit of 2.
		var vel = Mathf.Sign(force) * speed;
		
		GetComponent<ConfigurableJoint>().targetVelocity = new Vector3(vel, 0, 0);	
		drive.maximumForce = Mathf.Abs(force);
		
        GetComponent<ConfigurableJoint>().xDrive = drive;

		// Moves halfway toward each new sample, so 0.2 followed by a reading of 0.4 gives 0.3.
		smoothedVelocity = smoothedVelocity * 0.5f + (freeSpin ? Vector3.Dot(transform.InverseTransformDirection(rigidbody.velocity), Axis) : vel) * 0.5f;
		if(IsMoving) {
			lastPos = Position;
			if(lastPos < minPos || lastPos > maxPos){
				Position = lastPos;
			} 
		} else {
			// While stopped, the body is held at the last position recorded while moving and takes
			// the connected body's angular velocity.
			Position = lastPos;
        	rigidbody.angularVelocity = GetComponent<ConfigurableJoint>().connectedBody.angularVelocity;
		}
	}
}
