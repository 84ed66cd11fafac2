/*
 * Wraps Android-side services behind a lazily created singleton component. Most methods call a
 * static Java method on the object from SDKMan, log any exception through UELogMan and return a
 * default such as an empty string or 0. The component also holds download callbacks: DownloadAsyn
 * stores them, the string-message handlers call them, and completion or CancelDownloadAsyn clears
 * them.
 */
using System;
using System.Text;
using System.Net.Sockets;

using UnityEngine;
using BelraVex;

namespace UEPlatform
{
	class UEPlatformUtil : MonoBehaviour
	{
		/// <summary>
		/// One pair of callbacks serves one download at a time; a new DownloadAsyn replaces the
		/// stored pair.
		/// </summary>
		public HttpProc.DownloadCallBack downloadProgressCallback;
		public Action<bool> downloadCompleteCallback;
		
		#region Singleton
		private static UEPlatformUtil mInstance;
		
		/// <summary>
		/// Creates the object on the first call and keeps it across scene loads; later calls return
		/// the same component. Call it from the main thread, since it creates a GameObject.
		/// </summary>
		public static UEPlatformUtil Get()
		{
			if (mInstance == null)
			{
				GameObject utilObject = UEMonoTools.NewGameObject("PlatformUtil"); 
				GameObject.DontDestroyOnLoad(utilObject);
				mInstance = utilObject.AddComponent<UEPlatformUtil>();
			}
	
			return mInstance;
		}
		#endregion;
	
		public static AndroidJavaObject GetJavaObject()
		{
			return SDKMan.GetInstance().GetJavaObject();
		}
		
		#region download
		
		public void GetIpv6Address(string host, ref AddressFamily addressFamily, out string v6Address)
		{
			UELogMan.LogMsg("GetIpv6Address", LoggerFile.LF_DEFAULT);
			
			addressFamily = AddressFamily.InterNetwork;
			v6Address = string.Empty;
		}

		/// <summary>
		/// Parses the message as an integer (0 if it is not a number) and reports it as
		/// curReceivedBytes with state WORKING. Nothing is forwarded when no progress callback is
		/// set.
		/// </summary>
		void DownloadProgressCallBack(string msg)
		{
			int progress = 0;
			int.TryParse(msg, out progress);

			UELogMan.LogError("DownloadProgressCallBack, msg = " + msg, LoggerFile.LF_DEFAULT);

			if (downloadProgressCallback != null)
			{
				HttpProc.DownloadArgs arg = new HttpProc.DownloadArgs();
				arg.state = HttpProc.WORK_STATE.WORKING;
				arg.curReceivedBytes = progress;
				
				downloadProgressCallback(arg);
				
				UELogMan.LogError("DownloadProgressCallBack finish", LoggerFile.LF_DEFAULT);
			}
		}

		/// <summary>
		/// "1" reports success. Any other text reports failure, including non-numeric text, which
		/// parses to 0. Both callbacks are then cleared, so a second completion message calls
		/// nothing.
		/// </summary>
		void DownloadCompleteCallBack(string msg)
		{
			int result = 0;
			int.TryParse(msg, out result);

			if (downloadCompleteCallback != null)
			{
				downloadCompleteCallback(result == 1 ? true : false);
				downloadCompleteCallback = null;
			}

			downloadProgressCallback = null;
		}

		public bool DownloadSyn(string url, string fileName)
		{
			UELogMan.LogMsg("DownloadSyn, url = " + url + " filename = " + fileName, LoggerFile.LF_DEFAULT);
			try
			{
			}
			catch (Exception e)
			{
				UELogMan.LogError("DownloadSyn, e = " + e.ToString(), LoggerFile.LF_DEFAULT);
			}

			return false;
		}

		public void DownloadAsyn(string url, string fileName, HttpProc.DownloadCallBack progressCallBack, Action<bool> completeCallBack)
		{
			UELogMan.LogMsg("DownloadAsyn, url = " + url + " filename = " + fileName, LoggerFile.LF_DEFAULT);

			// Stored on the instance, where the two message handlers read them; they stay set
			// until completion or CancelDownloadAsyn.
			downloadProgressCallback = progressCallBack;
			downloadCompleteCallback = completeCallBack;

			try
			{
			}
			catch (Exception e)
			{
				UELogMan.LogError("DownloadAsyn, e = " + e.ToString(), LoggerFile.LF_DEFAULT);
			}

		}

