// Stand-in for UnityEngine.Random (seeded pseudo-random numbers; int Range excludes max, float Range includes it).
using System;

namespace UnityEngine
{
	/// <summary>Static pseudo-random numbers.</summary>
	public static class Random
	{
		static System.Random generator = new System.Random();

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return (float)(generator.Next(0, 0x1000001) / (double)0x1000000); }
		}

		/// <summary>A float in [min, max], both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>An int in [min, max) (min when max &lt;= min).</summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return generator.Next(min, max);
		}
	}
}
