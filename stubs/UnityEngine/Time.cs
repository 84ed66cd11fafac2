// Stand-in for the Unity engine: Time, the frame clock that PlayerLoop.RunFrame advances.
namespace UnityEngine
{
	public sealed class Time
	{
		static float s_Time;
		static float s_UnscaledTime;
		static float s_DeltaTime;
		static float s_UnscaledDeltaTime;
		static int s_FrameCount;
		static float s_TimeScale = 1f;
		// a frame's game time advances by at most this much, as in Unity
		const float MaximumDeltaTime = 0.3333333f;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		/// <summary>Seconds since start, by the frame driver's clock (unscaled).</summary>
		public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
		public static int frameCount { get { return s_FrameCount; } }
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
			if (scaled > MaximumDeltaTime) scaled = MaximumDeltaTime;
			s_DeltaTime = scaled * s_TimeScale;
			s_Time += s_DeltaTime;
		}
	}
}
