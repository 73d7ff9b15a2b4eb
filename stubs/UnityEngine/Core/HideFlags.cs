// Stand-in for Unity's HideFlags (editor hints; kept, never acted on).
namespace UnityEngine
{
	public enum HideFlags
	{
		NotEditable = 8
	}
}
