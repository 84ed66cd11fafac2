// Stand-in for the Unity engine: Input (keys, mouse and touches); it reports no input unless a driver sets some.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly List<Touch> s_Touches = new List<Touch>();

		/// <summary>Driver hook: the key is held (down/up edges are seen for the next frame's queries).</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (held && s_Held.Add(key)) s_Down.Add(key);
			if (!held && s_Held.Remove(key)) s_Up.Add(key);
		}
		// the one-frame down/up edges end with the frame
		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
		}
		/// <summary>Driver hook: the touches of this frame.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches.Clear();
			s_Touches.AddRange(touches);
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began = 0,
		Ended = 3,
		Canceled = 4
	}
}
