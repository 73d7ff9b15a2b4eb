// Stand-in for Unity's JointMotor: the speed (degrees a second) a hinge motor turns at, and its force.
namespace UnityEngine
{
	public struct JointMotor
	{
		public float targetVelocity;
		public float force;
	}
}
