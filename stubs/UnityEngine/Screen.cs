// Stand-in for the engine's Screen and ScreenOrientation: the device screen, its size set by the host.
namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Screen
	{
		/// <summary>Pixels; the host may set them (default 1136 x 640).</summary>
		public static int width { get; set; } = 1136;
		public static int height { get; set; } = 640;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;

		internal static void Reset()
		{
			width = 1136;
			height = 640;
			orientation = ScreenOrientation.LandscapeLeft;
			autorotateToPortrait = autorotateToPortraitUpsideDown = true;
		}
	}
}
