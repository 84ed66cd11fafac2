/*
 * Downloads one file over HTTP into a temporary file in a working directory, optionally checks its
 * MD5, then moves it over the target path. UEDownLoadParam carries the request, the retry limit,
 * the callbacks and the state that threads share. DownLoadSynchronous retries on the calling
 * thread, while DownLoadAsynchronous runs the same loop on a worker thread; the owner then calls
 * Tick so the result callback runs on the owner's thread once the state is SUCCED or ERROR. A
 * second path uses the platform DownloadAsyn, with OnIOSDownLoaded retrying until TryCount reaches
 * MaxTry. A negative MaxTry means no attempt limit.
 */
using System;
using System.Threading;
using HttpProc;
using BelraVex;
namespace Update 
{
	/// <summary>
	/// By default MaxTry is -1, meaning unlimited attempts, and MD5 is null, meaning the checksum
	/// check is skipped.
	/// </summary>
	public class UEDownLoadParam
	{
		public UEDownLoadParam()
		{
			MD5 = null;
			MaxTry = -1;
		}

		public string URL { get; set; }

		public string FilePathName { get; set; }

		public int MaxTry { get; set; }

		public string MD5 { get; set; }

		public System.Action<bool> ResultCallBack { get; set; }

		public DownloadCallBack DownLoadCallBack { get; set; }

		public DOWN_LOAD_STATE LoadState { get; set; }

		/// <summary>
		/// Counts attempts only on the platform path; the WebClient loops keep their own local
		/// counter.
		/// </summary>
		public int TryCount { get; set; }

		/// <summary>
		/// Setting the state to NONE makes Tick ignore this param. TryCount is not reset.
		/// </summary>
		public void Release()
		{
			LoadState = DOWN_LOAD_STATE.NONE;
			URL = string.Empty;
			FilePathName = string.Empty;
			MaxTry = -1;
			MD5 = null;
			ResultCallBack = null;
			DownLoadCallBack = null;
		}

		/// <summary>
		/// Reports true only for SUCCED, then drops the callback so that a second call does
		/// nothing.
		/// </summary>
		public void CallBack()
		{
			if (ResultCallBack == null)
			{
				return;
			}
			ResultCallBack(LoadState == DOWN_LOAD_STATE.SUCCED ? true : false);
			ResultCallBack = null;
		}
	}
	
	public class UEHttpDownLoadMan
	{
		/// <summary>
		/// Milliseconds passed to Thread.Sleep between failed attempts.
		/// </summary>
		private const int NEXT_TRY_SLEEP_CNT = 1000;
		
		private string mWorkDirectory = "./";

		private WebClient mWebClient = null;

		private string mTmpDownloadFile = null;

		private UEDownLoadParam mParam = null;

		private Thread mWebClientThread = null;

		private object mStateLocker = new object();

		public UEHttpDownLoadMan(string workdir)
		{
			mWorkDirectory = workdir;
			// Every download by this manager goes through this one temp file. workdir is
			// concatenated directly, so it needs a trailing separator.
			mTmpDownloadFile = workdir + "tmpdownload";
		}

		public void Release()
		{
			Reset();

			if (mWebClient != null)
			{
				mWebClient.Cancel();
				mWebClient = null;
			}
		}

		/// <summary>
		/// If a worker thread is still alive, its state is set to NONE under the lock so its loop
		/// condition fails, then the client is cancelled and the thread joined before the param is
		/// released. Without the join, the old thread could still write to mParam or the temp file
		/// while the next download starts.
		/// </summary>
		public void Reset()
		{
			if (mWebClientThread != null && mWebClientThread.IsAlive)
			{
				if (mParam != null)
				{
					lock (mStateLocker)
					{
						mParam.LoadState = DOWN_LOAD_STATE.NONE;
					}
				}
				mWebClient.Cancel();
				mWebClientThread.Join();
			}

			if (mParam != null)
			{
				mParam.Release();
				mParam = null;
			}
		}

		public void SetSpeedLimit(int uploadmax, int downloadmax)
		{
			if (mWebClient == null)
			{
				mWebClient = new WebClient();
			}
			{
				// Both limits are multiplied by 1024, so 64 becomes 65536.
				mWebClient.MaxDownloadSpeed = downloadmax * 1024;
				mWebClient.MaxUploadSpeed = uploadmax * 1024;
			}
		}

