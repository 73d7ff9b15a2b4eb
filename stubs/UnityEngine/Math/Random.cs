// Stand-in for Unity's Random: a seedable pseudo-random generator.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();

		public static int seed
		{
			set { generator = new System.Random(value); }
		}

		// min inclusive, max exclusive (max itself when min == max)
		public static int Range(int min, int max)
		{
			return min < max ? generator.Next(min, max) : min;
		}
	}
}
