// Stand-in for Unity's JointDrive: how a ConfigurableJoint drives along an axis.
namespace UnityEngine
{
	public struct JointDrive
	{
		public JointDriveMode mode;
		public float maximumForce;
	}
}
