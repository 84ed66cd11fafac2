// Stand-in for the Unity engine: SystemInfo, facts about this machine.
using System;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		public static int systemMemorySize
		{
			get
			{
				long bytes = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
				return (int)(bytes / (1024 * 1024));
			}
		}
		public static string processorType { get { return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static bool supportsImageEffects { get { return false; } }
		/// <summary>
		/// Always false; Unity answers by what the graphics device supports.
		/// </summary>
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return false; }
	}
}
