// Stand-in for the engine's Time: the clock that Engine.Frame advances.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		private static float s_TimeScale = 1f;

		/// <summary>Seconds of game time the current frame took (fixedDeltaTime inside FixedUpdate).</summary>
		public static float deltaTime { get; internal set; }

		/// <summary>Seconds of real time the current frame took, whatever the time scale.</summary>
		public static float unscaledDeltaTime { get; internal set; }

		/// <summary>Game (scaled) time at the start of this frame.</summary>
		public static float time => (float)s_Time;
		public static float timeScale { get => s_TimeScale; set => s_TimeScale = value < 0f ? 0f : value; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			s_Time = 0.0;
			s_TimeScale = 1f;
			deltaTime = unscaledDeltaTime = 0f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
