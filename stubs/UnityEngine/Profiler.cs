// Stand-in for the Unity engine: the legacy UnityEngine.Profiler memory figures, read from the .NET runtime.
using System;

namespace UnityEngine
{
	public sealed class Profiler
	{
		public static uint usedHeapSize { get { return (uint)Math.Min(uint.MaxValue, (ulong)GC.GetTotalMemory(false)); } }
		public static long GetMonoHeapSize() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
		public static long GetMonoUsedSize() { return GC.GetTotalMemory(false); }
	}
}
