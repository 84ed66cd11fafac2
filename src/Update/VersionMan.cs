/*
 * Decides what an update must do by comparing the local manifest with the server manifest. The two
 * AssetVersion objects are filled through the LoadLocal/LoadServer methods, and NeedUpdate checks
 * how they are ordered. CalcVersionDiff turns the entry differences into a download list with a
 * byte total and a delete list. GetNextAssetItem walks the download list one item at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Update
{
    //! 版本管理
    public class VersionMan
    {
        public VersionMan()
        {
            Reset();
        }

        /// <summary>
        /// 记录本地的host版本信息
        /// </summary>
        private AssetVersion mLocalVersion = new AssetVersion();
        /// <summary>
        /// 记录服务器host端的版本信息
        /// </summary>
        private AssetVersion mServerVersion = new AssetVersion();
        /// <summary>
        /// 记录差分的分包版本信息
        /// </summary>
        private AssetVersion mSeparateVersion = new AssetVersion();
        /// <summary>
        /// 下载列表
        /// </summary>
        private List<AssetItem> mLstDownload = new List<AssetItem>();
        /// <summary>
        /// 删除列表
        /// </summary>
        private List<AssetItem> mLstDelete = new List<AssetItem>();

        public AssetVersion LocalVersion
        {
            get
            {
                return mLocalVersion;
            }
        }

        public AssetVersion ServerVersion
        {
            get
            {
                return mServerVersion;
            }
        }
        /// <summary>
        /// 下载分包版本的文件总大小
        /// </summary>
        public int DownloadSize
        {
            get;
            set;
        }

        public List<AssetItem> LstDownload
        {
            get
            {
                return mLstDownload;
            }
        }

        public List<AssetItem> LstDelete
        {
            get
            {
                return mLstDelete;
            }
        }

        /// <summary>
        ///  还原数据
        /// </summary>
        public void Reset()
        {
            LocalVersion.Clear();
            ServerVersion.Clear();
            DownloadSize = 0;
            mLstDownload.Clear();
            mLstDelete.Clear();
        }

        /// <summary>
        /// Cursor over LstDownload: null gives the first item and each item gives the one after it.
        /// The last item, or an item not in the list, gives null; with [A, B, C], passing B returns
        /// C. IndexOf uses reference equality because AssetItem does not override Equals, so the
        /// caller must pass back the same instance it received.
        /// </summary>
        public AssetItem GetNextAssetItem(AssetItem item)
        {
            if (LstDownload == null || LstDownload.Count == 0)
                return null;

            if (item == null)
                return LstDownload[0];

            int idx = LstDownload.IndexOf(item);
            if (idx == -1)
                return null;

            if ((idx + 1) >= LstDownload.Count)
                return null;

            return LstDownload[idx + 1];
        }
        /// <summary>
        /// 加载本地版本号，根据文件目录生成路径
        /// </summary>
        /// <returns></returns>
        public bool LoadLocalVersionAccordingToFilePath(string localfilepath)
        {
            if (!mLocalVersion.LoadVersion(localfilepath))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 加载服务器版本号
        /// </summary>
        /// <returns></returns>
        public bool LoadServerVersionAccordingToFilePath(string localfilepath)
        {
            if (!mServerVersion.LoadVersion(localfilepath))
            {
                return false;
            }
            return true;
        }

        //! 本地版本是否可以包含分包版本
        public bool IsTheRightPackage()
        {
            // Compares the server's SepVersion with the fixed bound 7; a SepVersion of 8 or more
            // returns false.
            return mServerVersion.SepVersion <= 7;
        }

        //! 根据本地和服务器版本，判断是否需要更新
        public bool NeedUpdate()
        {
            // True only when the local manifest orders strictly below the server one.
            return AssetVersion.IsLess(mLocalVersion, mServerVersion);
        }

        //! 计算本地和服务器版本的差异
        //! 确定下载和删除的文件列表
        public bool CalcVersionDiff()
        {
            // When local is not behind the server it returns false with the lists and DownloadSize
            // unchanged, so earlier results remain.
            if (AssetVersion.IsLargeAndEqual(mLocalVersion, mServerVersion))
                return false;

            //还原数据
            DownloadSize = 0;
            mLstDownload.Clear();
            mLstDelete.Clear();

            //客户端没有任何版本，下载所有文件
            if (LocalVersion.Version == 0)
            {
                // With no local version, the download list takes every item of the server
                // manifest's list. DownloadSize then takes the
                // manifest's TotalSize, not a sum of item sizes.
                mLstDownload.AddRange(ServerVersion.LstAssetItem);
                DownloadSize = ServerVersion.TotalSize;

                return true;
            }

            //!检测更新和新增
            for (int i = 0; i < ServerVersion.AssetNum; i++)
            {
                AssetItem item = ServerVersion.LstAssetItem[i];
                if (item == null)
                {
                    continue;
                }
                //!遍历出更新或新增文件
                AssetItem localItem = LocalVersion.FindItem(item.AssetPath);
                // A missing path or a different MD5 means download. Example: server a(x,10)
                // b(y,20) and local a(x,10) c(z,5) give download [b] with DownloadSize 20, and the
                // next loop puts c in the delete list.
                if (localItem == null || localItem.MD5 != item.MD5)
                {
                    mLstDownload.Add(item);
                    DownloadSize += item.Size;
                }
            }

            //!检测删除
            for (int i = 0; i < LocalVersion.AssetNum; i++)
            {
                AssetItem item = LocalVersion.LstAssetItem[i];
                if (item == null)
                {
                    continue;
                }
                // The delete list holds local entries whose path the server manifest no longer
                // has.
                AssetItem localItem = ServerVersion.FindItem(item.AssetPath);
                if (localItem == null)
                {
                    mLstDelete.Add(item);
                }
            }
            return true;
        }
    }

}
