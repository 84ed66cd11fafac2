/*
 * Drives the startup patch flow as a state machine advanced once per frame by Tick. StartUpdate
 * picks a language and enters the skip-grab check; then the version file is fetched and diffed, a
 * size prompt is shown off WiFi, and the changed bundles are downloaded one at a time. Async
 * download callbacks never change state themselves: they write a LoadingState or CanDownLoad flag
 * into mUpdateParam, and the next Tick reads it, switches state, and SetUpdateState runs that
 * state's entry method. All on-screen text goes into mDlgInfoParam, which Tick pushes to the
 * update dialog each frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using BelraVex;
using UEPlatform;
using Update;

namespace Update
{
	public class UEUpdate
	{
		private const float MIN_CHANGE_SHOW_TEXT = 3f;

		private const int MAX_SHOW_TEXT_COUNT = 15;

		private static UEUpdate mInstance;

		/// <summary>
		/// Localized update strings. Null until the skip-grab state loads them, so GetText returns
		/// empty text before that.
		/// </summary>
		private StringsMap mTextMap;

		private string mBundleServerPath;

		private string mVersionServerPath;

		private bool mUpdateServerValid;

		/// <summary>
		/// Last error of the flow. SetUpdateInfo and the finish step use it to pick the message box
		/// or breakpoint, and an error's enum name doubles as its text key.
		/// </summary>
		private UPDATE_ERR mUpdateError;

		/// <summary>
		/// Shared view model that Tick copies into UpdateDialog every frame. EndUpdate sets it to
		/// null, which is why DownloadCallback checks it.
		/// </summary>
		public DlgUpdate.InfoParam mDlgInfoParam;

		/// <summary>
		/// Bytes of this update already on disk, from the resumed progress file plus each file
		/// finished in this run. It is the base that progress display and the WiFi prompt size
		/// start from.
		/// </summary>
		private int mCompletedFileSize;

		private UEHttpDownLoadMan mFileDownLoadMan;

		/// <summary>
		/// Persisted per-file completion record (path plus MD5) that lets an interrupted update
		/// resume without re-downloading finished files.
		/// </summary>
		private UpdateProgress mUpdateProg;

		private VersionMan mCheckVersionMan;

		private BelraVex.UEDLCFileMan mFileMan;

		private BelraVex.UESignature mSign;

		/// <summary>
		/// Current step. It changes only through SetUpdateState, which runs the entry method for
		/// the new step.
		/// </summary>
		private UPDATE_STATE mUpdateState;

		private string mCurDownloadingFile;

        public DlgUpdate UpdateDialog { get; private set; }

        public DlgSelectLanguage SelectLanguageDialog { get; private set; }

        public bool UpdateStarted { get; set; }

		/// <summary>
		/// Handoff between async download callbacks and Tick: LoadingState, CanDownLoad, the
		/// current item, its URL, target path and the callback for the next download.
		/// </summary>
		private UEUpdateParam mUpdateParam;

		/// <summary>
		/// Time of the last tip text change. -1 means no tip has been shown yet, so SetShowText
		/// fills one at once.
		/// </summary>
		private float mShowTime = -1f;

        public static string HTTP_STR = "http://";

        public static string HTTPS_STR = "https://";

        public static string VERSION_SERVER_URL = "update.game.example";

        public static string VERSION_SERVER_PORT = "80";

        public static string BUNDLE_SERVER_URL = "download.game.example";

        public static string BUNDLE_SERVER_PORT = "80";

        public static string SECOND_BUNDLE_SERVER_URL = "downloadfast.game.example";

        public static string SECOND_BUNDLE_SERVER_PORT = "80";

        public static string GameName = "jymf";

        public static string VersionName = "version.txt";

        public static string LanguageFileName = "language.txt";

        /// <summary>
        /// Built during type initialization from the persistent data path, so every derived path
        /// below sits under this directory.
        /// </summary>
        private static string UPDATE_DIRECTORY = BelraVexRoot.PersistentDataPath + "/Update/";

        private static string LOCAL_VERSION_FILE = UPDATE_DIRECTORY + "version.txt";

        private static string UPDATE_PROGRESS_FILE = UPDATE_DIRECTORY + "progress.txt";

        private static string DEBUG_CONFIG_FILE = BelraVexRoot.PersistentDataPath + "/debugconf.txt";

        /// <summary>
        /// The version file is downloaded here and checked before anything is read from it.
        /// </summary>
        private static string TMP_FILE = UPDATE_DIRECTORY + "tmpfile";

		/// <summary>
		/// Makes sure the update directory exists. If it is already there, its attributes are reset
		/// to Normal, which clears flags such as read-only.
		/// </summary>
		public UEUpdate()
		{
			DirectoryInfo directoryInfo = new DirectoryInfo(UPDATE_DIRECTORY);
			if (!directoryInfo.Exists)
			{
				directoryInfo.Create();
			}
			else
			{
				directoryInfo.Attributes = FileAttributes.Normal;
			}
            mDlgInfoParam = new DlgUpdate.InfoParam();
			mUpdateProg = new UpdateProgress();
			mCheckVersionMan = new VersionMan();
			mUpdateParam = new UEUpdateParam();
		}

		/// <summary>
		/// Lazy single instance. EndUpdate clears it, so the next Get builds a fresh instance and
		/// runs the constructor again.
		/// </summary>
		public static UEUpdate Get()
		{
			if (mInstance == null)
			{
				mInstance = new UEUpdate();
			}
			return mInstance;
		}

        /// <summary>
        /// Returns empty text rather than null when the text map isn't loaded, so callers can
        /// format or split the result without a check.
        /// </summary>
        public string GetText(string key)
		{
			if (mTextMap == null)
			{
				return string.Empty;
			}
			return this.mTextMap.GetString(key);
		}

		/// <summary>
		/// Stores the version path used by SetLoadVersionState and reports the server as usable.
		/// </summary>
		private bool GetUpdateServer()
		{
            mVersionServerPath = GetVersionUpdatePath();
			mUpdateServerValid = true;
			return true;
		}

		/// <summary>
		/// Starts the flow. The bundle downloader writes under the update directory, while the
		/// language list goes one level up into persistent data. SELECT_LANGUAGE has no entry
		/// method. When a selection dialog is shown, the flow waits there and this method does not
		/// move it on.
		/// </summary>
		public bool StartUpdate()
		{
			if (mFileDownLoadMan == null)
			{
				mFileDownLoadMan = new UEHttpDownLoadMan(UPDATE_DIRECTORY);
			}
			UpdateStarted = true;
			SetUpdateState(UPDATE_STATE.STATE_SELECT_LANGUAGE);
			if (UEDistrictConf.IsMultiLanguage())
			{
				if (UELanguage.Get().GetCurLanguage() == LANGUAGE.def)
				{
					// The old language list is deleted first, so a failed download can't load a
					// stale list. The fetch is synchronous with 3 tries and blocks this frame.
					UEHttpDownLoadMan languageDownLoadMan = new UEHttpDownLoadMan(BelraVexRoot.PersistentDataPath + "/");
					UEDownLoadParam languageDownLoadParam = new UEDownLoadParam();
					string languageFilePath = BelraVexRoot.PersistentDataPath + "/" + LanguageFileName;
					File.Delete(languageFilePath);
					languageDownLoadParam.URL = GetVersionServerUrl() + "/" + GetLanguageFileName();
					languageDownLoadParam.FilePathName = languageFilePath;
					languageDownLoadParam.MaxTry = 3;
					languageDownLoadMan.DownLoadSynchronous(languageDownLoadParam);
					if (UELanguage.Get().LoadSupportLanguageList(languageFilePath) && UELanguage.Get().GetSupportLanguages() != null && UELanguage.Get().GetSupportLanguages().Count > 0)
					{
						// More than one language means the player must choose. Exactly one is
						// applied directly. An empty or unreadable list skips selection and keeps
						// the current language.
						if (UELanguage.Get().GetSupportLanguages().Count > 1)
						{
							SelectLanguageDialog = DlgPanel.CreateFromResource<DlgSelectLanguage>("Update/DlgSelectLanguage");
							if (SelectLanguageDialog != null)
							{
								SelectLanguageDialog.Show();
							}
						}
						else
						{
							UELanguage.Get().SetCurLanguage(UELanguage.Get().GetSupportLanguages()[0]);
							SetUpdateState(UPDATE_STATE.STATE_CHECK_SKIP_GRAB);
						}
					}
					else
					{
						SetUpdateState(UPDATE_STATE.STATE_CHECK_SKIP_GRAB);
					}
				}
				else
				{
					SetUpdateState(UPDATE_STATE.STATE_CHECK_SKIP_GRAB);
				}
			}
			else
			{
				UELanguage.Get().SetCurLanguage(LANGUAGE.def);
				SetUpdateState(UPDATE_STATE.STATE_CHECK_SKIP_GRAB);
			}
			return true;
		}

		/// <summary>
		/// Records a named checkpoint and its payload on the dialog params, and Tick forwards them
		/// to the dialog.
		/// </summary>
		private void SetDataBreakPoint(string key, string data)
		{
			this.mDlgInfoParam.BreakPointKey = key;
			this.mDlgInfoParam.BreakPointData = data;
		}

		/// <summary>
		/// Tears down everything the flow created, including the singleton itself. After this,
		/// mDlgInfoParam is null, so Tick skips pushing to the dialog and DownloadCallback ignores
		/// late progress.
		/// </summary>
		public void EndUpdate()
		{
			mUpdateParam.Reset();

			if (mFileDownLoadMan != null)
			{
				mFileDownLoadMan.Release();
				mFileDownLoadMan = null;
			}
			if (mFileMan != null)
			{
				mFileMan.Release();
			}
			UpdateStarted = false;
			mShowTime = -1f;
			if (mSign != null)
			{
				mSign.Release();
				mSign = null;
			}
			if (null != SelectLanguageDialog)
			{
				SelectLanguageDialog.Destroy();
				SelectLanguageDialog = null;
			}
			if (null != UpdateDialog)
			{
				UpdateDialog.Destroy();
				UpdateDialog = null;
			}
			mCheckVersionMan.Reset();
			mDlgInfoParam = null;
			mUpdateProg.Reset();
			mInstance = null;
		}

		/// <summary>
		/// The per-frame driver, with deltime unused. While the DLC file check runs, Tick returns
		/// early so no other step advances. Once the check finishes, the flow moves to version
		/// checking unless skip-grab applies to a full client. In that case the session jumps to
		/// Login and the state stays at CHECK_SKIP_GRAB, which also keeps the downloader and state
		/// ticks below from running.
		/// </summary>
		public void Tick(uint deltime)
		{
			if (mUpdateState == UPDATE_STATE.STATE_NONE)
			{
				return;
			}
			SetShowText();
			if (UpdateDialog != null && mDlgInfoParam != null)
			{
				UpdateDialog.SetInfoParam(mDlgInfoParam);
			}
			if (mFileMan != null)
			{
				mFileMan.Update();
				if (!mFileMan.IsFinished())
				{
					return;
				}
                bool checkVersion = true;
                if (UESkipGrabCtrl.Get().SkipGrabFileFromServer && !mFileMan.IsSmallClient)
                {
                    checkVersion = false;
                    mDlgInfoParam.Session = UpdateSession.Login;
                }
                if (checkVersion)
                {
                    SetUpdateState(UPDATE_STATE.STATE_CHECK_VERSION);
                }
				// Cleared so the finished check runs its follow-up only once.
				mFileMan = null;
			}
			// Only one of the three state ticks matches the current state. Each of them does
			// nothing otherwise.
			if (mUpdateState != UPDATE_STATE.STATE_CHECK_SKIP_GRAB && mUpdateState != UPDATE_STATE.STATE_FINISHED)
			{
				if (mFileDownLoadMan != null)
				{
					mFileDownLoadMan.Tick();
				}
				TickStateVersionCheck();
				TickStateNoneWifiAsk();
				TickStateBundleUpdate();
			}
		}

		/// <summary>
		/// Advances only on SUCCED (update needed) or JUMP_TO_LOGIN (already current). Any other
		/// LoadingState, including ERROR, keeps the flow in this state.
		/// </summary>
		private bool TickStateVersionCheck()
		{
			if (this.mUpdateState != UPDATE_STATE.STATE_CHECK_VERSION)
			{
				return false;
			}
			if (this.mUpdateParam.LoadingState == UPDATE_LOADING_STATE.SUCCED)
			{
				SetUpdateState(UPDATE_STATE.STATE_NON_WIFI_ASK);
				return true;
			}
			if (this.mUpdateParam.LoadingState == UPDATE_LOADING_STATE.JUMP_TO_LOGIN)
			{
				SetUpdateState(UPDATE_STATE.STATE_FINISHED);
				return true;
			}
			return false;
		}

		private bool TickStateNoneWifiAsk()
		{
			if (this.mUpdateState != UPDATE_STATE.STATE_NON_WIFI_ASK)
			{
				return false;
			}
			if (this.mUpdateParam.LoadingState == UPDATE_LOADING_STATE.SUCCED)
			{
				SetUpdateState(UPDATE_STATE.STATE_DOWNLOAD_BUNDLE);
				return true;
			}
			return false;
		}

		/// <summary>
		/// While CanDownLoad is set, it starts the next file with the callback chosen by the
		/// previous result. The flow finishes only when SetDownLoadBundleEnd reports SUCCED after
		/// the last file.
		/// </summary>
		private bool TickStateBundleUpdate()
		{
			if (this.mUpdateState != UPDATE_STATE.STATE_DOWNLOAD_BUNDLE)
			{
				return false;
			}
			if (this.mUpdateParam.CanDownLoad)
			{
				DownLoadOneBundle(this.mUpdateParam.DownLoadCallBack);
				return false;
			}
			if (this.mUpdateParam.LoadingState == UPDATE_LOADING_STATE.SUCCED)
			{
				SetUpdateState(UPDATE_STATE.STATE_FINISHED);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Setting the same state twice is a no-op, so each entry method runs once per transition.
		/// </summary>
		public void SetUpdateState(UPDATE_STATE state)
		{
			if (mUpdateState == state)
			{
				return;
			}
			mUpdateState = state;
			if (mUpdateState == UPDATE_STATE.STATE_CHECK_SKIP_GRAB)
			{
				SetCheckSkipGrabState();
			}
			else if (mUpdateState == UPDATE_STATE.STATE_CHECK_VERSION)
			{
				SetLoadVersionState();
			}
			else if (mUpdateState == UPDATE_STATE.STATE_NON_WIFI_ASK)
			{
				SetNoWifiAskState();
			}
			else if (mUpdateState == UPDATE_STATE.STATE_DOWNLOAD_BUNDLE)
			{
				SetLoadBundleState();
			}
			else if (mUpdateState == UPDATE_STATE.STATE_FINISHED)
			{
				this.SetUpdateFinishedState();
				SDKMan.GetInstance().LineSequentialEvent("CDN_DOWNLOAD_E", "INFLOW_SEQUENTIAL");
			}
		}

		/// <summary>
		/// Entry step. The text map must load before SetMessageBoxButtonText and any GetText call.
		/// If the dialog can't be created, no file check starts. A low-memory device gets a
		/// quit-only error box. A platform skip or the special game ID goes straight to Login
		/// without a version check.
		/// </summary>
		private void SetCheckSkipGrabState()
		{
			SDKMan.GetInstance().SetTridentUILanguage();
			mDlgInfoParam.Session = UpdateSession.Connecting;
			mUpdateError = UPDATE_ERR.ERR_OK;
			SetDataBreakPoint("Game_Before_Update", string.Empty);
			SDKMan.GetInstance().LineSequentialEvent("CDN_DOWNLOAD_S", "INFLOW_SEQUENTIAL");
			mTextMap = new StringsMap();
			string localizeFilePath = UELanguage.Get().GetLocalizeFilePath("Update/UpdateText");
			if (!mTextMap.LoadFromResource(localizeFilePath))
			{
				UELogMan.LogError("Load update text error: path=" + localizeFilePath, LoggerFile.LF_DEFAULT);
			}
			UpdateDialog = DlgPanel.CreateFromResource<DlgUpdate>("Update/DlgUpdate");
			SetMessageBoxButtonText();
            UESkipGrabCtrl.Get().StartLoadSkipGrabFile();
            if (UpdateDialog == null)
            {
                return;
            }
            UpdateDialog.Show();
            if (!IsMemeryEnough())
            {
                Get().ShowMemeryErr();
                return;
            }
            if (UEPlatform.Platform.SkipUpdate || UEPlatform.Platform.GameID == GAME_ID.SPECIAL)
            {
                mDlgInfoParam.Session = UpdateSession.Login;
                return;
            }
            if (mSign == null)
            {
                mSign = new BelraVex.UESignature();
            }
            // When the skip-grab control forbids this build, the error box is shown and the flow
            // stops here.
            if (!UESkipGrabCtrl.Get().VietnamCbtAllow)
            {
                mUpdateError = UPDATE_ERR.ERR_VIETNAM_CBT_FORBID;
                SetUpdateInfo(false);
                return;
            }
            mUpdateServerValid = GetUpdateServer();
            if (!mUpdateServerValid)
            {
                if (mUpdateError == UPDATE_ERR.ERR_OK)
                {
                    mUpdateError = UPDATE_ERR.ERR_SERVER_INVALID;
                }
                SetUpdateInfo(false);
                return;
            }
            if (mFileMan == null)
            {
                mFileMan = new BelraVex.UEDLCFileMan();
            }
            // Starts the DLC file check that Tick polls through Update and IsFinished.
            mFileMan.BeginCheckFile();
		}

		/// <summary>
		/// Downloads the version file with no MD5, because OnLoadVersion checks its signature
		/// instead. OnLoadVersion then sets LoadingState for TickStateVersionCheck.
		/// </summary>
		private void SetLoadVersionState()
		{
			mUpdateParam.Reset();
			mUpdateParam.LoadingState = UPDATE_LOADING_STATE.LOADING;
			mDlgInfoParam.CenterNotice = GetText("LINK_SERVER");
            string url = mVersionServerPath + VersionName;
			UEDownLoadParam downLoadParam = new UEDownLoadParam();
            downLoadParam.URL = url;
			downLoadParam.FilePathName = TMP_FILE;
			downLoadParam.ResultCallBack = this.OnLoadVersion;
			downLoadParam.MaxTry = -1;
			downLoadParam.MD5 = null;
			if (!mFileDownLoadMan.DownLoadAsynchronous(downLoadParam))
			{
				mUpdateParam.LoadingState = UPDATE_LOADING_STATE.ERROR;
			}
		}

		/// <summary>
		/// Fills in the version numbers for the dialog. On a LAN/WiFi connection it succeeds at
		/// once. Otherwise it asks for consent to download the remaining size. For example, a 100
		/// MB diff with 30 MB already done shows 70 MB.
		/// </summary>
		private void SetNoWifiAskState()
		{
			mUpdateParam.Reset();
			mUpdateParam.LoadingState = UPDATE_LOADING_STATE.LOADING;
            mDlgInfoParam.CenterNotice = string.Empty;
			mDlgInfoParam.Session = UpdateSession.Updating;
			mDlgInfoParam.LocalVersion = mCheckVersionMan.LocalVersion.Version;
			mDlgInfoParam.ServerVersion = mCheckVersionMan.ServerVersion.Version;
			mDlgInfoParam.LocalSepVersion = mCheckVersionMan.LocalVersion.SepVersion;
			mDlgInfoParam.ServerSepVersion = mCheckVersionMan.ServerVersion.SepVersion;
			if (IsCurrentNetworkWiFi())
			{
				mUpdateParam.LoadingState = UPDATE_LOADING_STATE.SUCCED;
				return;
			}
			int remainingSize = mCheckVersionMan.DownloadSize - mCompletedFileSize;
			string sizeString = DlgUpdate.GetSizeString(remainingSize);
			string message = string.Format(GetText("UPDATE_MESSAGE"), sizeString);
			SetMessageBoxInfo("UPDATE_TITLE", message, UPDATE_MESSAGE_TYPE.UPDATE_HINT, DlgUpdateMsgBox.MB_STYLE.YES_NO, "UPDATE_EMOTION", OnClickNoneWifiUpdate);
		}

		/// <summary>
		/// Download entry step. It first deletes the files the diff marks as removed. Then it
		/// reloads progress, because CalcDownLoadedSize cleared it. It then starts the first file
		/// not yet recorded as done. If every file is already done, it finishes at once.
		/// </summary>
		private void SetLoadBundleState()
		{
			mUpdateParam.Reset();
			mUpdateParam.LoadingState = UPDATE_LOADING_STATE.LOADING;
			mDlgInfoParam.MessageType = UPDATE_MESSAGE_TYPE.UPDATE_NONE;
			mDlgInfoParam.ShowMessage = false;
			mDlgInfoParam.CenterNotice = string.Empty;
			mBundleServerPath = GetBundleUpdatePath();
			mUpdateError = UPDATE_ERR.ERR_OK;
			mDlgInfoParam.TotalSize = mCheckVersionMan.DownloadSize;
			string deletePath = null;
			for (int i = 0; i < mCheckVersionMan.LstDelete.Count; i++)
			{
				AssetItem assetItem = mCheckVersionMan.LstDelete[i];
				try
				{
					// Paths that resolve outside the update directory are logged and skipped
					// instead of deleted. A failed delete is logged and does not stop the loop.
					deletePath = GetUpdateFilePath(assetItem.AssetPath);
					if (deletePath == null)
					{
						UELogMan.LogError("delete file error: " + assetItem.AssetPath, LoggerFile.LF_DEFAULT);
						continue;
					}
					File.Delete(deletePath);
				}
				catch (Exception)
				{
					UELogMan.LogError("delete file error: " + deletePath, LoggerFile.LF_DEFAULT);
				}
			}
			mUpdateProg.LoadProgress(UPDATE_PROGRESS_FILE);
			mUpdateParam.DownLoadItem = GetDownLoadAssetItem();
			if (mUpdateParam.DownLoadItem == null)
			{
				SetDownLoadBundleEnd();
				return;
			}
			if (!mUpdateParam.SetDownLoadUrl(mBundleServerPath))
			{
				mUpdateError = UPDATE_ERR.ERR_DOWNLOAD_FAILED;
				mUpdateParam.LoadingState = UPDATE_LOADING_STATE.ERROR;
			}
			else
			{
				mUpdateParam.DownLoadFullPath = GetUpdateFilePath(mUpdateParam.DownLoadItem.AssetPath);
				if (mUpdateParam.DownLoadFullPath == null)
				{
					mUpdateError = UPDATE_ERR.ERR_DOWNLOAD_FAILED;
					mUpdateParam.LoadingState = UPDATE_LOADING_STATE.ERROR;
					return;
				}
				this.mDlgInfoParam.BottomNotice = string.Empty;
				DownLoadOneBundle(OnBundleLoadedInFirstTry);
			}
		}

		/// <summary>
		/// Returns the joined path only if its normalized form stays inside the update directory.
		/// Otherwise, or when the path can't be resolved, it returns null. The trailing separator
		/// stops a sibling such as "UpdateX" from passing the prefix test. For example, "a/b.dat"
		/// is accepted, while "../x.dat" resolves above the directory and is rejected.
		/// </summary>
		private static string GetUpdateFilePath(string assetPath)
		{
			string filePath = UPDATE_DIRECTORY + assetPath;
			try
			{
				string basePath = Path.GetFullPath(UPDATE_DIRECTORY);
				if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				{
					basePath += Path.DirectorySeparatorChar;
				}
				string fullPath = Path.GetFullPath(filePath);
				if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
				{
					return null;
				}
			}
			catch (Exception ex)
			{
				UELogMan.LogException(ex, LoggerFile.LF_DEFAULT);
				return null;
			}
			return filePath;
		}

		private void SetUpdateFinishedState()
		{
			mUpdateParam.Reset();
			if (mUpdateError != 0)
			{
				SetDataBreakPoint("Game_Update_Failed", mUpdateError.ToString());
			}
		}

		/// <summary>
		/// Callback for the version download. A failed fetch sets an error only. A successful one
		/// runs the full check. No update plus no error means JUMP_TO_LOGIN. No update plus an
		/// error means ERROR with the error box. Update needed means the done size is computed and
		/// SUCCED is set.
		/// </summary>
		private void OnLoadVersion(bool succed)
		{
			if (!succed)
			{
				mUpdateError = UPDATE_ERR.ERR_GET_ADDR;
				mUpdateParam.LoadingState = UPDATE_LOADING_STATE.ERROR;
				return;
			}
			this.mUpdateError = UPDATE_ERR.ERR_OK;
			mCheckVersionMan.Reset();
			bool needUpdate = CheckVersionAccordingToServerVersion();
			if (!needUpdate)
			{
				bool updated = false;
				if (mUpdateError == UPDATE_ERR.ERR_OK)
				{
					mDlgInfoParam.Session = UpdateSession.Login;
					updated = true;
					SetDataBreakPoint("Game_Donot_Need_Update", string.Empty);
					mUpdateParam.LoadingState = UPDATE_LOADING_STATE.JUMP_TO_LOGIN;
				}
				else
				{
					SetDataBreakPoint("Game_Update_Check_Version_Error", mUpdateError.ToString());
					mUpdateParam.LoadingState = UPDATE_LOADING_STATE.ERROR;
				}
				SetUpdateInfo(updated);
				return;
			}
			CalcDownLoadedSize();
			SetDataBreakPoint("Game_Need_Update", mCheckVersionMan.DownloadSize.ToString());
			mUpdateParam.LoadingState = UPDATE_LOADING_STATE.SUCCED;
		}

		/// <summary>
		/// Order matters. The signature is checked before the file is parsed, then the local
		/// version is loaded and the package identity confirmed. CalcVersionDiff returns true when
		/// files must be fetched. The result of loading the local version is ignored.
		/// </summary>
		private bool CheckVersionAccordingToServerVersion()
		{
			mUpdateError = VerifyServerVersionFile();
			if (mUpdateError != UPDATE_ERR.ERR_OK)
			{
				return false;
			}
			if (!mCheckVersionMan.LoadServerVersionAccordingToFilePath(TMP_FILE))
			{
				mUpdateError = UPDATE_ERR.ERR_CANNOT_ACCESS;
				return false;
			}
			mCheckVersionMan.LoadLocalVersionAccordingToFilePath(LOCAL_VERSION_FILE);
			if (!mCheckVersionMan.IsTheRightPackage())
			{
				mUpdateError = UPDATE_ERR.ERR_PACKAGE;
				return false;
			}
			return mCheckVersionMan.CalcVersionDiff();
		}

		private UPDATE_ERR VerifyServerVersionFile()
		{
			if (!mSign.VerifyInThread(TMP_FILE))
			{
				return UPDATE_ERR.ERR_VERIFY_VERSION;
			}
			return UPDATE_ERR.ERR_OK;
		}

		/// <summary>
		/// Adds up the sizes of files in the download list whose path and MD5 the saved progress
		/// marks as done. For example, a 10 MB item that matches and a 20 MB item that doesn't give
		/// 10 MB. If there is no progress file, the current value is kept. The in-memory record is
		/// cleared afterwards and reloaded when downloading starts.
		/// </summary>
		private void CalcDownLoadedSize()
		{
			if (!mUpdateProg.LoadProgress(UPDATE_PROGRESS_FILE))
			{
				return;
			}
			mCompletedFileSize = 0;
			for (int i = 0; i < mCheckVersionMan.LstDownload.Count; i++)
			{
				AssetItem assetItem = mCheckVersionMan.LstDownload[i];
				if (mUpdateProg.IsAssetUpdated(assetItem.AssetPath, assetItem.MD5))
				{
					mCompletedFileSize += assetItem.Size;
				}
			}
			mUpdateProg.Clear();
			mDlgInfoParam.CurrentSize = mCompletedFileSize;
			mDlgInfoParam.TotalSize = mCheckVersionMan.DownloadSize;
		}

		/// <summary>
		/// Called once no files remain. It writes the server version as the new local version
		/// before it deletes the progress file, and then reports SUCCED so Tick can finish.
		/// </summary>
		private void SetDownLoadBundleEnd()
		{
			mDlgInfoParam.LocalVersion = mCheckVersionMan.ServerVersion.Version;
			mDlgInfoParam.LocalSepVersion = mCheckVersionMan.ServerVersion.SepVersion;
			if (!mCheckVersionMan.ServerVersion.SaveVersion(LOCAL_VERSION_FILE))
			{
				UELogMan.LogError("Save New Version Error!", LoggerFile.LF_DEFAULT);
			}
			mUpdateProg.Clear();
			FileInfo fileInfo = new FileInfo(UPDATE_PROGRESS_FILE);
			if (fileInfo.Exists)
			{
				fileInfo.Attributes = FileAttributes.Normal;
				fileInfo.Delete();
			}
			SetUpdateInfo(true);
			if (mUpdateError != UPDATE_ERR.ERR_OK)
			{
				SetDataBreakPoint("Game_Update_Failed", mUpdateError.ToString());
			}
			mUpdateParam.LoadingState = UPDATE_LOADING_STATE.SUCCED;
		}

		/// <summary>
		/// CanDownLoad is cleared first so Tick doesn't start this file again before its callback
		/// runs. Each attempt allows 5 tries and checks the item's MD5.
		/// </summary>
		private void DownLoadOneBundle(Action<bool> callback)
		{
			mUpdateParam.CanDownLoad = false;
			if (mUpdateParam.DownLoadItem == null)
			{
				mUpdateError = UPDATE_ERR.ERR_DOWNLOAD_FAILED;
				mUpdateParam.LoadingState = UPDATE_LOADING_STATE.ERROR;
				return;
			}
			UEDownLoadParam downLoadParam = new UEDownLoadParam();
			downLoadParam.URL = mUpdateParam.DownLoadUrl;
			downLoadParam.FilePathName = mUpdateParam.DownLoadFullPath;
			downLoadParam.ResultCallBack = callback;
			downLoadParam.MaxTry = 5;
			downLoadParam.MD5 = mUpdateParam.DownLoadItem.MD5;
			downLoadParam.DownLoadCallBack = DownloadCallback;
			mFileDownLoadMan.DownLoadAsynchronous(downLoadParam);
		}

		/// <summary>
		/// On success, it records the file and queues the next one. On failure, it retries the same
		/// file from the second bundle server, and the second-try callback then handles the result.
		/// </summary>
		private void OnBundleLoadedInFirstTry(bool succed)
		{
			if (succed)
			{
				if (!SetUpdateProgAndParam(OnBundleLoadedInFirstTry))
				{
					return;
				}
				mUpdateParam.CanDownLoad = true;
				return;
			}
			if (!mUpdateParam.SetDownLoadUrl(GetSecondBundleUpdatePath()))
			{
				mUpdateError = UPDATE_ERR.ERR_DOWNLOAD_FAILED;
				mUpdateParam.LoadingState = UPDATE_LOADING_STATE.ERROR;
				return;
			}
			mUpdateParam.DownLoadCallBack = OnBundleLoadedInSecondTry;
			mUpdateParam.CanDownLoad = true;
		}

		/// <summary>
		/// Success goes back to the primary server for the next file. A second failure switches
		/// back to the primary server, shows the poor-network notice and retries the same file.
		/// Failing files therefore keep alternating between the two servers.
		/// </summary>
		private void OnBundleLoadedInSecondTry(bool succed)
		{
			if (succed)
			{
				if (!SetUpdateProgAndParam(OnBundleLoadedInFirstTry))
				{
					return;
				}
				mUpdateParam.CanDownLoad = true;
				return;
			}
			if (!mUpdateParam.SetDownLoadUrl(mBundleServerPath))
			{
				mUpdateError = UPDATE_ERR.ERR_DOWNLOAD_FAILED;
				mUpdateParam.LoadingState = UPDATE_LOADING_STATE.ERROR;
				return;
			}
            mDlgInfoParam.BottomNotice = GetText("UPDATE_POOR_NETWORK");
			mUpdateParam.DownLoadCallBack = OnBundleLoadedInFirstTry;
			mUpdateParam.CanDownLoad = true;
		}

		/// <summary>
		/// Records the finished item (size, path with MD5, and version pair) and saves progress
		/// after every file so a restart resumes from here. It then picks the next item. It returns
		/// false when the download ended or failed, so callers don't set CanDownLoad.
		/// </summary>
		private bool SetUpdateProgAndParam(Action<bool> downloadcallback)
		{
			if (mUpdateParam.DownLoadItem != null)
			{
				mCompletedFileSize += mUpdateParam.DownLoadItem.Size;
				mUpdateProg.AddItem(mUpdateParam.DownLoadItem.AssetPath, mUpdateParam.DownLoadItem.MD5);
				mUpdateProg.VerFrom = mCheckVersionMan.LocalVersion.Version;
				mUpdateProg.VerTo = mCheckVersionMan.ServerVersion.Version;
				mUpdateProg.SaveProgress(UPDATE_PROGRESS_FILE);
			}
			mUpdateParam.DownLoadItem = GetDownLoadAssetItem();
			if (mUpdateParam.DownLoadItem == null)
			{
				SetDownLoadBundleEnd();
				return false;
			}
			if (!mUpdateParam.SetDownLoadUrl(mBundleServerPath))
			{
				mUpdateError = UPDATE_ERR.ERR_DOWNLOAD_FAILED;
				mUpdateParam.LoadingState = UPDATE_LOADING_STATE.ERROR;
				return false;
			}
			mUpdateParam.DownLoadFullPath = GetUpdateFilePath(mUpdateParam.DownLoadItem.AssetPath);
			if (mUpdateParam.DownLoadFullPath == null)
			{
				mUpdateError = UPDATE_ERR.ERR_DOWNLOAD_FAILED;
				mUpdateParam.LoadingState = UPDATE_LOADING_STATE.ERROR;
				return false;
			}
			mUpdateParam.DownLoadCallBack = downloadcallback;
			return true;
		}

		/// <summary>
		/// Walks the diff list from the current item and skips entries the progress record already
		/// holds with the same MD5. It returns null when nothing is left.
		/// </summary>
		private AssetItem GetDownLoadAssetItem()
		{
			AssetItem assetItem = mCheckVersionMan.GetNextAssetItem(mUpdateParam.DownLoadItem);
			if (assetItem == null)
			{
				return assetItem;
			}
			while (mUpdateProg.IsAssetUpdated(assetItem.AssetPath, assetItem.MD5))
			{
				assetItem = mCheckVersionMan.GetNextAssetItem(assetItem);
				if (assetItem == null)
				{
					break;
				}
			}
			return assetItem;
		}

		/// <summary>
		/// Declining the download on mobile data quits the application.
		/// </summary>
		private void OnClickNoneWifiUpdate(DlgUpdateMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
		{
			if (whickBtn == DlgUpdateMsgBox.MB_BUTTON.OK)
			{
				mUpdateParam.LoadingState = UPDATE_LOADING_STATE.SUCCED;
			}
			else
			{
				mUpdateParam.LoadingState = UPDATE_LOADING_STATE.NONE;
				Application.Quit();
			}
		}

		public void ShowInitResErr()
		{
			SetMessageBoxInfo("ERR_HINT", GetText("ERR_INIT_RES"), UPDATE_MESSAGE_TYPE.UPDATE_ERROR, DlgUpdateMsgBox.MB_STYLE.OK, "ERR_EMOTION", OnClickInResErr);
		}

		public void ShowInitGameErr()
		{
			SetMessageBoxInfo("ERR_HINT", GetText("ERR_INIT_GAME"), UPDATE_MESSAGE_TYPE.UPDATE_ERROR, DlgUpdateMsgBox.MB_STYLE.OK, "ERR_EMOTION", OnClickInGameErr);
		}

		public void ShowMemeryErr()
		{
			SetMessageBoxInfo("ERR_MEMERY_TITLE", GetText("ERR_MEMERY"), UPDATE_MESSAGE_TYPE.UPDATE_ERROR, DlgUpdateMsgBox.MB_STYLE.OK, "ERR_EMOTION", OnClickInGameErr);
		}

		private void OnClickInResErr(DlgUpdateMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
		{
			Application.Quit();
		}

		private void OnClickInGameErr(DlgUpdateMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
		{
			Application.Quit();
		}

		/// <summary>
		/// START resets the shown size to the completed base. WORKING adds each chunk to it. For
		/// example, a base of 1000 plus chunks of 200 and 300 shows 1500. A retry starts from the
		/// base again, so bytes from a failed attempt are not counted twice.
		/// </summary>
		private void DownloadCallback(HttpProc.DownloadArgs e)
		{
			if (mDlgInfoParam == null)
			{
				return;
			}
			switch (e.state)
			{
			case HttpProc.WORK_STATE.START:
				mDlgInfoParam.CurrentSize = mCompletedFileSize;
				break;
			case HttpProc.WORK_STATE.WORKING:
				mDlgInfoParam.CurrentSize += e.curReceivedBytes;
				break;
			case HttpProc.WORK_STATE.CANCELED:
			case HttpProc.WORK_STATE.RET_ERROR:
			case HttpProc.WORK_STATE.NET_ERROR:
				break;
			}
		}

		/// <summary>
		/// No error, or an invalid server, lets the dialog move on to Login. Every error except
		/// success shows an OK box whose text key is the error's enum name, and pressing OK quits.
		/// </summary>
		private void SetUpdateInfo(bool updated)
		{
			if (mUpdateError == UPDATE_ERR.ERR_OK)
			{
				this.mDlgInfoParam.Session = UpdateSession.Login;
                mDlgInfoParam.CenterNotice = GetText("INIT_RESOURCES");
				mDlgInfoParam.TotalSize = 0;
			}
			else if (mUpdateError == UPDATE_ERR.ERR_SERVER_INVALID)
			{
				this.mDlgInfoParam.Session = UpdateSession.Login;
                mDlgInfoParam.CenterNotice = GetText("INIT_RESOURCES");
				mDlgInfoParam.TotalSize = 0;
				SetMessageBoxInfo("ERR_UPDATE_HINT", GetText(mUpdateError.ToString()), UPDATE_MESSAGE_TYPE.UPDATE_ERROR, DlgUpdateMsgBox.MB_STYLE.OK, "ERR_EMOTION", OnClickErrMessage);
			}
			else
			{
				SetMessageBoxInfo("ERR_UPDATE_HINT", GetText(mUpdateError.ToString()), UPDATE_MESSAGE_TYPE.UPDATE_ERROR, DlgUpdateMsgBox.MB_STYLE.OK, "ERR_EMOTION", OnClickErrMessage);
			}
		}

		/// <summary>
		/// Title and emotion are text keys that are looked up here, while message is passed in as
		/// finished text. The emotion text is split on ";" and empty parts are dropped. Missing
		/// text becomes an empty array.
		/// </summary>
		private void SetMessageBoxInfo(string title, string message, UPDATE_MESSAGE_TYPE type, DlgUpdateMsgBox.MB_STYLE boxtype, string emotion, DlgUpdateMsgBox.DelegateMsgBox callback)
		{
			mDlgInfoParam.ShowMessage = true;
			mDlgInfoParam.MessageTitle = GetText(title);
			mDlgInfoParam.MStyle = boxtype;
			mDlgInfoParam.MessageType = type;
			mDlgInfoParam.MessageTest = message;
			string emotionText = GetText(emotion);
			if (emotionText != null)
			{
                mDlgInfoParam.Info1 = emotionText.Split(new string[]
				{
					";"
                }, StringSplitOptions.RemoveEmptyEntries);
			}
			mDlgInfoParam.Delegate = callback;
		}

		private void OnClickErrMessage(DlgUpdateMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
		{
			Application.Quit();
		}

		/// <summary>
		/// Fails on devices reporting under 700 MB of system memory. Both outcomes log the total
		/// and the GetUnUsedMemery figure.
		/// </summary>
		private bool IsMemeryEnough()
		{
			if (SystemInfo.systemMemorySize < 700)
			{
				UELogMan.LogError(string.Concat(new object[]
				{
					"all mem : ",
					SystemInfo.systemMemorySize,
					" use: ",
					UEPlatformUtil.Get().GetUnUsedMemery()
				}), LoggerFile.LF_DEFAULT);
				return false;
			}
			UELogMan.LogError(string.Concat(new object[]
			{
				"all mem : ",
				SystemInfo.systemMemorySize,
				" use: ",
				UEPlatformUtil.Get().GetUnUsedMemery()
            }), LoggerFile.LF_DEFAULT);
			return true;
		}

		/// <summary>
		/// Example: GameName "jymf" with game ID 12 gives "&lt;version server&gt;/jymf/12_7/", and
		/// the version file name is appended to that.
		/// </summary>
		public static string GetVersionUpdatePath()
		{
			string versionServerUrl = GetVersionServerUrl();
			string versionFileName = GetVersionFileName();
			versionServerUrl = versionServerUrl + "/" + versionFileName + "/" ;
			return versionServerUrl;
        }

        public static string GetNoticeAndServerListPath()
        {
            string versionServerUrl = GetServerListUrl();
            string versionFileName = GetVersionFileName();
            versionServerUrl = versionServerUrl + "/" + versionFileName + "/";
            return versionServerUrl;
        }

        /// <summary>
        /// The folder name includes the server version, so this is only valid after OnLoadVersion
        /// has loaded it.
        /// </summary>
        private string GetBundleUpdatePath()
		{
			string bundleServerUrl = GetBundleServerUrl();
			string bundleFileName = GetBundleFileName();
			bundleServerUrl = bundleServerUrl + "/" + bundleFileName + "/";
			return bundleServerUrl;
		}

		private string GetSecondBundleUpdatePath()
		{
			string secondBundleServerUrl = GetSecondBundleServerUrl();
			string bundleFileName = GetBundleFileName();
			secondBundleServerUrl = secondBundleServerUrl + "/" + bundleFileName + "/" ;
			return secondBundleServerUrl;
		}

		/// <summary>
		/// Platform settings override the host and port independently. The scheme is always plain
		/// HTTP.
		/// </summary>
		private static string GetVersionServerUrl()
		{
			string url = VERSION_SERVER_URL;
			string port = VERSION_SERVER_PORT;
			if (!string.IsNullOrEmpty(UEPlatform.Platform.VersionServerPort))
			{
				port = UEPlatform.Platform.VersionServerPort;
			}
			if (!string.IsNullOrEmpty(UEPlatform.Platform.VersionServerUrl))
			{
				url = UEPlatform.Platform.VersionServerUrl;
			}
			return HTTP_STR + AssembleURLAndPort(url, port);
		}

		/// <summary>
		/// Uses the version server defaults unless the platform gives its own server-list host or
		/// port.
		/// </summary>
		private static string GetServerListUrl()
		{
			string url = VERSION_SERVER_URL;
			string port = VERSION_SERVER_PORT;
			if (!string.IsNullOrEmpty(UEPlatform.Platform.ServerListPort))
			{
			    port = UEPlatform.Platform.ServerListPort;
			}
			if (!string.IsNullOrEmpty(UEPlatform.Platform.ServerListUrl))
			{
			    url = UEPlatform.Platform.ServerListUrl;
			}
			return HTTP_STR + AssembleURLAndPort(url, port);
		}

		private static string GetBundleServerUrl()
		{
			string url = BUNDLE_SERVER_URL;
			string port = BUNDLE_SERVER_PORT;
			if (!string.IsNullOrEmpty(UEPlatform.Platform.UpdateServerPort))
			{
				port = UEPlatform.Platform.UpdateServerPort;
			}
			if (!string.IsNullOrEmpty(UEPlatform.Platform.UpdateServerUrl))
			{
				url = UEPlatform.Platform.UpdateServerUrl;
			}
			return HTTP_STR + AssembleURLAndPort(url, port);
		}

		private static string GetSecondBundleServerUrl()
		{
			string url = SECOND_BUNDLE_SERVER_URL;
			string port = SECOND_BUNDLE_SERVER_PORT;
			if (!string.IsNullOrEmpty(UEPlatform.Platform.SecondUpdateServerPort))
			{
				port = UEPlatform.Platform.SecondUpdateServerPort;
			}
			if (!string.IsNullOrEmpty(UEPlatform.Platform.SecondUpdateServerUrl))
			{
				url = UEPlatform.Platform.SecondUpdateServerUrl;
			}
			return HTTP_STR + AssembleURLAndPort(url, port);
		}

		/// <summary>
		/// Puts the port between the host and any path. For example, "cdn/a/b" with "80" gives
		/// "cdn:80/a/b", and a bare "cdn" gives "cdn:80".
		/// </summary>
		private static string AssembleURLAndPort(string url, string port)
		{
			int slashIndex = url.IndexOf("/");
			if (slashIndex == -1)
			{
				return url + ":" + port;
			}
			string path = string.Empty;
			string host = string.Empty;
			try
			{
				path = url.Substring(slashIndex);
				host = url.Remove(slashIndex);
			}
			catch (Exception ex)
			{
				UELogMan.LogException(ex, LoggerFile.LF_DEFAULT);
			}
			return host + ":" + port + path;
		}

        private static string GetHttpsUrl(string defineurl, string defineport)
        {
            if (UEPlatform.Platform.UseDebugSet || string.IsNullOrEmpty(defineurl) || string.IsNullOrEmpty(defineport))
            {
                return string.Empty;
            }
            return HTTPS_STR + defineurl + ":" + defineport;
        }

        private static string GetVersionFileName()
        {
            string name = GameName;
            if (!string.IsNullOrEmpty(UEPlatform.Platform.JYMFFileName))
            {
                name = UEPlatform.Platform.JYMFFileName;
            }
            return name + "/" + GetGameIDByChannel();
        }

        private static string GetLanguageFileName()
        {
            string name = GameName;
            if (!string.IsNullOrEmpty(UEPlatform.Platform.JYMFFileName))
            {
                name = UEPlatform.Platform.JYMFFileName;
            }
            return name + "/" + GetGameIDByChannel() + "/" + LanguageFileName;
        }

        private string GetBundleFileName()
        {
            string name = GameName;
            if (!string.IsNullOrEmpty(UEPlatform.Platform.JYMFFileName))
            {
                name = UEPlatform.Platform.JYMFFileName;
            }
          
            return name + "/" + GetGameIDByChannel() +"_"+ mCheckVersionMan.ServerVersion.Version;
        }

        /// <summary>
        /// The first call seeds a tip at once. After that, the tip changes when the dialog's
        /// minimum interval has passed, using a separate interval while the session is Updating.
        /// </summary>
        private void SetShowText()
        {
            if (this.mShowTime == -1f)
            {
                this.mShowTime = Time.realtimeSinceStartup;
                this.mDlgInfoParam.ShowText = GetShowText();
            }
            if (UpdateDialog == null)
            {
                return;
            }
            float elapsed = Time.realtimeSinceStartup - this.mShowTime;
            if (this.mDlgInfoParam.Session == UpdateSession.Updating)
            {
                if ((elapsed < UpdateDialog.MinUpdateChangeTime) || null == this.mDlgInfoParam)
                {
                    return;
                }
            }
            else if ((elapsed < UpdateDialog.MinChangeTime) || null == this.mDlgInfoParam)
            {
                return;
            }
            this.mDlgInfoParam.ShowText = GetShowText();
            this.mShowTime = Time.realtimeSinceStartup;
        }

        private string GetShowText()
        {
            // Unity's integer Random.Range excludes the upper bound, so this picks among
            // SHOW_TEXT1 to SHOW_TEXT15.
            int index = UnityEngine.Random.Range(1, 0x10);
            string name = "SHOW_TEXT" + index;
            return this.GetText(name);
        }

        /// <summary>
        /// A non-empty channel SDK game ID replaces the platform's numeric ID. The "_7" suffix is
        /// always appended, so 12 becomes "12_7".
        /// </summary>
        private static string GetGameIDByChannel()
        {
            string str = ((int)UEPlatform.Platform.GameID).ToString();
            if (UEGlobal.IsUseChannelSDK())
            {
                string gameID = SDKMan.GetInstance().GetGameID();
                if (!string.IsNullOrEmpty(gameID))
                {
                   str = gameID;
                }
            }
            str += "_" + 7u;
            return str;
        }

        private void SetMessageBoxButtonText()
        {
			mDlgInfoParam.ButtonOK = GetText("ButtonOK");
			mDlgInfoParam.ButtonYes = GetText("ButtonYes");
			mDlgInfoParam.ButtonNO = GetText("ButtonNO");
			mDlgInfoParam.ButtonCancel = GetText("ButtonCancel");
			mDlgInfoParam.ButtonOKCenter = GetText("ButtonOKCenter");
		}

		/// <summary>
		/// Treats only a local-area connection as WiFi. Carrier data or no connection returns
		/// false, which triggers the size prompt.
		/// </summary>
		public static bool IsCurrentNetworkWiFi()
		{
			if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				return true;
			}
			return false;
		}
    }
}
