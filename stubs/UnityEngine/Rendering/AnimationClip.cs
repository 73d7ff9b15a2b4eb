// Stand-in for Unity's AnimationClip: a named animation asset.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}
}
