// Stand-in for Unity's GUILayoutOption: a size given to one GUILayout control (negative when not given).
namespace UnityEngine
{
	public class GUILayoutOption
	{
		internal float width = -1;
		internal float height = -1;
		internal bool expandHeight;
	}
}
