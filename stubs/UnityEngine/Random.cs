// Stand-in for the Unity engine: Random, a seeded pseudo-random source.
namespace UnityEngine
{
	public sealed class Random
	{
		static System.Random s_Random = new System.Random();

		/// <summary>A float in [min, max] (both inclusive, as Unity).</summary>
		public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }

		/// <summary>An int in [min, max) (max exclusive, as Unity); min when max is not above min.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_Random.Next(min, max);
		}
	}
}
