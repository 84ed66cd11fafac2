/*
 * Holds one asset manifest: a version header plus a list of entries (path, size, MD5), with a
 * dictionary that maps each path to its list position. LoadVersion and LoadVersionFromBytes first
 * Clear the object. They then parse the header with ReadVersionNumber, read a total size, an entry
 * count and that many 'path:size:md5' lines, and rebuild the path index last. SaveVersion writes
 * the same layout back. The static comparers order two manifests by SepVersion first and Version
 * second.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Update
{
    /// <summary>
    /// One manifest entry; MD5 is compared as a plain string when deciding what to download, and
    /// Size stays 0 when the entry comes from a progress file, which carries no size.
    /// </summary>
    public class AssetItem
    {
        public string AssetPath;
        public string MD5;
        public int Size;
    }

    public class AssetVersion
    {
        public AssetVersion()
        {
            Clear();
        }

        private List<AssetItem> mLstAssetItem = new List<AssetItem>();
        /// <summary>
        /// Maps AssetPath to its position in mLstAssetItem; only the load methods rebuild it, and
        /// Clear empties it.
        /// </summary>
        private Dictionary<string, int> mDictAssetIdx = new Dictionary<string, int>();   //记录itemlist索引

        public int Version
        {
            get;
            set;
        }

        /// <summary>
        /// 分包版本
        /// </summary>
        public int SepVersion
        {
            get;
            set;
        }
        /// <summary>
        /// 强制更新标志
        /// </summary>
        public bool MandatoryUpdate
        {
            get;
            set;
        }
        /// <summary>
        /// Taken from the manifest's second line and written back as is; it is not computed from
        /// the entries' sizes.
        /// </summary>
        public int TotalSize
        {
            get;
            set;
        }

        public int AssetNum
        {
            get
            {
                return mLstAssetItem.Count;
            }
        }

        public List<AssetItem> LstAssetItem
        {
            get
            {
                return mLstAssetItem;
            }
            // Replacing the list here does not touch mDictAssetIdx, so FindItem keeps using
            // positions from the earlier load.
            set
            {
                mLstAssetItem = value;
            }
        }

        /// <summary>
        /// SepVersion is not among the fields reset here.
        /// </summary>
        public void Clear()
        {
            Version = 0;
            TotalSize = 0;
            MandatoryUpdate = false;
            mLstAssetItem.Clear();
            mDictAssetIdx.Clear();
        }

        /// <summary>
        /// Returns false when the file cannot be opened, the header is empty or malformed, a number
        /// fails to parse, an entry does not have exactly three fields, or a path repeats.
        /// </summary>
        public bool LoadVersion(string filepath)
        {
            Clear();
            BelraVex.UETextFile cFile = new BelraVex.UETextFile(System.Text.Encoding.UTF8);
            if (!cFile.OpenRead(filepath))
            {
                return false;
            }
            bool ret = true;
            try
            {
                string linestr = cFile.ReadLine();
                if (!ReadVersionNumber(linestr))
                {
                    return false;
                }

                linestr = cFile.ReadLine();
                // A non-numeric size line makes int.Parse throw, and the catch turns that into a
                // false result.
                TotalSize = int.Parse(linestr);

                linestr = cFile.ReadLine();
                int iLoadNum = int.Parse(linestr);

                char[] splitseparator = new char[] { ':' };

                for (int i = 0; i < iLoadNum; i++)
                {
                    linestr = cFile.ReadLine();
                    // A blank line still uses up one of the iLoadNum iterations, so a count of 3
                    // with one blank line yields 2 entries.
                    if (string.IsNullOrEmpty(linestr))
                    {
                        continue;
                    }
                    string[] fileinfo = linestr.Split(splitseparator);
                    // A path that itself contains ':' splits into more than three fields and fails
                    // the whole load, clearing what was read so far.
                    if (fileinfo.Length != 3)
                    {
                        BelraVex.UELogMan.LogError("Load version file error: " + filepath);
                        cFile.Close();
                        Clear();
                        return false;
                    }
                    AssetItem item = new AssetItem();
                    item.AssetPath = fileinfo[0];
                    item.Size = int.Parse(fileinfo[1]);
                    item.MD5 = fileinfo[2];
                    mLstAssetItem.Add(item);
                }
                //!建立索引，查找文件的时候方便快速
                for (int vi = 0; vi < mLstAssetItem.Count; vi++)
                {
                    AssetItem item = mLstAssetItem[vi];
                    if (item == null)
                    {
                        continue;
                    }
                    // The index is built after every entry is read, so each stored position
                    // matches the final list; a repeated path makes Add throw and the load report
                    // failure.
                    mDictAssetIdx.Add(item.AssetPath, vi);   //! path --> idx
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
        /// Writes the layout LoadVersion reads, one 'path:size:md5' line per non-null entry; any
        /// exception yields false.
        /// </summary>
        public bool SaveVersion(string filepath)
        {
            try
            {
                BelraVex.UETextFile cFile = new BelraVex.UETextFile(System.Text.Encoding.UTF8);
                if (!cFile.OpenWrite(filepath, BelraVex.OPEN_MODE.OPEN_WRITE_CREATE))
                {
                    return false;
                }

                // bool.ToString() gives 'True' or 'False', which bool.TryParse in
                // ReadVersionNumber accepts, so a header such as '12 3 True' round-trips.
                string headerstr = Version.ToString() + ' ' + SepVersion.ToString() + ' ' + MandatoryUpdate.ToString(); //! 版本号行 '
                cFile.WriteLine(headerstr);
                headerstr = TotalSize.ToString();
                cFile.WriteLine(headerstr);
                //!计算要写的文件数
                headerstr = AssetNum.ToString();
                cFile.WriteLine(headerstr);
                for (int i = 0; i < AssetNum; i++)
                {
                    AssetItem item = mLstAssetItem[i];
                    if (item != null)
                    {
                        string linestr = item.AssetPath + ":" + item.Size.ToString() + ":" + item.MD5;
                        cFile.WriteLine(linestr);
                    }
                }//!item

                cFile.Close();

            }
            catch (System.Exception exp)
            {
                return false;
            }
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
                // An unknown path returns null; the range check stops a stored position beyond the
                // list from throwing.
                if (idx >= 0 && idx < mLstAssetItem.Count)
                {
                    return mLstAssetItem[idx];
                }
            }

            return null;
        }
        /// <summary>
        /// 加载版本号文件，只为了检测
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public bool LoadVersionForCheck(string filepath)
        {
            // Only the header is parsed; TotalSize, entries and index stay empty, so FindItem
            // returns null for every path afterwards.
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
                ret = ReadVersionNumber(linestr);
            }
            catch (System.Exception exp)
            {
                ret = false;
            }
            cFile.Close();
            return ret;
        }

        /// <summary>
        /// Same steps and failure cases as LoadVersion, but it reads from the byte array, so its
        /// error log names no path.
        /// </summary>
        public bool LoadVersionFromBytes(byte[] data)
        {
            Clear();
            BelraVex.UETextFile cFile = new BelraVex.UETextFile();
            if (!cFile.OpenRead(data))
            {
                return false;
            }
            bool ret = true;
            try
            {
                string linestr = cFile.ReadLine();
                if (!ReadVersionNumber(linestr))
                {
                    return false;
                }

                linestr = cFile.ReadLine();
                TotalSize = int.Parse(linestr);

                linestr = cFile.ReadLine();
                int iLoadNum = int.Parse(linestr);

                char[] splitseparator = new char[] { ':' };

                for (int i = 0; i < iLoadNum; i++)
                {
                    linestr = cFile.ReadLine();
                    if (string.IsNullOrEmpty(linestr))
                    {
                        continue;
                    }
                    string[] fileinfo = linestr.Split(splitseparator);
                    if (fileinfo.Length != 3)
                    {
                        BelraVex.UELogMan.LogError("Load version file error: ");
                        cFile.Close();
                        Clear();
                        return false;
                    }
                    AssetItem item = new AssetItem();
                    item.AssetPath = fileinfo[0];
                    item.Size = int.Parse(fileinfo[1]);
                    item.MD5 = fileinfo[2];
                    mLstAssetItem.Add(item);
                }
                for (int i = 0; i < mLstAssetItem.Count; i++)
                {
                    AssetItem item = mLstAssetItem[i];
                    if (item == null)
                    {
                        continue;
                    }
                    mDictAssetIdx.Add(item.AssetPath, i);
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
        /// One field sets only Version, two also set SepVersion, and three or more also read the
        /// mandatory flag; any fields past the third are ignored.
        /// </summary>
        bool ReadVersionNumber(string linestr)
        {
            if (string.IsNullOrEmpty(linestr))
            {
                return false;
            }
            try
            {
                // Splitting on single spaces turns a doubled space into an empty field, e.g. '5
                // 2' gives '5', '', '2'; int.Parse('') throws, so the header is rejected.
                string[] strs = linestr.Split(' ');  //!间隔
                if (strs.Length >= 3)
                {
                    Version = int.Parse(strs[0]);
                    SepVersion = int.Parse(strs[1]);
                    bool mandatoryUpdate = true;
                    // An unreadable flag such as 'yes' is only logged: MandatoryUpdate keeps its
                    // current value (false after Clear) and the method still returns true.
                    if (bool.TryParse(strs[2], out mandatoryUpdate))
                    {
                        MandatoryUpdate = mandatoryUpdate;
                    }
                    else
                    {
                        BelraVex.UELogMan.LogError("ReadVersionNumber read MandatoryUpdate exception : " + linestr + " MandatoryUpdate:" + MandatoryUpdate);
                    }
                }
                else if (strs.Length == 2)
                {
                    Version = int.Parse(strs[0]);
                    SepVersion = int.Parse(strs[1]);
                }
                else if (strs.Length == 1)
                {
                    Version = int.Parse(strs[0]);
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception exp)
            {
                BelraVex.UELogMan.LogException(exp);
                return false;
            }
            return true;
        }
        /// <summary>
        /// MandatoryUpdate, TotalSize and the entries play no part in this test.
        /// </summary>
        public bool IsZero()
        {
            if (SepVersion == 0 && Version == 0)
            {
                return true;
            }
            return false;
        }


        //! 版本比较用sep后的比较
        static public bool IsEqual(AssetVersion ver1, AssetVersion ver2)
        {
            // Equality looks only at the two version numbers, not at the flag or the entry lists.
            if (ver1.SepVersion == ver2.SepVersion && ver1.Version == ver2.Version)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// SepVersion decides first: (Sep 1, Version 50) is less than (Sep 2, Version 3); with
        /// equal SepVersion the lower Version is less.
        /// </summary>
        static public bool IsLess(AssetVersion ver1, AssetVersion ver2)
        {
            if (ver1.SepVersion < ver2.SepVersion)
            {
                return true;
            }
            else if (ver1.SepVersion == ver2.SepVersion && ver1.Version < ver2.Version)
            {
                return true;
            }
            return false;
        }
        static public bool IsLarge(AssetVersion ver1, AssetVersion ver2)
        {
            if (ver1.SepVersion > ver2.SepVersion)
            {
                return true;
            }
            else if (ver1.SepVersion == ver2.SepVersion && ver1.Version > ver2.Version)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// For non-null arguments this is the negation of IsLess, just as IsLessAndEqual is the
        /// negation of IsLarge.
        /// </summary>
        static public bool IsLargeAndEqual(AssetVersion ver1, AssetVersion ver2)
        {
            if (IsLarge(ver1, ver2) || IsEqual(ver1, ver2))
            {
                return true;
            }
            return false;
        }
        static public bool IsLessAndEqual(AssetVersion ver1, AssetVersion ver2)
        {
            if (IsLess(ver1, ver2) || IsEqual(ver1, ver2))
            {
                return true;
            }
            return false;
        }
    }
}
