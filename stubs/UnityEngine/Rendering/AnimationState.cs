// Stand-in for Unity's AnimationState: the playback settings of one clip of an Animation.
namespace UnityEngine
{
	public class AnimationState
	{
		public WrapMode wrapMode;
		public bool enabled;
		public float weight;
		public float speed = 1;
		public float normalizedTime;
	}
}
