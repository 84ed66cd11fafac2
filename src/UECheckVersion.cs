/*
 * Checks whether the client needs an update by comparing a local version file with a version file
 * downloaded from the server. Start stores the callback and the server path, then BeginCheck
 * launches a worker thread that runs UpdateVersionProc and LoadServerVersion. The worker sets
 * NeedUpdate, MandatoryUpdate and mLoadType, which the caller's thread reads. The caller must keep
 * calling Tick; once mLoadType is ERROR or LOADED, Tick invokes the callback once and then Release
 * deletes the downloaded copy.
 */
using System;
using System.Threading;
using BelraVex;
using Update;
/// <summary>
/// 资源客户端检查大版本的类
/// </summary>
public class UECheckVersion 
{

	public static int SERVERLIST_VERSION = 1;

	#region  成员变量
	/// <summary>
	/// Downloaded server version files are saved directly in this folder, while the local version
	/// file is read from its Update/ subfolder.
	/// </summary>
	private static string UPDATE_DIRECTORY = BelraVexRoot.PersistentDataPath + "/";

	private string UpdateDirectory { get; set; }

	private string ServerPathName { get; set; }

	private System.Action<bool, bool> ActionCallBack { get; set; }

	private UEHttpDownLoadMan mDownloader = null;

	private Thread mLoadVersionThread = null;

	private bool NeedUpdate { get; set; }

	private bool MandatoryUpdate { get; set; }

	private VersionMan mCheckVersionMan;

	private SERVER_LINK_LOAD_TYPE mLoadType;

	public bool ReturnToFrontDesk { get; set; }
	#endregion
	
	#region  构造函数
	public UECheckVersion()
	{
		ReturnToFrontDesk = false;
		mCheckVersionMan = new VersionMan();
		UpdateDirectory = UPDATE_DIRECTORY;
	}
	#endregion

	public void Release()
	{
		BelraVex.UELogMan.LogMsg("check version release  ReturnToFrontDesk:" + ReturnToFrontDesk, LoggerFile.LF_DEFAULT);

		ActionCallBack = null;
		// Setting FINISHED makes IsEndCheck false, so later Tick calls return at once and cannot
		// fire the callback again.
		mLoadType = SERVER_LINK_LOAD_TYPE.FINISHED;
		mCheckVersionMan.Reset();
		
		Reset();

		string tmpVersionPath = UpdateDirectory + UEUpdate.VersionName;
		System.IO.FileInfo fileInfo = new System.IO.FileInfo(tmpVersionPath);
		if (fileInfo.Exists)
		{
			// Clearing the attributes lets Delete succeed even if the file was marked read-only.
			fileInfo.Attributes = System.IO.FileAttributes.Normal;
			fileInfo.Delete();
		}
	}

	public void Reset()
	{
		NeedUpdate = false;
		ReturnToFrontDesk = false;
		MandatoryUpdate = false;
		// Join waits for the worker to finish before the downloader it uses is released below.
		if (mLoadVersionThread != null && mLoadVersionThread.ThreadState == ThreadState.Running)
		{
			mLoadVersionThread.Join();
			mLoadVersionThread = null;
		}
		if (mDownloader != null)
		{
			mDownloader.Release();
			mDownloader = null;
		}
	}

	/// <summary>
	/// 启动版本检查流程
	/// </summary>
	public void Start(System.Action<bool, bool> action)
	{
		// In these skip states the action is not stored and no thread starts, so the callback is
		// never invoked.
		if (UEPlatform.Platform.SkipUpdate
			|| UEPlatform.Platform.GameID == UEPlatform.GAME_ID.SPECIAL
			|| UESkipGrabCtrl.Get().SkipGrabFileFromServer)
		{
			BelraVex.UELogMan.LogWarning("begin check version in skipupdate state: skip check!", LoggerFile.LF_DEFAULT);
			return;
		}
		ServerPathName = UEUpdate.GetVersionUpdatePath() + UEUpdate.VersionName;
		ActionCallBack = action;
		BeginCheck();
	}

	protected bool BeginCheck()
	{
		Reset();
		BelraVex.UELogMan.LogMsg("check version BeginCheck ReturnToFrontDesk: " + ReturnToFrontDesk, LoggerFile.LF_DEFAULT);
		if (mDownloader == null)
		{
			mDownloader = new UEHttpDownLoadMan(UpdateDirectory);
		}
		// LOADING must be set before the thread starts, or the guard in UpdateVersionProc could
		// return early without loading.
		mLoadType = SERVER_LINK_LOAD_TYPE.LOADING;
		mLoadVersionThread = new Thread(UpdateVersionProc);
		mLoadVersionThread.Start();
		return true;
	}

	public void Tick()
	{
		if (!IsEndCheck())
		{
			return;
		}

		if (ActionCallBack != null)
		{
			// The first flag says whether an update is needed, the second whether it is mandatory.
			ActionCallBack(NeedUpdate, MandatoryUpdate);
			ActionCallBack = null;
		}

		Release();
	}

	private bool IsEndCheck()
	{
		return (mLoadType == SERVER_LINK_LOAD_TYPE.ERROR || mLoadType == SERVER_LINK_LOAD_TYPE.LOADED);
	}

	private void UpdateVersionProc()
	{
		if (IsEndCheck()
			|| mLoadType == SERVER_LINK_LOAD_TYPE.FINISHED)
		{
			return;
		}

		// A true result means an update is needed. On the up-to-date path LoadServerVersion sets
		// LOADED itself, and on failures it sets ERROR, so every return leaves a state Tick acts
		// on.
		if (LoadServerVersion())
		{
			mLoadType = SERVER_LINK_LOAD_TYPE.LOADED;
		}
	}

	private bool LoadServerVersion()
	{
		string localversioninfo = UPDATE_DIRECTORY + "Update/" + UEUpdate.VersionName;
		mCheckVersionMan.Reset();
		mCheckVersionMan.LocalVersion.LoadVersion(localversioninfo);
		
		string localSerVersion = UpdateDirectory + UEUpdate.VersionName;
		UEDownLoadParam param = new UEDownLoadParam();
		param.URL = ServerPathName;
		param.FilePathName = localSerVersion;
		if (!mDownloader.DownLoadSynchronous(param))
		{
			mLoadType = SERVER_LINK_LOAD_TYPE.ERROR;
			return false;
		}
		if (!mCheckVersionMan.ServerVersion.LoadVersion(localSerVersion))
		{
			mLoadType = SERVER_LINK_LOAD_TYPE.ERROR;
			return false;
		}
		MandatoryUpdate = mCheckVersionMan.ServerVersion.MandatoryUpdate;
		// On a package mismatch the callback gets (true, true), whatever mandatory flag the server
		// file carries.
		if (!mCheckVersionMan.IsTheRightPackage())
		{
			NeedUpdate = true;
			MandatoryUpdate = true;
			return true;
		}
		if (mCheckVersionMan.NeedUpdate())
		{
			NeedUpdate = true;
			return true;
		}
		// Up to date: NeedUpdate stays false, so the callback receives false plus the server's
		// mandatory flag.
		mLoadType = SERVER_LINK_LOAD_TYPE.LOADED;
		return false;
	}
}
