// Stand-in for Unity's AudioClip: a named sound asset.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