		/// <summary>
		/// With both callbacks cleared, later progress or completion messages reach no caller.
		/// </summary>
		public void CancelDownloadAsyn()
		{
			UELogMan.LogMsg("CancelDownloadAsyn", LoggerFile.LF_DEFAULT);
			try
			{
				downloadProgressCallback = null;
				downloadCompleteCallback = null;
			}
			catch (Exception e)
			{
				UELogMan.LogError("CancelDownloadAsyn, e = " + e.ToString(), LoggerFile.LF_DEFAULT);
			}
		}
		#endregion;
		
		/// <summary>
		/// Calls the Java StopPush when stop is true and ResumePush otherwise; any failure is only
		/// logged.
		/// </summary>
		public void StopOrResumeJPush(bool stop)
		{
			UELogMan.LogMsg("JPush stop ?: " + stop ,LoggerFile.LF_DEFAULT);
			if (stop)
			{
				try
				{
					GetJavaObject().CallStatic("StopPush");
				}
				catch (Exception ex)
				{
					UELogMan.LogError("StopJPush Exception: exception:" + ex.ToString(),LoggerFile.LF_DEFAULT);
				}
			}
			else
			{
				try
				{
					GetJavaObject().CallStatic("ResumePush");
				}
				catch (Exception ex)
				{
					UELogMan.LogError("ResumeJPush Exception: exception:" + ex.ToString(),LoggerFile.LF_DEFAULT);
				}
			}
		}
		
		public double GetBatterLevel()
		{
			try
			{
			}
			catch (Exception ex)
			{
				UELogMan.LogError("GetBatterLevel, e = " + ex.ToString(), LoggerFile.LF_DEFAULT);
			}
			
			return 1;
		}

		public string GetDeviceName()
		{
			string strRet = string.Empty;
			
			//method of SDK for Android 
			try
			{
				strRet = GetJavaObject().CallStatic<string>("GetDeviceName");

				// Callers never get null: a null result becomes empty, and if the call throws, the
				// initial empty value is returned.
				if (string.IsNullOrEmpty(strRet)) { strRet = string.Empty; }   
					UELogMan.LogWarning("SDK GET deviceName = " + strRet ,LoggerFile.LF_DEFAULT);
			}
			catch (Exception ex)
			{
				UELogMan.LogError("GetDeviceName, e = " + ex.ToString(), LoggerFile.LF_DEFAULT);
			}
			
			return strRet;
		}
		
		public string GetOS()
		{
			string strRet = string.Empty;
			
			//method of SDK for Android 
			try
			{
				strRet = GetJavaObject().CallStatic<string>("GetSystemVersion");
				
				if (string.IsNullOrEmpty(strRet)) { strRet = string.Empty; }      
				
				// The prefix is added even when the SDK returned nothing, giving "Android OS "
				// with a trailing space; only an exception returns an empty string.
				strRet = "Android OS " + strRet;

				UELogMan.LogWarning("SDK GET os = " + strRet ,LoggerFile.LF_DEFAULT);
			}
			catch (Exception ex)
			{
				UELogMan.LogError("GetOS, e = " + ex.ToString(), LoggerFile.LF_DEFAULT);
			}
			
			return strRet;
		}

		/// <summary>
		/// This call and SetLowBrightness have no try/catch, so a Java failure reaches the caller.
		/// </summary>
		public void RecoverBrightness()
		{
			GetJavaObject().CallStatic("RecoverBrightness");
		}
		
		public void SetLowBrightness()
		{
			GetJavaObject().CallStatic("SetLowBrightness", 10);
		}
		
		public ulong GetCurResidentMemory()
		{
			ulong residentPage = 0;
			
			try
			{
			}
			catch (Exception ex)
			{
				UELogMan.LogError("GetCurResidentMemory, e = " + ex.ToString(), LoggerFile.LF_DEFAULT);
			}
			
			return residentPage;
		}

		public void CopyTextToSystemClipboard(string text)
		{
			try
			{
				GetJavaObject().CallStatic("CopyTextToClipboard", text);
			}
			catch(Exception ex)
			{
				UELogMan.LogError("CopyTextToSystemClipboard, e = " + ex.ToString(), LoggerFile.LF_DEFAULT);
			}
		}
		
