// Stand-in for the Unity engine: Application (platform, data folders under the working directory, level loading, quit).
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static string s_DataRoot;
		static string s_LoadedLevelName = "";
		static int s_LoadedLevel;

		/// <summary>Folder under which the data folders (persistent, streaming assets, cache) are kept; default the working directory.</summary>
		public static string dataRoot
		{
			get { return s_DataRoot ?? Directory.GetCurrentDirectory(); }
			set { s_DataRoot = value; }
		}

		static string Folder(string name)
		{
			string path = Path.Combine(dataRoot, name);
			Directory.CreateDirectory(path);
			return path.Replace('\\', '/');
		}

		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		public static string streamingAssetsPath { get { return Folder("StreamingAssets"); } }
		public static string dataPath { get { return Folder("Data"); } }

		static RuntimePlatform s_Platform = DetectPlatform();
		static RuntimePlatform DetectPlatform()
		{
			if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
			if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
			return RuntimePlatform.LinuxPlayer;
		}
		public static RuntimePlatform platform
		{
			get { return s_Platform; }
			set { s_Platform = value; }
		}

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform
		{
			get { return s_Platform == RuntimePlatform.Android || s_Platform == RuntimePlatform.IPhonePlayer; }
		}
		public static bool isFocused { get; internal set; } = true;
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get; set; } = "1.0";
		public static string unityVersion { get { return "5.6.0f1"; } }
		public static string productName { get; set; } = "Game";
		public static string companyName { get; set; } = "";
		public static string identifier { get; set; } = "";
		public static string bundleIdentifier { get { return identifier; } set { identifier = value; } }
		public static string systemLanguageName { get { return systemLanguage.ToString(); } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string absoluteURL { get { return ""; } }

		// ---- levels ----

		public static int loadedLevel { get { return s_LoadedLevel; } }
		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static bool isLoadingLevel { get; private set; }
		public static int levelCount { get { return 1; } }

		static void DoLoad(string name, int index, bool additive)
		{
			if (!additive) PlayerLoop.UnloadScene();
			s_LoadedLevelName = name ?? "";
			s_LoadedLevel = index;
			isLoadingLevel = false;
			Time.LevelLoaded();
			PlayerLoop.SendToAll("OnLevelWasLoaded", index);
		}

		public static void LoadLevel(string name) { DoLoad(name, 0, false); }
		public static void LoadLevel(int index) { DoLoad("", index, false); }
		public static void LoadLevelAdditive(string name) { DoLoad(name, 0, true); }
		public static void LoadLevelAdditive(int index) { DoLoad("", index, true); }

		static AsyncOperation LoadAsync(string name, int index, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			isLoadingLevel = true;
			op.m_Progress = 0.9f;
			PlayerLoop.AtEndOfFrame(() =>
			{
				DoLoad(name, index, additive);
				op.SetDone();
			});
			return op;
		}
		public static AsyncOperation LoadLevelAsync(string name) { return LoadAsync(name, 0, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadAsync("", index, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return LoadAsync(name, 0, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return LoadAsync("", index, true); }

		// ---- misc ----

		public static void Quit() { PlayerLoop.RequestQuit(); }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;
		static LogCallback s_LegacyHandler;
		public static void RegisterLogCallback(LogCallback handler) { s_LegacyHandler = handler; }
		public static void RegisterLogCallbackThreaded(LogCallback handler) { s_LegacyHandler = handler; }

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback h = logMessageReceived;
			if (h != null) h(condition, stackTrace, type);
			h = logMessageReceivedThreaded;
			if (h != null) h(condition, stackTrace, type);
			h = s_LegacyHandler;
			if (h != null) h(condition, stackTrace, type);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		XBOX360 = 10,
		PS3 = 9,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17,
		WSAPlayerX86 = 18,
		WSAPlayerX64 = 19,
		WSAPlayerARM = 20
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
		Hungarian = 18
	}
}
