// Stand-in for Unity 4's engine (UnityEngine): UnityEngine.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		// Unity: min inclusive, max exclusive (min when they are equal).
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return s_Rng.Next(min, max);
			return s_Rng.Next(max + 1, min + 1);
		}

		// Unity: min and max both inclusive.
		public static float Range(float min, float max)
		{
			return min + (float)s_Rng.NextDouble() * (max - min);
		}
	}
}
