// Stand-in for Unity's WrapMode: what an animation does past its end.
namespace UnityEngine
{
	public enum WrapMode
	{
		Loop = 2,
		ClampForever = 8
	}
}
