// Stand-in for Unity's ConfigurableJoint: with a velocity drive on x (and some force) each fixed step
// gives its body the target speed along the joint's axis, so the body slides along it.
namespace UnityEngine
{
	public class ConfigurableJoint : Joint
	{
		public JointDrive xDrive { get; set; }
		public Vector3 targetVelocity { get; set; }

		internal void Step()
		{
			Rigidbody body = GetComponent<Rigidbody>();
			if (xDrive.mode == JointDriveMode.Velocity && xDrive.maximumForce > 0 && body != null && !body.isKinematic)
				body.velocity = transform.TransformDirection(axis.normalized * targetVelocity.x);
		}
	}
}
