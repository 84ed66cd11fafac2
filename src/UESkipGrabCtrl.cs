/*
 * Fetches a small key:value text file from the notice and server-list location, applies its
 * settings, then deletes the local copy. StartLoadSkipGrabFile does the whole sequence
 * synchronously: it resets the fields, tries the download once into the persistent data directory,
 * parses each line, and calls Release. Several keys overwrite update and server URLs and ports on
 * UEPlatform.Platform, so this must run before those values are read. For the SPECIAL game ID
 * nothing is downloaded and SkipGrabFileFromServer is forced to true.
 */
using BelraVex;
public class UESkipGrabCtrl
{
	private static UESkipGrabCtrl mInstance;

	private const string SKIP_GRAB_FILE_NAME = "skipgrab";
	private const string SKIP_GRAB = "SKIPGRAB_SIX";
	private const string IPV6_SERVER_IP = "IPV6_SERVER_IP";
	private const string IPV6_SERVER_PORT = "IPV6_SERVER_PORT";
	private const string UPDATE_CDN_URL = "UPDATE_CDN_URL";
	private const string UPDATE_CDN_URL_PORT = "UPDATE_CDN_URL_PORT";
	private const string UPDATE_LB_URL = "UPDATE_LB_URL";
	private const string UPDATE_LB_URL_PORT = "UPDATE_LB_URL_PORT";
	private const string UPDATE_FILENAME = "UPDATE_FILENAME";
	private const string VIETNAM_CBT_ALLOW = "CBT_ALLOW";

	/// <summary>
	/// Ends with "/" because file names are appended to it directly.
	/// </summary>
	private static string SKIP_GRAB_LOCAL_DIRECTORY = BelraVexRoot.PersistentDataPath + "/";

	private string mServerPath;
	private string mServerURL;

	private Update.UEHttpDownLoadMan mDownloader;

	public bool SkipGrabFileFromServer { get; set; }

	public string IPV6ServerIP = string.Empty;
	
	public int IPV6ServerPort = 0;

	public bool VietnamCbtAllow { get; set; }

	public static UESkipGrabCtrl Get()
	{
		if (mInstance == null)
		{
			mInstance = new UESkipGrabCtrl();
		}
		return mInstance;
	}

	/// <summary>
	/// Expects mServerPath to have been set by StartLoadSkipGrabFile. Attributes are cleared before
	/// deleting so that a read-only file can still be removed.
	/// </summary>
	public void Release()
	{
		if (mDownloader != null)
		{
			mDownloader.Release();
			mDownloader = null;
		}
		
		System.IO.FileInfo fileInfo = new System.IO.FileInfo(mServerPath);
		if (fileInfo.Exists)
		{
			fileInfo.Attributes = System.IO.FileAttributes.Normal;
			fileInfo.Delete();
		}
	}

	public void StartLoadSkipGrabFile()
	{
		ResetInfo();
		if (UEPlatform.Platform.GameID == UEPlatform.GAME_ID.SPECIAL)
		{
			SkipGrabFileFromServer = true;
			IPV6ServerIP = string.Empty;
			IPV6ServerPort = 0;
			return;
		}

		mServerPath = SKIP_GRAB_LOCAL_DIRECTORY + GetSkipGrabFileName();
		mServerURL = Update.UEUpdate.GetNoticeAndServerListPath();

		if (mDownloader == null)
		{
			mDownloader = new Update.UEHttpDownLoadMan(SKIP_GRAB_LOCAL_DIRECTORY);
		}
		string tmpServerUrl = mServerURL + GetSkipGrabFileName();
		Update.UEDownLoadParam param = new Update.UEDownLoadParam();
		param.URL = tmpServerUrl;
		param.FilePathName = mServerPath;
		// One attempt only. A failed download moves nothing into mServerPath, so parsing finds no
		// file and the values set by ResetInfo remain.
		param.MaxTry = 1;
		mDownloader.DownLoadSynchronous(param);

		LoadSkipGrabFileInfo();
		
		Release();
	}

	private void LoadSkipGrabFileInfo()
	{
		UEEditTextFile textfile = new UEEditTextFile(System.Text.Encoding.UTF8);
		if (textfile.OpenRead(mServerPath))
		{
			string txt = textfile.Reader.ReadToEnd();
			// Splitting on both "\n" and "\r" and dropping empty entries handles LF and CRLF
			// endings and skips blank lines.
			string[] lines = txt.Split(new string[] { "\n", "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
			if (lines == null || lines.Length < 1)
			{
				textfile.Close();
				return;
			}

			for (int i = 0; i < lines.Length; ++i)
			{
				SetSkipGrabInfo(lines[i]);
			}
			textfile.Close();
		}
		else
		{
			textfile.Close();
		}
	}

	private bool SetSkipGrabInfo(string line)
	{
		if (string.IsNullOrEmpty(line))
		{
			return false;
		}
		// The limit of 2 splits only at the first separator, so "KEY:a:b" gives key "KEY" and
		// value "a:b". "KEY:" leaves a single part and returns false.
		string[] pair = line.Split(new string[] { ":", " : " }, 2, System.StringSplitOptions.RemoveEmptyEntries);
		if (pair == null || pair.Length <= 1)
		{
			return false;
		}
		// Unknown keys are ignored but still return true.
		switch (pair[0])
		{
			case SKIP_GRAB:
				SkipGrabFileFromServer = UEEditTextFile.ParseValueByStr<bool>(pair[1]);
				break;
			case IPV6_SERVER_IP:
				IPV6ServerIP = pair[1];
				break;
			case IPV6_SERVER_PORT:
				IPV6ServerPort = UEEditTextFile.ParseValueByStr<int>(pair[1]);
				break;
			case UPDATE_CDN_URL:
				UEPlatform.Platform.UpdateServerUrl = pair[1];
				UEPlatform.Platform.SecondUpdateServerUrl = pair[1];
				break;
			case UPDATE_CDN_URL_PORT:
				UEPlatform.Platform.UpdateServerPort = pair[1];
				break;
			case UPDATE_LB_URL:
				UEPlatform.Platform.VersionServerUrl = pair[1];
				UEPlatform.Platform.ServerListUrl = pair[1];
				break;
			case UPDATE_LB_URL_PORT:
				UEPlatform.Platform.VersionServerPort = pair[1];
				UEPlatform.Platform.ServerListPort = pair[1];
				break;
			case UPDATE_FILENAME:
				UEPlatform.Platform.JYMFFileName = pair[1];
				break;
			case VIETNAM_CBT_ALLOW:
				VietnamCbtAllow = UEEditTextFile.ParseValueByStr<bool>(pair[1]);
				break;
			default:
				break;
		}
		return true;
	}

	private void ResetInfo()
	{
		SkipGrabFileFromServer = false;
		IPV6ServerIP = string.Empty;
		IPV6ServerPort = 0;
	}

	/// <summary>
	/// The same name is used for the local file and for the server URL.
	/// </summary>
	private string GetSkipGrabFileName()
	{
		return SKIP_GRAB_FILE_NAME + ".txt";
	}
}
