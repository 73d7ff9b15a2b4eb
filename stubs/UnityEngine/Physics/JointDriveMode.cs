// Stand-in for Unity's JointDriveMode, with Unity's values.
namespace UnityEngine
{
	public enum JointDriveMode
	{
		None = 0,
		Velocity = 2
	}
}
