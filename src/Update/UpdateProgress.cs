/*
 * Records which assets of an update from VerFrom to VerTo have already been fetched, as
 * path-to-MD5 entries kept in a list with a path index. LoadProgress restores a saved record,
 * AddItem adds or refreshes an entry as each asset completes, and SaveProgress writes the record
 * back. IsAssetUpdated lets a caller skip an asset whose recorded MD5 already matches the one
 * wanted. List and index stay aligned because entries are only appended, and each new position
 * enters the index as it is appended.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Update
{
    public class UpdateProgress
    {
        public UpdateProgress()
        {

        }
        //!更新工程文件，记录要更新的文件列表
        public int VerFrom
        {
            get;
            set;
        }

        public int VerTo
        {
            get;
            set;
        }
        /// <summary>
        /// 更新执行列表
        /// </summary>
        private List<AssetItem> mLstAssetItem = new List<AssetItem>();
        /// <summary>
        /// key:assetpath idx:in mLstAssetItem
        /// </summary>
        private Dictionary<string, int> mDictAssetIdx = new Dictionary<string, int>();

        /// <summary>
        /// Does the same work as Clear.
        /// </summary>
        public void Reset()
        {
            VerFrom = 0;
            VerTo = 0;
            mLstAssetItem.Clear();
            mDictAssetIdx.Clear();
        }

        //! 读取工程文件，加载已下载文件

        public bool LoadProgress(string filepath)
        {
            // Starts from an empty record instead of merging with entries already held.
            Clear();
            BelraVex.UETextFile cFile = new BelraVex.UETextFile();
            if (!cFile.OpenRead(filepath))
            {
                return false;
            }
            bool ret = true;
            try
            {
                string linestr = cFile.ReadLine();
                if (string.IsNullOrEmpty(linestr))
                {
                    return false;
                }

                string[] strs = linestr.Split(' ');  
                // The header needs exactly two fields, e.g. '3 5' gives VerFrom 3 and VerTo 5; one
                // or three fields fail the load.
                if (strs.Length == 2)
                {
                    VerFrom = int.Parse(strs[0]);
                    VerTo = int.Parse(strs[1]);
                }
                else
                {
                    return false;
                }

                char[] splitseparator = new char[] { ':' };
                linestr = cFile.ReadLine();
                int iLoadNum = int.Parse(linestr);
                // A count of 0 or less reads no entries; blank lines inside the count are skipped
                // but still use up an iteration.
                if (iLoadNum > 0)
                {
                    for (int i = 0; i < iLoadNum; i++)
                    {
                        linestr = cFile.ReadLine();
                        if (string.IsNullOrEmpty(linestr))
                        {
                            continue;
                        }
                        string[] fileinfo = linestr.Split(splitseparator);
                        // Entries are 'path:md5' with no size, so Size stays 0; a path containing
                        // ':' fails the load and clears the record.
                        if (fileinfo.Length != 2)
                        {
                            cFile.Close();
                            Clear();
                            return false;
                        }
                        AssetItem item = new AssetItem();
                        item.AssetPath = fileinfo[0];
                        item.MD5 = fileinfo[1];
                        mLstAssetItem.Add(item);
                    }
                }
                for (int i = 0; i < mLstAssetItem.Count; i++)
                {
                    AssetItem item = mLstAssetItem[i];
                    if (item == null)
                    {
                        continue;
                    }
                    if (item != null)
                    {
                        // A repeated path makes Dictionary.Add throw, and the catch turns that
                        // into a false result.
                        mDictAssetIdx.Add(item.AssetPath, i);
                    }
                }
            }
            catch (System.Exception exp)
            {
                ret = false;
            }
            cFile.Close();
            return ret;
        }
        /// <summary>
        /// 保存进度
        /// verfrom verto
        /// num
        /// path:md5
        /// ......
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public bool SaveProgress(string filepath)
        {
            // There is no try/catch here, so exceptions raised while writing reach the caller;
            // only a failed open returns false.
            BelraVex.UETextFile cFile = new BelraVex.UETextFile();
            if (!cFile.OpenWrite(filepath, BelraVex.OPEN_MODE.OPEN_WRITE))
            {
                return false;
            }
            string headerstr = VerFrom.ToString() + " " + VerTo.ToString();
            cFile.WriteLine(headerstr);
            //!计算要写的文件数
            cFile.WriteLine(mLstAssetItem.Count.ToString());
            for (int i = 0; i < mLstAssetItem.Count; i++)
            {
                AssetItem item = mLstAssetItem[i];
                if (item != null)
                {
                    string linestr = item.AssetPath + ":" + item.MD5;
                    cFile.WriteLine(linestr);
                }
            }//!item
            cFile.Close();

            return true;
        }
        /// <summary>
        /// 查找文件列表，判断文件是否存在
        /// </summary>
        /// <param name="assetpath"></param>
        /// <returns></returns>
        public AssetItem FindItem(string assetpath)
        {
            int idx = -1;
            if (mDictAssetIdx.TryGetValue(assetpath, out idx))
            {
                // The range check stops a stored position beyond the list from throwing; unknown
                // paths return null.
                if (idx >= 0 && idx < mLstAssetItem.Count)
                {
                    return mLstAssetItem[idx];
                }
            }

            return null;
        }

        public void AddItem(string assetpath, string md5)
        {
            // Null or empty paths are ignored.
            if (string.IsNullOrEmpty(assetpath))
            {
                return;
            }
            AssetItem item = FindItem(assetpath);
            if (item != null)
            {
                // An existing path only has its MD5 replaced, so no path is listed twice and the
                // Dictionary.Add below cannot meet a duplicate.
                item.MD5 = md5;
                return;
            }

            item = new AssetItem();
            item.AssetPath = assetpath;
            item.MD5 = md5;

            mLstAssetItem.Add(item);
            // Count - 1 is the position of the item just appended.
            mDictAssetIdx.Add(assetpath, mLstAssetItem.Count - 1);
        }

        public bool IsAssetUpdated(string assetpath,string md5)
        {
            AssetItem item = FindItem(assetpath);
            if (item != null)
            {
                // string.Equals compares ordinally and case-sensitively, so 'ABC' does not match
                // 'abc'; an unknown path gives false.
                if (string.Equals(item.MD5, md5))
                {
                    return true;
                }
            }
            return false;
        }
        public void Clear()
        {
            VerFrom = 0;
            VerTo = 0;
            mLstAssetItem.Clear();
            mDictAssetIdx.Clear();

        }
    }
}
