/*
 * Holds process-wide static settings with built-in defaults and grades the device into a quality
 * level. LoadDebugInfo reads a text file under the persistent data path and passes each non-empty
 * line to SetDebugInfo, which overwrites the matching static field. Any value read before
 * LoadDebugInfo runs is the default. CalcAndroidLevel combines the memory, CPU and screen grades
 * into 0, 1 or 2.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;

using UnityEngine;
using BelraVex;

namespace UEPlatform
{
	public class Platform
	{
		public static string DEBUG_CONFIG_FILE = BelraVexRoot.PersistentDataPath + "/debugconf.txt";
		/// <summary>
		/// Becomes true whenever the debug file opens, even if no line in it matches a key.
		/// </summary>
		public static bool UseDebugSet = false;

		/// <summary>
		/// Every field from here to IgnoreVersionCheck can be overridden by a debug-file key of the
		/// same name, except this one, whose key is "Platform".
		/// </summary>
		public static PLATFORM_TYPE CurPlatform = PLATFORM_TYPE.PLATFORM_ANDROID; //default android
		/// <summary>
		/// Ports are kept as strings. Only the URL keys and ServerListPort have double quotes
		/// stripped when read from the file.
		/// </summary>
		public static string VersionServerUrl = "login.game.example"; //default
		public static string VersionServerPort = "80"; //default
		public static string UpdateServerUrl = "update.game.example"; //default
		public static string UpdateServerPort = "80"; //default
        public static string SecondUpdateServerUrl = "update.game.example";
        public static string SecondUpdateServerPort = "80";
        public static GAME_ID GameID = GAME_ID.VIETNAM_ANDROID;
        public static string ServerListUrl = "login.game.example";
        public static string ServerListPort = "80";

        public static string JYMFFileName = string.Empty;

		public static bool SkipUpdate = false;
        public static bool SkipAccessServerList = false;
		public static bool ForceNoSDK = false;
		/// <summary>
		/// Enum fields are read as an integer and cast, so the file must hold the number, not the
		/// name. The cast accepts any integer, even one with no named member.
		/// </summary>
		public static BelraVex.RES_LOAD_TYPE CurResLoadType = BelraVex.RES_LOAD_TYPE.RESLOAD_FROM_BUNDLE;
		public static bool ShowLoadDebugLog = false;
		public static int MaxBundleLoadCount = 3;
		public static int MaxAssetLoadCount = 3;

		public static float DelayTimeToCreate = 0;	// 为了防止设备无响应，暂时不用协程。PE要求实时调用，所以增加延时，延时的时间不能多于3帧

        public static bool EnableVoice = true;	// 是否使用语音

        public static bool EnableUIAdapterOnPC = false;		// 是否开启PC端的UI自适应

        public static LOG_TYPE LogType = LOG_TYPE.LOG_NO;      // 是否开启Log
        public static bool LogStackTrace = false;	// 是否打印Log堆栈
        public static bool SoundMute = false;	// 是否静音
        
        public static int DefaultLine = 0;		// 默认选择分线

        public static bool IgnoreVersionCheck = false;	// 跳过客户端版本验证

		#region Method

		/// <summary>
		/// Reads the whole file as UTF-8 and splits on both \n and \r with empty entries removed,
		/// so CRLF, LF and blank lines all give one entry per setting. Lines are applied in order,
		/// so a key that appears twice keeps its last value.
		/// </summary>
		public static void LoadDebugInfo()
		{
			UEEditTextFile debugConfigFile = new UEEditTextFile(Encoding.UTF8);
			if (debugConfigFile.OpenRead(DEBUG_CONFIG_FILE) == true)
			{
				UseDebugSet = true;
				string txt = debugConfigFile.Reader.ReadToEnd();
				string[] debugLines = txt.Split(new string[]{"\n", "\r"}, StringSplitOptions.RemoveEmptyEntries);
				if (debugLines == null || debugLines.Length < 1)
				{
					debugConfigFile.Close();
				}

				for (int i = 0; i < debugLines.Length; ++i)
				{
					SetDebugInfo(debugLines[i]);
				}

				debugConfigFile.Close();
			}
			else
			{
				debugConfigFile.Close();
			}
		}

        static Dictionary<string, int> fieldIndexMap;

		/// <summary>
		/// Parses one "Key:value" line, splitting only at the first colon. "JYMFFileName: a b:c"
		/// gives key JYMFFileName and value "ab:c", because every space is removed from the value.
		/// The key is not trimmed, so "SkipUpdate :true" matches nothing. Returns false only when
		/// there is no colon; unknown keys are ignored and still return true.
		/// </summary>
		private static bool SetDebugInfo(string line)
		{
			int splitPos = line.IndexOf(":");
			if (splitPos == -1)
			{
				return false;
			}

			string[] fieldInfo = new string[2];
			fieldInfo[0] = line.Substring(0, splitPos);
			fieldInfo[1] = line.Substring(splitPos + 1).Replace(" ", string.Empty);

			if (fieldInfo == null || fieldInfo.Length <= 1)
			{
				return false;
			}

			switch (fieldInfo[0])
			{
			case "Platform":
				CurPlatform = (PLATFORM_TYPE)UEEditTextFile.ParseValueByStr<int>(fieldInfo[1]);
				break;
			case "VersionServerUrl":
				// Quotes are removed, so a quoted host in the file is stored without them.
				VersionServerUrl = fieldInfo[1].Replace("\"", string.Empty);
				break;
			case "VersionServerPort":
				VersionServerPort = fieldInfo[1];
				break;
			case "UpdateServerUrl":
				UpdateServerUrl = fieldInfo[1].Replace("\"", string.Empty);
				break;
			case "UpdateServerPort":
				UpdateServerPort = fieldInfo[1];
				break;
            case "SecondUpdateServerUrl":
                SecondUpdateServerUrl = fieldInfo[1].Replace("\"", string.Empty);
                break;
            case "SecondUpdateServerPort":
                SecondUpdateServerPort = fieldInfo[1];
                break;
            case "ServerListUrl":
                ServerListUrl = fieldInfo[1].Replace("\"", string.Empty);
                break;
            case "ServerListPort":
                ServerListPort = fieldInfo[1].Replace("\"", string.Empty);
                break;
			case "SkipUpdate":
				SkipUpdate = UEEditTextFile.ParseValueByStr<bool>(fieldInfo[1]);
				break;
			case "CurResLoadType":
				CurResLoadType = (BelraVex.RES_LOAD_TYPE)UEEditTextFile.ParseValueByStr<int>(fieldInfo[1]);
				break;
			case "ShowLoadDebugLog":
				ShowLoadDebugLog = UEEditTextFile.ParseValueByStr<bool>(fieldInfo[1]);
				break;
            case "LogType":
                LogType = (LOG_TYPE)UEEditTextFile.ParseValueByStr<int>(fieldInfo[1]);
                break;
            case "LogStackTrace":
                LogStackTrace = UEEditTextFile.ParseValueByStr<bool>(fieldInfo[1]);
                break;
            case "SoundMute":
                SoundMute = UEEditTextFile.ParseValueByStr<bool>(fieldInfo[1]);
                break;
            case "DefaultLine":
                DefaultLine = UEEditTextFile.ParseValueByStr<int>(fieldInfo[1]);
                break;
            case "IgnoreVersionCheck":
                IgnoreVersionCheck = UEEditTextFile.ParseValueByStr<bool>(fieldInfo[1]);
                break;
            case "GameID":
                GameID = (GAME_ID)UEEditTextFile.ParseValueByStr<int>(fieldInfo[1]);
                break;
			case "MaxBundleLoadCount":
				MaxBundleLoadCount = UEEditTextFile.ParseValueByStr<int>(fieldInfo[1]);
				break;
			case "MaxAssetLoadCount":
				MaxAssetLoadCount = UEEditTextFile.ParseValueByStr<int>(fieldInfo[1]);
				break;
			case "DelayTimeToCreate":
				DelayTimeToCreate = UEEditTextFile.ParseValueByStr<float>(fieldInfo[1]);
				break;
			case "EnableVoice":
				EnableVoice = UEEditTextFile.ParseValueByStr<bool>(fieldInfo[1]);
				break;
			case "EnableUIAdapterOnPC":
				EnableUIAdapterOnPC = UEEditTextFile.ParseValueByStr<bool>(fieldInfo[1]);
				break;
			case "JYMFFileName":
				// Unlike the URL keys, quotes are kept here; only spaces are removed.
				JYMFFileName = fieldInfo[1];
				break;
            case "SkipAccessServerList":
                SkipAccessServerList = UEEditTextFile.ParseValueByStr<bool>(fieldInfo[1]);
                break;
            case "ForceNoSDK":
                ForceNoSDK = UEEditTextFile.ParseValueByStr<bool>(fieldInfo[1]);
                break;
			default:
				break;
			}

			return true;
		}

		
		/// <summary>
		/// Returns CalcAndroidLevel's result unchanged on every platform.
		/// </summary>
		public static int CalcGeneralSettingLevel()
		{
			int iRetVal = 0;

			iRetVal = CalcAndroidLevel();

			return iRetVal;

		}
		
		/// <summary>
		/// Memory is checked first: a low memory grade returns 0 whatever the CPU. A high CPU grade
		/// returns 2 without looking at the screen. A middle CPU grade returns 1 only when the
		/// screen grade is not low. Middle and high memory are treated alike. Example: 3000 MB, a
		/// middle CPU and a 2560x1440 screen give a low screen grade, so the result is 0.
		/// </summary>
		public static int CalcAndroidLevel()
		{
			SETTING_LEVEL sMemoryLv = CalcMemoryLv();
			if (sMemoryLv == SETTING_LEVEL.LEVEL_LOW)
			{
				UELogMan.LogMsg("CalcAndroidLevel: 0", LoggerFile.LF_DEFAULT);
				return 0;
			}
			
			SETTING_LEVEL sCpuLv = CalcCpuLv();
			if (sCpuLv == SETTING_LEVEL.LEVEL_HIGH)
			{
				UELogMan.LogMsg("CalcAndroidLevel: 2", LoggerFile.LF_DEFAULT);
				return 2;
			}
			else if (sCpuLv == SETTING_LEVEL.LEVEL_MIDDLE)
			{
				SETTING_LEVEL sPPILv = GetPPILv();
				if (sPPILv != SETTING_LEVEL.LEVEL_LOW)
				{
					UELogMan.LogMsg("CalcAndroidLevel: 1", LoggerFile.LF_DEFAULT);
					return 1;
				}
			}
				
			UELogMan.LogMsg("CalcAndroidLevel: 0", LoggerFile.LF_DEFAULT);
			return 0;
			
		}

		/// <summary>
		/// SystemInfo.systemMemorySize is in megabytes. Under 1000 is low, under 2000 is middle,
		/// and anything else is high, so 1536 gives middle.
		/// </summary>
		public static SETTING_LEVEL CalcMemoryLv()
		{
			SETTING_LEVEL iRetVal = SETTING_LEVEL.LEVEL_LOW;
			if (SystemInfo.systemMemorySize < 1000)
			{
				iRetVal = SETTING_LEVEL.LEVEL_LOW;
			}
			else if (SystemInfo.systemMemorySize < 2000)
			{
				iRetVal = SETTING_LEVEL.LEVEL_MIDDLE;
			}
			else
			{
				iRetVal = SETTING_LEVEL.LEVEL_HIGH;
			}
			
			UELogMan.LogMsg("CalcMemory : " + SystemInfo.systemMemorySize ,LoggerFile.LF_DEFAULT);
			return iRetVal;
		}
		
		/// <summary>
		/// Divides the Java GetMaxCpuFreq result by 1000. Above 2000 is high, 1200 through 2000 is
		/// middle, and below 1200 is low; 1800000 gives 1800, which is middle. The initial 1200000
		/// is always overwritten, and an exception from the Java call is not caught here.
		/// </summary>
		public static SETTING_LEVEL CalcCpuLv()
		{
			int maxFreqKHz = 1200000;
			maxFreqKHz = SDKMan.GetInstance().GetJavaObject().CallStatic<int>("GetMaxCpuFreq");
			
			float fGhz = maxFreqKHz / 1000.0f;

			if (fGhz > 2000.0f)
			{
				return SETTING_LEVEL.LEVEL_HIGH;
			}
			else if (fGhz >= 1200.0f)
			{
				return SETTING_LEVEL.LEVEL_MIDDLE;
			}
			
			return SETTING_LEVEL.LEVEL_LOW;
		}
		
		/// <summary>
		/// Takes the text after the first @ in SystemInfo.processorType, removes GHz and trims the
		/// CharTrim characters; "ARM @ 1.70GHz" leaves " 1.70" before trimming. With no @, or
		/// nothing after it, returns 1.4. If parsing fails, TryParse sets 0 and 0 is returned.
		/// </summary>
		public static float GetClockSpeed()
		{
			float fRetVal = 1.4f;
			
			string typestr = SystemInfo.processorType;
			int pos = typestr.IndexOf("@");
			if (pos == -1 || (pos + 1) >= typestr.Length)
			{
				UELogMan.LogMsg("ClockSpeed calc error: " + SystemInfo.processorType + " size: " + fRetVal ,LoggerFile.LF_DEFAULT);
				return fRetVal;
			}
			
			typestr = typestr.Substring(pos + 1).Replace("GHz", string.Empty);
			typestr = typestr.Trim(BelraVexFileUtil.CharTrim);
			
			float.TryParse(typestr ,out fRetVal);
			UELogMan.LogMsg("ClockSpeed: " + SystemInfo.processorType + " size: " + fRetVal ,LoggerFile.LF_DEFAULT);
			
			return fRetVal;
		}
		
		/// <summary>
		/// The grading is inverted: more pixels means a lower grade. Exactly 1920x1080 is not above
		/// the top threshold, so it counts as middle.
		/// </summary>
		public static SETTING_LEVEL GetPPILv()
		{
			int totalResulution = Screen.currentResolution.height * Screen.currentResolution.width;
			int topLv = 2073600; //1920x1080
			int middleLv = 921600; //1280x720
			
			if (totalResulution > topLv)
			{
				return SETTING_LEVEL.LEVEL_LOW;
			}
			else if (totalResulution > middleLv)
			{
				return SETTING_LEVEL.LEVEL_MIDDLE;
			}			
			
			return SETTING_LEVEL.LEVEL_HIGH;
		}

		#endregion;
    }
}
