/*
 * Keeps the version file in the bundle directory in line with the one shipped inside the
 * application. LoadDLCFile reads the shipped copy synchronously from Resources; BeginCheckFile
 * reads it asynchronously from StreamingAssets, with the download driven by Update and ending in
 * OnLoadDLCFile. When SepVersion differs, or the stored version is missing, not positive or older,
 * the bundle directory is emptied and the shipped version is written to it. Every path ends in
 * Release, which clears both version records and sets the state to FINISHED.
 */
using System.IO;
using Update;
using UnityEngine;

namespace BelraVex
{
    public class UEDLCFileMan
    {
        //version.txt
        //audio1.zip
        //data1.zip
        //config1.zip
        //config&common.zip
        private const string VERSION_NAME = "version.txt";
        /// <summary>
        /// A Resources.Load path, given without the file extension.
        /// </summary>
        private const string VERSION_PATH = "Version/version";

        /// <summary>
        /// Shipped and stored version records; Release clears both, so their values only mean
        /// something during a single check.
        /// </summary>
        private AssetVersion mStreamFile;
        private AssetVersion mPersistFile;

        //下载
        private UEDownLoading mFileDownLoading;

        private DLCFILE_STATE mState; 

        public bool IsSmallClient { set;get; }

        public UEDLCFileMan()
        {
            mStreamFile = new AssetVersion();
            mPersistFile = new AssetVersion();
        }

        public bool IsFinished()
        {
            return mState == DLCFILE_STATE.FINISHED;
        }

        /// <summary>
        /// Must be called each frame while BeginCheckFile's download runs. Once the download
        /// reports it can be destroyed, it is released and dropped, and later calls do nothing.
        /// </summary>
        public void Update()
        {
            if (mFileDownLoading != null )
            {
                if (mFileDownLoading.CanDestroy())
                {
                    mFileDownLoading.Release();
                    mFileDownLoading = null;
                    return;
                }
                mFileDownLoading.Update();
            }  
        }

        //iphone版本
        public bool LoadDLCFile()
        {
            mState = DLCFILE_STATE.BEGIN;
            mPersistFile.LoadVersionForCheck(BelraVexFileUtil.BUNDLE_DIRECTORY + UEUpdate.VersionName);
            TextAsset content = UnityEngine.Resources.Load(VERSION_PATH) as TextAsset;
            // Every path returns true; if the shipped file cannot be read, the check just ends
            // without touching the stored files.
            if (null == content)
            {
                Release();
                return true;
            }
            if(!mStreamFile.LoadVersionFromBytes(content.bytes))
            {
                Release();
                return true;
            }
            //有区服变更
            if (mPersistFile.SepVersion != mStreamFile.SepVersion)
            {
                // Example: stored SepVersion 1 against shipped 2 copies whatever the versions are.
                // With equal SepVersion, a stored Version of -1 (no file) or 3 against a shipped 5
                // copies, while 5 against 5 keeps the stored file.
                CopyFile(content.bytes);
            }
            // 版本文件是否存在,version为-1即不存在
            else if (mPersistFile.Version <= 0 || mPersistFile.Version < mStreamFile.Version)
            {
                CopyFile(content.bytes);
            }
            Release();
            return true;
        }

        //check
        public bool BeginCheckFile()
        {
            mState = DLCFILE_STATE.BEGIN;
            IsSmallClient = false;
            mPersistFile.LoadVersionForCheck(BelraVexFileUtil.BUNDLE_DIRECTORY + VERSION_NAME);
            UELoadParam load = new UELoadParam();
            load.Name = VERSION_NAME;
            load.CallAction = OnLoadDLCFile;
            load.FromStreamingAssets = true;
            // A download object is created only when none is already held.
            if (mFileDownLoading == null)
            {
                mFileDownLoading = new UEDownLoading(load);
            }
            // If the download cannot start, the check ends at once as finished.
            if (!mFileDownLoading.BeginLoad())
            {
                Release();
                return true;
            }
            mState = DLCFILE_STATE.LOADING;
            // The first tick runs immediately instead of waiting for the next Update.
            mFileDownLoading.Update();
            return true;
        }

        public void Release()
        {
            mStreamFile.Clear();
            mPersistFile.Clear();

            if (mFileDownLoading != null)
            {
                mFileDownLoading.Release();
                mFileDownLoading = null;
            }

            mState = DLCFILE_STATE.FINISHED;
        }

        private void OnLoadDLCFile(string name, UEDownLoading loading)
        {
            if (loading == null||!loading.IsValid())
            {
                // Every failure branch still runs SetIsSmallClient, which then judges from
                // whatever mStreamFile holds at that point.
                SetIsSmallClient();
                Release();
                return;
            }
            byte[] content = loading.WWWLoad.bytes;
            if (content == null)
            {
                SetIsSmallClient();
                Release();
                return;
            }
            if (!mStreamFile.LoadVersionFromBytes(content))
            {
                SetIsSmallClient();
                Release();
                return;
            }
            //删除以前的文件
            if (mPersistFile.SepVersion != mStreamFile.SepVersion)
            {
                CopyFile(content);
            }
            // 版本文件是否存在,version为空的时候即不存在
            else if (mPersistFile.Version <= 0 || mPersistFile.Version < mStreamFile.Version)
			{
                CopyFile(content);
            }
            SetIsSmallClient();
            Release();
        }

        private void SetIsSmallClient()
        {
            // Only a shipped record with both SepVersion and Version at 0 sets the flag;
            // BeginCheckFile resets it to false at the start of each check.
            if (mStreamFile.SepVersion == 0 && mStreamFile.Version == 0)
            {
                IsSmallClient = true;
            }
        }
        //清理
        private void CleanFile()
        {
            try
            {
                string bundlePath = BelraVexFileUtil.BUNDLE_DIRECTORY;
                bundlePath = Path.GetFullPath(bundlePath);
                DirectoryInfo clearDir = new DirectoryInfo(bundlePath);
                if (!clearDir.Exists)
                {
                    clearDir.Create();
                    return;
                }
                // 把所有文件都变成可写的状态
                clearDir.Attributes = FileAttributes.Normal;
                FileInfo[] allBunds = clearDir.GetFiles();
                foreach(FileInfo fileItem in allBunds)
                {
                    fileItem.Attributes = FileAttributes.Normal;
                    fileItem.Delete();
                }
            }
            catch (System.Exception exp)
            {
                UELogMan.LogException(exp, LoggerFile.LF_DEFAULT);
            }
        }

        //复制文件，目前仅仅复制个版本文件
        private void CopyFile(byte[] data)
        {
            try
            {
                // The stored record is cleared and the directory emptied before the shipped
                // version is written as the new version.txt, so it is the only earlier-file
                // replacement at the directory's top level.
                mPersistFile.Clear();
                CleanFile();
                string destDir = Path.GetFullPath(BelraVexFileUtil.BUNDLE_DIRECTORY) + VERSION_NAME;

                //create and write
                mStreamFile.SaveVersion(destDir);
            }
            catch (System.Exception exp)
            {
                UELogMan.LogException(exp, LoggerFile.LF_DEFAULT);
            }
        }
    }
}
