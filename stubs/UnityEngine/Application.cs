// Stand-in for the Unity engine: Application (platform, data folders under the working directory, level loading, quit).
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		// a folder of the working directory, made when first asked for
		static string Folder(string name)
		{
			string path = Path.Combine(Directory.GetCurrentDirectory(), name);
			Directory.CreateDirectory(path);
			return path.Replace('\\', '/');
		}

		/// <summary>The game's data folder: the folder that holds Resources/ (see Resources.root).</summary>
		public static string dataPath { get { return Resources.root.Replace('\\', '/'); } }
		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		/// <summary>The read-only data shipped with the game: StreamingAssets/ in the data folder.</summary>
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

		static readonly RuntimePlatform s_Platform = DetectPlatform();
		static RuntimePlatform DetectPlatform()
		{
			if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
			if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
			return RuntimePlatform.LinuxPlayer;
		}
		public static RuntimePlatform platform { get { return s_Platform; } }

		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform
		{
			get { return s_Platform == RuntimePlatform.Android || s_Platform == RuntimePlatform.IPhonePlayer; }
		}
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		public static NetworkReachability internetReachability
		{
			get
			{
				return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
					? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			}
		}

		// ---- levels ----

		/// <summary>Loads a level: at the end of the frame every object not kept with DontDestroyOnLoad goes
		/// (there are no scene files here, so the level itself brings no objects), then OnLevelWasLoaded is sent.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			PlayerLoop.AtEndOfFrame(() =>
			{
				PlayerLoop.UnloadScene();
				PlayerLoop.SendToAll("OnLevelWasLoaded", 0);
				op.SetDone();
			});
			return op;
		}

		// ---- misc ----

		public static void Quit() { PlayerLoop.RequestQuit(); }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum ThreadPriority
	{
		Low = 0,
		Normal = 2
	}
}
