/*
 * Drives a Unity hinge joint as a rotational robot joint through its motor, and holds the joint at
 * a stored pose whenever it is not moving. Init records the neutral local rotation, and the
 * Position setter and MoveToward turn angles into rotations about the hinge axis relative to that
 * neutral pose. On each call RunJoint smooths the hinge velocity, sets the motor's target velocity
 * and force, and then either refreshes the held pose from the current rotation or snaps back to
 * it. lastRot is the held pose shared by OnEnable, setPosition and RunJoint.
 */
using UnityEngine;

[RequireComponent(typeof (HingeJoint))]
[RequireComponent(typeof (Rigidbody))]
public class PhysicsJoint : RobotJoint {
	private float smoothedVelocity;
	private bool isMoving;

	public bool freeSpin = true;
	public float stickingSpeed = 15;
	public float stickingTorque = 0.03f;

	private Quaternion lastRot = Quaternion.identity;
	private Quaternion neutralRotation = Quaternion.identity;

	protected override void Init() {
		base.Init();
		neutralRotation = transform.localRotation;
		lastRot = transform.localRotation;
		// With freeSpin off, the body starts kinematic.
		rigidbody.isKinematic = !freeSpin;
	}

	private void OnEnable() {
		// The held pose is the current rotation relative to neutral, passed through
		// VectorHelper.AlignedComponent with the hinge axis, then expressed from neutral again.
		lastRot = neutralRotation * VectorHelper.AlignedComponent(Quaternion.Inverse(neutralRotation) * transform.localRotation, Axis);
		hingeJoint.useMotor = true;
	}

	private void OnDisable() {
		// Zero speed is below stickingSpeed, so unless the joint is puppeted this leaves the motor
		// holding at target velocity 0 with stickingTorque force.
		RunJoint(0, 0);

		if (freeSpin)
			hingeJoint.useMotor = false;
		if(!rigidbody.isKinematic){
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
	}

    public override float Position {
        get { return hingeJoint.angle; }
        set {
	        setPosition(neutralRotation * Quaternion.AngleAxis(value, Axis));
        }
    }

	protected void setPosition(Quaternion q) {
		lastRot = q;
		// Under free spin the rigidbody is posed in world space, so the local pose is composed
		// with the parent's rotation.
		if (freeSpin && !enablePuppet) {
			rigidbody.rotation = transform.parent.rotation * q;
		}
		else {
			transform.localRotation = q;
		}
	}
    
	public override float Velocity {
		get { return smoothedVelocity; }
    }

    public override Vector3 Axis {
	    get {return hingeJoint.axis;}
    }

    public override bool IsMoving {
	    get { return isMoving; }
    }

    public override float MinPosition {
		get { return hingeJoint.useLimits ? hingeJoint.limits.min : -180; }
    }

    public override float MaxPosition {
		get { return hingeJoint.useLimits ? hingeJoint.limits.max : 180; }
    }

    public override Type JointType {
	    get {
			return Type.Rotational;
	    }
    }

    protected override void MoveToward(float target) {
        // With a 0.02 s fixed step, t is 0.1, so each step covers 10% of the remaining angle, and
        // LerpAngle takes the short way across ±180.
        Position = Mathf.LerpAngle(Position, target, Time.fixedDeltaTime * 5);
    }

    protected override void RunJoint(float torque, float speed) {
		rigidbody.isKinematic = enablePuppet;
		if (rigidbody.isKinematic) {
			smoothedVelocity = 0;
			return;
		}

	    // Each call keeps half the old value: old 0 and hinge 40 give 20.
	    smoothedVelocity = smoothedVelocity * 0.5f + hingeJoint.velocity * 0.5f;
		var s = Mathf.Sign(torque) * speed;
		// Free-spinning joints count as moving by measured velocity; otherwise by commanded speed.
		isMoving = Mathf.Abs(freeSpin ? smoothedVelocity : s) > stickingSpeed;
		// Slow commands become a hold. Speed 10 with torque -2 gives s = -10, whose magnitude is
		// under 15, so the target becomes 0 with force 0.03.
		if (Mathf.Abs(s) < stickingSpeed) {
			s = 0;
			torque = stickingTorque;
		}
        var m = hingeJoint.motor;
		m.targetVelocity = s;
        // Motor force is taken as a magnitude; direction comes only from the sign in
        // targetVelocity.
        m.force = Mathf.Abs(torque);
        hingeJoint.motor = m;
        if (IsMoving) {
	        lastRot = neutralRotation * VectorHelper.AlignedComponent(Quaternion.Inverse(neutralRotation) * transform.localRotation, Axis);
        }
        else {
			// When idle, the joint returns to the held pose and copies the connected body's spin
			// so it rides along with it.
			setPosition(lastRot);
        	rigidbody.angularVelocity = hingeJoint.connectedBody.angularVelocity;
        }
    }
}