		/// <summary>
		/// Blocks until the first success, which returns true. With MaxTry 3 and every attempt
		/// failing, trycount reaches 1, 2 and 3, then the loop exits and returns false. MaxTry 0
		/// makes no attempt at all. Unlike the worker loop, it does not sleep between attempts.
		/// </summary>
		public bool DownLoadSynchronous(UEDownLoadParam param)
		{
			bool loadsuccessful = false;
			int trycount = 0;
			string md5 = null;
			while (param.MaxTry < 0 || trycount < param.MaxTry)
			{
				++trycount;
				if (loadsuccessful)
				{
					break;
				}

				if (mWebClient == null)
				{
					mWebClient = new WebClient();
				}

				if (!mWebClient.DownloadFile(param.URL, mTmpDownloadFile, null))
				{
					continue;
				}

				if (!string.IsNullOrEmpty(param.MD5))
				{
					md5 = null;
					System.IO.FileStream fs = (new System.IO.FileStream(mTmpDownloadFile, System.IO.FileMode.Open));
					if (fs != null)
					{
						md5 = BelraVex.UESysUtil.GetMD5Str(fs);
						fs.Close();
						fs = null;
					}
					if (param.MD5 != md5)
					{
						continue;
					}
				}
				try
				{
					System.IO.FileInfo fi = new System.IO.FileInfo(param.FilePathName);
					if(fi.Exists)
					{
						// Clearing the attributes lets a read-only target be deleted, and the
						// target must be gone before File.Move can succeed.
						fi.Attributes = System.IO.FileAttributes.Normal;
						fi.Delete();
					}
					System.IO.File.Move(mTmpDownloadFile, param.FilePathName);
				}
				catch (System.Exception)
				{
					BelraVex.UELogMan.LogError("Cannot Move file from \"" + mTmpDownloadFile + "\" to\"" + param.FilePathName + "\"",
				                           LoggerFile.LF_DEFAULT);
					continue;
				}
				loadsuccessful = true;

				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Stops and joins any download already in progress first. Returns once the worker thread
		/// has started; the result arrives later through Tick.
		/// </summary>
		public bool DownLoadAsynchronous(UEDownLoadParam param)
		{
			Reset();

			mParam = param;
			bool isStart = true;

			isStart = StartWebClient();
			
			return isStart;
		}

		/// <summary>
		/// The callback fires only after the worker or the platform handler has set SUCCED or
		/// ERROR, and the param is released straight after, so each request reports once.
		/// </summary>
		public void Tick()
		{
			if (mParam == null)
			{
				return;
			}

			if (mParam.LoadState == DOWN_LOAD_STATE.NONE)
			{
				return;
			}
			
			if (CanCallBack())
			{
				mParam.CallBack();
				mParam.Release();
				mParam = null;
			}
		}

		private bool CanCallBack()
		{
			return (mParam.LoadState == DOWN_LOAD_STATE.SUCCED || mParam.LoadState == DOWN_LOAD_STATE.ERROR);
		}

		/// <summary>
		/// Sets LOADING and issues the first platform request. If MaxTry allows no attempts, the
		/// state becomes ERROR at once.
		/// </summary>
		private bool StartIOSDownLoad()
		{
			if (mParam == null)
			{
				UELogMan.LogError("StartWebClient null == mparam", LoggerFile.LF_DEFAULT);
				return false;
			}
			
			mParam.LoadState = DOWN_LOAD_STATE.LOADING;
			UELogMan.LogMsg("StartIOSDownLoad: " + mParam.URL, LoggerFile.LF_DEFAULT);
			
			if (!TryDownLoadForIOS())
			{
				mParam.LoadState = DOWN_LOAD_STATE.ERROR;
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Any failed transfer, MD5 mismatch or failed move starts another attempt through
		/// TryDownLoadForIOS, and ERROR is set only when no attempts remain. Calls that arrive when
		/// the state is not LOADING are logged and ignored.
		/// </summary>
		private void OnIOSDownLoaded(bool succed)
		{
			if (mParam == null)
			{
				UELogMan.LogError("OnIOSDownLoaded mParam is null: ", LoggerFile.LF_DEFAULT);
				return;
			}

			if (mParam.LoadState != DOWN_LOAD_STATE.LOADING)
			{
				UELogMan.LogError("OnIOSDownLoaded LoadState: " + mParam.LoadState + " maxtry: " + mParam.MaxTry, LoggerFile.LF_DEFAULT);
				return;
			}

			if (succed)
			{
				if (!string.IsNullOrEmpty(mParam.MD5))
				{
					string downloadmd5 = null;
					
					System.IO.FileStream fs = (new System.IO.FileStream(mTmpDownloadFile, System.IO.FileMode.Open));
					if (fs != null)
					{
						downloadmd5 = BelraVex.UESysUtil.GetMD5Str(fs);
						fs.Close();
						fs = null;
					}
					if (mParam.MD5 != downloadmd5)
					{
						UELogMan.LogError("OnIOSDownLoaded download file md5 is not match of path: " + mParam.URL + " md5: " + mParam.MD5, LoggerFile.LF_DEFAULT);
						if (!TryDownLoadForIOS())
						{
							mParam.LoadState = DOWN_LOAD_STATE.ERROR;
						}
						return;
					}
				}
				try
				{
					if (System.IO.File.Exists(mParam.FilePathName))
					{
						System.IO.File.Delete(mParam.FilePathName);
					}

					System.IO.File.Move(mTmpDownloadFile, mParam.FilePathName);
				}
				catch (System.Exception)
				{
					UELogMan.LogError("OnIOSDownLoaded Cannot Move file from \"" + mTmpDownloadFile + "\" to\"" + mParam.FilePathName + "\"",
					                           LoggerFile.LF_DEFAULT);
					System.Threading.Thread.Sleep(NEXT_TRY_SLEEP_CNT);
					if (!TryDownLoadForIOS())
					{
						mParam.LoadState = DOWN_LOAD_STATE.ERROR;
					}
					return;
				}
				
				mParam.LoadState = DOWN_LOAD_STATE.SUCCED;
			}
			else
			{
				if (!TryDownLoadForIOS())
				{
					mParam.LoadState = DOWN_LOAD_STATE.ERROR;
				}
			}
		}

		private bool TryDownLoadForIOS()
		{
			if (mParam == null)
			{
				UELogMan.LogError("TryDownLoadForIOS mParam is null: ", LoggerFile.LF_DEFAULT);
				return false;
			}
			// With MaxTry 2, calls made when TryCount is 0 and then 1 start a request, and the
			// third call returns false.
			if (mParam.MaxTry < 0 || mParam.TryCount < mParam.MaxTry)
			{
				UELogMan.LogMsg("SDKMan.GetInstance().DownloadAsyn: " + mParam.URL + " try: " + mParam.TryCount + " maxtry: " + mParam.MaxTry, LoggerFile.LF_DEFAULT);
				mParam.TryCount++;
				UEPlatform.UEPlatformUtil.Get().DownloadAsyn(mParam.URL, mTmpDownloadFile, mParam.DownLoadCallBack, OnIOSDownLoaded);
				return true;
			}
			return false;
		}

		private bool StartWebClient()
		{
			if (mParam == null)
			{
				UELogMan.LogError("StartWebClient null == mparam", LoggerFile.LF_DEFAULT);
				return false;
			}

			mParam.LoadState = DOWN_LOAD_STATE.LOADING;

			if (mWebClient == null)
			{
				mWebClient = new WebClient();
			}

			if (mWebClientThread != null && mWebClientThread.IsAlive)
			{
				mWebClientThread.Join();
			}

			mWebClientThread = new Thread(WebClientLoadingProc);
			mWebClientThread.Start();

			return true;
		}

		/// <summary>
		/// Body of the worker thread. LoadState is re-checked before each attempt so that a Reset,
		/// which sets NONE, ends the loop.
		/// </summary>
		private void WebClientLoadingProc()
		{
			if (mParam == null)
			{
				UELogMan.LogError("WebClientLoadingProc mParam is null: ", LoggerFile.LF_DEFAULT);
				return;
			}

			if (mParam.LoadState != DOWN_LOAD_STATE.LOADING)
			{
				UELogMan.LogError("WebClientLoadingProc LoadState: " + mParam.LoadState + " maxtry: " + mParam.MaxTry, LoggerFile.LF_DEFAULT);
				return;
			}

			bool loadsuccessful = false;
			int trycount = 0;
			string md5 = null;
			while (mParam.LoadState == DOWN_LOAD_STATE.LOADING && (mParam.MaxTry < 0 || trycount < mParam.MaxTry))
			{
				++trycount;
				if (loadsuccessful)
				{
					break;
				}
				
				if (!mWebClient.DownloadFile(mParam.URL, mTmpDownloadFile, mParam.DownLoadCallBack))
				{
					UELogMan.LogError("webclient download file error of path: " + mParam.URL + " maxtry: " + mParam.MaxTry, LoggerFile.LF_DEFAULT);
					Thread.Sleep(NEXT_TRY_SLEEP_CNT);
					continue;
				}

				if (!string.IsNullOrEmpty(mParam.MD5))
				{
					md5 = null;
					System.IO.FileStream fs = (new System.IO.FileStream(mTmpDownloadFile, System.IO.FileMode.Open));
					if (fs != null)
					{
						md5 = BelraVex.UESysUtil.GetMD5Str(fs);
						fs.Close();
						fs = null;
					}
					if (mParam.MD5 != md5)
					{
						UELogMan.LogError("webclient download file md5 is not match of path: " + mParam.URL + " md5: " + mParam.MD5, LoggerFile.LF_DEFAULT);
						Thread.Sleep(NEXT_TRY_SLEEP_CNT);
						continue;
					}
				}
				try
				{
					System.IO.FileInfo fi = new System.IO.FileInfo(mParam.FilePathName);
					if(fi.Exists)
					{
						fi.Attributes = System.IO.FileAttributes.Normal;
						fi.Delete();
					}
					System.IO.File.Move(mTmpDownloadFile, mParam.FilePathName);
				}
				catch (System.Exception)
				{
					UELogMan.LogError("Cannot Move file from \"" + mTmpDownloadFile + "\" to\"" + mParam.FilePathName + "\"",
					                  LoggerFile.LF_DEFAULT);
					Thread.Sleep(NEXT_TRY_SLEEP_CNT);
					continue;
				}
				// Written under the same lock that Reset uses when it cancels, so the two writes
				// do not overlap.
				lock (mStateLocker)
				{
					mParam.LoadState = DOWN_LOAD_STATE.SUCCED;
				}
				loadsuccessful = true;
				return;
			}
			lock (mStateLocker)
			{
				mParam.LoadState = DOWN_LOAD_STATE.ERROR;
			}
			return;
		}
	}
}
