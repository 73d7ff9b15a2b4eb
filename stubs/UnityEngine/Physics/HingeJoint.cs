// Stand-in for Unity's HingeJoint: while its motor runs (useMotor, force > 0) each fixed step turns the object
// about its local axis at the motor's speed, within the limits when they are used; angle is measured from where it started.
using System;

namespace UnityEngine
{
	public class HingeJoint : Joint
	{
		Quaternion rest;
		bool resting;

		public JointMotor motor { get; set; }
		public bool useMotor { get; set; }
		public JointLimits limits { get; set; }
		public bool useLimits { get; set; }
		public float velocity { get; private set; }

		public float angle
		{
			get
			{
				Quaternion turn = Quaternion.Inverse(Rest()) * transform.localRotation;
				Vector3 a = axis.normalized;
				float degrees = (float)(2 * Math.Atan2(turn.x * a.x + turn.y * a.y + turn.z * a.z, turn.w) * 180 / Math.PI);
				return degrees > 180 ? degrees - 360 : (degrees <= -180 ? degrees + 360 : degrees);
			}
		}

		Quaternion Rest()
		{
			if (!resting)
			{
				rest = transform.localRotation;
				resting = true;
			}
			return rest;
		}

		internal void Step()
		{
			Rigidbody body = GetComponent<Rigidbody>();
			velocity = 0;
			if (!useMotor || motor.force <= 0 || motor.targetVelocity == 0 || (body != null && body.isKinematic))
				return;
			float before = angle;
			float after = before + motor.targetVelocity * Time.fixedDeltaTime;
			if (useLimits)
				after = Mathf.Clamp(after, limits.min, limits.max);
			transform.localRotation = Rest() * Quaternion.AngleAxis(after, axis);
			velocity = (after - before) / Time.fixedDeltaTime;
		}
	}
}
