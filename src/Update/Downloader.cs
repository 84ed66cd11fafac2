/*
 * Downloads a URL with retries, either into a file or into a stream. Each attempt goes through the
 * shared HttpProc.WebClient and can check an MD5 string of the result. Any failure sleeps one
 * second before the next attempt, and a negative maxtry retries without limit. The file variant
 * downloads to a fixed temporary file in the work directory, then moves it onto the target name.
 */
using System;
using System.Threading;
using System.IO;
using BelraVex;

namespace Update
{
    public class Downloader
	{
        private string mWorkDirectory = "./";
		private const int NEXT_TRY_SLEEP_CNT = 1000;	//时间为毫秒
		private HttpProc.WebClient mWebClient;
		private string mTmpDownloadFile;
		public Downloader(string workdir)
		{
			mWebClient = new HttpProc.WebClient();
            mWorkDirectory = workdir;

            // Built by plain concatenation, so workdir needs a trailing separator; for example,
            // "cache/" gives "cache/tmpdownload".
            mTmpDownloadFile = workdir + "tmpdownload";
		}

		public void Release()
		{
			if (mWebClient != null)
			{
				mWebClient.Cancel();
			}
		}

		public void SetSpeedLimit(int uploadmax, int downloadmax)
		{
			if (mWebClient != null)
			{
				// Limits are given in kilobytes; for example, 200 becomes 204800.
				mWebClient.MaxDownloadSpeed = downloadmax * 1024;
				mWebClient.MaxUploadSpeed = uploadmax * 1024;
			}
		}

		//循环获取指定的url的内容，直到下载成功或者重试maxtry次为止
		public bool GetBuyUrl(string url, string fileName, int maxtry = -1, HttpProc.DownloadCallBack callback = null, string md5 = null)
		{
			bool bGeted = false;

			int curtry = 0;
			string md5str = null;

			// A maxtry of 0 makes no attempt and returns false; a maxtry of 3 makes at most three
			// passes.
			while (maxtry < 0 || curtry < maxtry)
			{
				curtry++;
				// Once a download passes its check, later passes retry only the move; every pass
				// still counts toward maxtry.
				if (!bGeted)
				{
					if (!mWebClient.DownloadFile(url, mTmpDownloadFile, callback))
					{
						Thread.Sleep(NEXT_TRY_SLEEP_CNT);						
						continue;
					}

					//md5校验
					if (!string.IsNullOrEmpty(md5))
					{
						md5str = null;
						FileStream fs = new FileStream(mTmpDownloadFile, FileMode.Open);
						if (fs != null)
						{
							md5str = BelraVex.UESysUtil.GetMD5Str(fs);
							fs.Close();
							fs = null;
						}
                        if (md5 != md5str)
                        {
                            Thread.Sleep(NEXT_TRY_SLEEP_CNT);
                            continue;
                        }
					}
					bGeted = true;
				}

				//若下载了，还要判断是否能正确写文件，有可能会遇到写文件失败(如存储空间满，cd-rom只读等)的情况，这时也返回写文件失败				
				try
				{
					// The existing target is deleted first because File.Move fails when the
					// destination exists.
					if (File.Exists(fileName))
					{
						File.Delete(fileName);
					}
					File.Move(mTmpDownloadFile, fileName);
				}
				catch (Exception e)
				{
					//文件不能写，重试
                    BelraVex.UELogMan.LogError("Cannot Move file from \"" + mTmpDownloadFile + "\" to\"" + fileName + "\"", LoggerFile.LF_DEFAULT);
					Thread.Sleep(NEXT_TRY_SLEEP_CNT);
					continue;
				}

				return true;
			}
			return false;
		}

		//循环获取指定的url的内容，直到下载成功或者重试maxtry次为止
		public bool GetBuyUrl(string url, out Stream s, int maxtry = -1, HttpProc.DownloadCallBack callback = null, string md5 = null)
		{
			int curtry = 0;
			string md5str = null;
			while (maxtry < 0 || curtry < maxtry)
			{
				curtry++;
				s = mWebClient.DownloadData(url, callback);
				if (s == null)
				{
					Thread.Sleep(NEXT_TRY_SLEEP_CNT);					
					continue;
				}
				//md5校验
				if (!string.IsNullOrEmpty(md5))
				{
					// The stream is hashed before being returned, so it is rewound afterwards.
					md5str = BelraVex.UESysUtil.GetMD5Str(s);
					if (s.CanSeek)
					{
						s.Position = 0;
					}
                    if (md5 != md5str)
                    {
                        Thread.Sleep(NEXT_TRY_SLEEP_CNT);
                        continue;
                    }
				}
				return true;
			}
			// When the attempts run out, the out stream is null and the result is false.
			s = null;
			return false;
		}
	}
}
