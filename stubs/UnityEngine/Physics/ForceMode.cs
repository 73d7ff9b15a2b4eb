// Stand-in for Unity's ForceMode.
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0
	}
}