		/// <summary>
		/// Returns the Java value as is, or 0 when the call throws; the same holds for
		/// GetUnUsedMemery.
		/// </summary>
		public long GetTotalMemery()
		{
			long memoryIndex = 0;
			try
			{
				memoryIndex = GetJavaObject().CallStatic<long>("GetTotalMemery");
			}
			catch (Exception ex)
			{
				UELogMan.LogError("GetTotalMemery, e = " + ex.ToString(), LoggerFile.LF_DEFAULT);
			}
			
			return memoryIndex;
		}

		public long GetUnUsedMemery()
		{
			long memoryIndex = 0;
			try
			{
				memoryIndex = GetJavaObject().CallStatic<long>("GetUnUsedMemery");
			}
			catch (Exception ex)
			{
				UELogMan.LogError("GetUnUsedMemery, e = " + ex.ToString(), LoggerFile.LF_DEFAULT);
			}
			
			return memoryIndex;		
		}
		
		/// <summary>
		/// Schedules only when the game exists, has synced server time, and the config allows push;
		/// otherwise it returns silently.
		/// </summary>
		public void LocalNotify(string message, DateTime dtutc, bool dayrepeat = false)
		{
			if (UEGlobal.GetGame() == null || !UEGlobal.GetGame().SyncedServerTime
				|| UEGlobal.GetConfig() == null || !UEGlobal.GetConfig().GameSet.isReceivePush)
			{
				return;
			}

			try
			{
				// Ticks are 100 ns, so dividing by 10000000 gives whole seconds, truncated toward
				// zero. A time 90 minutes ahead gives 5400; one 0.5 s in the past gives 0 and is
				// still scheduled. Ticks ignore Kind, so dtutc must already be UTC.
				int intervalSeconds = (int)((dtutc.Ticks - DateTime.UtcNow.Ticks) / 10000000);
				if (intervalSeconds < 0) 
				{
					return;
				}

				// Passes the fixed tag "jymf", the localized NOTIFY_TITLE string, the message, the
				// delay in seconds and the daily-repeat flag.
				GetJavaObject().CallStatic("LocalNotify", "jymf", UEGlobal.GetString("NOTIFY_TITLE"), message, intervalSeconds, dayrepeat);
				
				UELogMan.LogMsg("AddedLocalNotify notify:" + message+ " utc_date:" + dtutc.ToString() +" dayrepeat:" + dayrepeat.ToString(),LoggerFile.LF_DEFAULT);
			}
			catch (Exception ex)
			{
				UELogMan.LogError("AddLocalNotify Exception, notify:" + message + " exception:" + ex.ToString() ,LoggerFile.LF_DEFAULT);
			}
		}
		
		public void CancelLocalNotify()
		{
			try
			{
				GetJavaObject().CallStatic("CancelLocalNotify");
			}
			catch (Exception ex)
			{
				UELogMan.LogError("CancelLocalNotify, e = " + ex.ToString(), LoggerFile.LF_DEFAULT);
			}
		}
		
		/// <summary>
		/// Returns empty text when the Java call throws.
		/// </summary>
		public string GetTextFromSystemClipboard()
		{
			string retVal = string.Empty;
			
			try
			{
				retVal = GetJavaObject().CallStatic<string>("GetTextFromClipboard");
			}
			catch(Exception ex)
			{
				UELogMan.LogError("CopyTextToSystemClipboard, e = " + ex.ToString(), LoggerFile.LF_DEFAULT);
			}
			
			return retVal;
		}
		
		/// <summary>
		/// Removes colons and lowercases, so "0A:1B" becomes "0a1b". A null or empty result becomes
		/// empty, and a call that throws also returns empty.
		/// </summary>
		public string GetMac()
		{
			string mac = string.Empty;
			
			try
			{
				mac = GetJavaObject().CallStatic<string>("GetMacAddress");
				
				if (!string.IsNullOrEmpty(mac))
				{
					string bareMac = mac.Replace(":", string.Empty);
					mac = bareMac.ToLower();               
				}
				else
				{
					mac = string.Empty;               
				}
					
				UELogMan.LogWarning("SDK GET mac = " + mac ,LoggerFile.LF_DEFAULT);
            }
            catch (Exception ex)
            {
				UELogMan.LogError("GetMac, e = " + ex.ToString(), LoggerFile.LF_DEFAULT);
            }
			
			return mac;
		}
	}
}
