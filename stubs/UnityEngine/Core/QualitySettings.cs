// Stand-in for Unity's QualitySettings: the chosen quality level, held (nothing is rendered).
namespace UnityEngine
{
	public static class QualitySettings
	{
		internal static int level;

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			level = index;
		}
	}
}
