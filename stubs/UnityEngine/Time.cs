// Stand-in for the Unity engine: Time, the frame clock that PlayerLoop.RunFrame advances.
namespace UnityEngine
{
	public sealed class Time
	{
		static float s_Time;
		static float s_UnscaledTime;
		static float s_DeltaTime;
		static float s_UnscaledDeltaTime;
		static float s_SmoothDeltaTime;
		static float s_FixedTime;
		static float s_LevelLoadTime;
		static int s_FrameCount;
		static float s_TimeScale = 1f;

		public static float time { get { return s_Time; } }
		public static float unscaledTime { get { return s_UnscaledTime; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float smoothDeltaTime { get { return s_SmoothDeltaTime; } }
		public static float fixedTime { get { return s_FixedTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
		/// <summary>Seconds since start, by the frame driver's clock (unscaled).</summary>
		public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static int renderedFrameCount { get { return s_FrameCount; } }
		public static float captureFramerate { get; set; }
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float unscaledDelta)
		{
			if (unscaledDelta < 0f) unscaledDelta = 0f;
			s_FrameCount++;
			s_UnscaledDeltaTime = unscaledDelta;
			s_UnscaledTime += unscaledDelta;
			float scaled = unscaledDelta;
			if (scaled > maximumDeltaTime) scaled = maximumDeltaTime;
			s_DeltaTime = scaled * s_TimeScale;
			s_Time += s_DeltaTime;
			s_SmoothDeltaTime = s_FrameCount == 1 ? s_DeltaTime : s_SmoothDeltaTime + (s_DeltaTime - s_SmoothDeltaTime) * 0.2f;
		}
		internal static void SetFixedTime(float t) { s_FixedTime = t; }
		internal static void LevelLoaded() { s_LevelLoadTime = s_Time; }
	}
}
