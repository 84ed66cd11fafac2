// Stand-in for the Unity engine: Screen and Resolution (a fixed-size window unless set).
namespace UnityEngine
{
	public sealed class Screen
	{
		static int s_Width = 1280;
		static int s_Height = 720;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static float dpi { get { return 96f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static Resolution currentResolution
		{
			get { return new Resolution { width = s_Width, height = s_Height }; }
		}
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }

		/// <summary>
		/// Ignores fullscreen, as the overload below also ignores the refresh rate, and resizes at
		/// once; Unity applies them when the frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
		}
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			SetResolution(width, height, fullscreen);
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public override string ToString() { return width + " x " + height; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
