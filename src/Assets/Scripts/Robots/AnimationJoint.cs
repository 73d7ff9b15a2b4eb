/*
 * Drives an Animation clip as if it were a joint. Each RunJoint call adds a signed velocity to the
 * position and keeps it within 0..positionScale unless looping. It then maps the position to a
 * normalized clip time and samples the clip while it is frozen. Init poses the clip once at the
 * current position with zero velocity.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationJoint : RobotJoint {
	float velocity;
	public float positionScale = 1;
	
	public Vector3 axis;
	public RobotJoint.Type jointType;
	public bool invert, loop;
	
	public float position;
	public override float Position {
		get { return position; }
		set { position = value; }
	}
	
	public override float Velocity { get { return velocity; } }
	public override Vector3 Axis { get { return axis; } }
	
	public override float MinPosition { get { return 0; } }
	public override float MaxPosition { get { return positionScale; } }
	
	public override bool IsMoving { get { return Mathf.Abs(velocity) > 0.00001; } }
	public override Type JointType { get { return jointType; } }
	
	protected override void MoveToward(float target) {
		// This closes 5·fixedDeltaTime of the remaining gap per call, e.g. 10% at 0.02 s steps, so
		// the target is approached but not reached exactly.
		Position = Mathf.Lerp(Position, target, Time.fixedDeltaTime * 5);
	}

	protected override void Init()
	{
		RunJoint(0, 0);
	}
	
	protected override void RunJoint(float torque, float speed) {
		// The sign of the torque picks the direction and speed gives the magnitude, so a torque of
		// zero still moves at +speed, because Mathf.Sign(0) is 1.
		velocity = Mathf.Sign(torque) * speed;
		Position = Position + Time.fixedDeltaTime * velocity;
		if (!loop) {
			Position = Mathf.Clamp(Position, 0, positionScale);
		}
		float pos = Position / positionScale;
		if (loop) {
			// This keeps only the fractional part, e.g. 2.3 becomes 0.3 and -0.2 becomes 0.8.
			pos -= Mathf.Floor(pos);
			pos = Mathf.Clamp01(pos);
		}
		AnimationState anim = animation[animation.clip.name];
		anim.wrapMode = loop ? WrapMode.Loop : WrapMode.ClampForever;
		anim.enabled = true;
		anim.weight = 1;
		// With speed 0 the clip does not play on its own, so normalizedTime alone sets the pose.
		anim.speed = 0;
		anim.normalizedTime = invert ? 1 - pos : pos;
		animation.Sample();
	}
}
