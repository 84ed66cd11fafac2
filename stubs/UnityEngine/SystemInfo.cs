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
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return false; }
	}
}
