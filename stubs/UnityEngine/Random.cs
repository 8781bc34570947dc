// Stand-in for the engine's Random: ranges and values from a seedable generator.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_Random = new System.Random();
		private static int s_Seed;

		/// <summary>Setting it restarts the sequence from that seed.</summary>
		public static int seed
		{
			get => s_Seed;
			set
			{
				s_Seed = value;
				s_Random = new System.Random(value);
			}
		}

		/// <summary>An int from min up to but not including max (from max + 1 up to min when max is the smaller).</summary>
		public static int Range(int min, int max) => min == max ? min : min < max ? s_Random.Next(min, max) : s_Random.Next(max + 1, min + 1);

		/// <summary>A float between min and max, both included; the bounds may come in either order.</summary>
		public static float Range(float min, float max) => min + (max - min) * value;

		/// <summary>A float in 0..1, both included.</summary>
		public static float value => (float)(s_Random.Next(0, 16777217) / 16777216.0);
	}
}
