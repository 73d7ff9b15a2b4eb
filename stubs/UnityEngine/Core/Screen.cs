// Stand-in for Unity's Screen: the size the host gives (800x600 unless it says otherwise).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return Engine.ScreenWidth; } }
		public static int height { get { return Engine.ScreenHeight; } }
	}
}
