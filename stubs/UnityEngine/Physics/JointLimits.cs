// Stand-in for Unity's JointLimits: the angles (degrees) a limited hinge stays between.
namespace UnityEngine
{
	public struct JointLimits
	{
		public float min;
		public float max;
	}
}
