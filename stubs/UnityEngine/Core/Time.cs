// Stand-in for Unity's Time: game time driven by Engine.Frame, one fixed step of 0.02 s a frame.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static int frames;
		internal static int levelFrame;

		/// <summary>
		/// Fixed at 0.02 here with no setter, unlike Unity, where fixedDeltaTime can be set and
		/// 0.02 is only the default.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float deltaTime { get { return fixedDeltaTime; } }
		public static float time { get { return (float)(frames * 0.02); } }
		public static float fixedTime { get { return time; } }
		public static float timeSinceLevelLoad { get { return (float)((frames - levelFrame) * 0.02); } }
	}
}
