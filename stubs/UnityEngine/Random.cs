// Stand-in for Unity's Random: Range and value, repeatable after InitState.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			// A seed repeats its sequence here, but the numbers differ from Unity's, which come
			// from its own generator rather than System.Random.
			generator = new System.Random(seed);
		}

		// 0..1, both ends included.
		public static float value
		{
			get { return generator.Next(0, 16777217) / 16777216f; }
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive)
			{
				return minInclusive + generator.Next(maxExclusive - minInclusive);
			}
			if (minInclusive > maxExclusive)
			{
				return minInclusive - generator.Next(minInclusive - maxExclusive);
			}
			return minInclusive;
		}
	}
}
