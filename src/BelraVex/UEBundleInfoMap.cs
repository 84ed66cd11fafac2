/*
 * Holds the bundle manifest, which has three parts: an ordered list of bundles, an asset-name
 * lookup that each bundle fills, and a table of effect prefabs keyed by prefab name with the
 * bundle names they use. Loading from bytes or from a path uses a text or binary reader. It clears
 * the bundle list and lookup, reads the version, the bundle count and each bundle, then reads the
 * effect table from the same stream. Saving writes the same parts in the same order. A separate
 * version file holds only the version, the summed size and one name:size:MD5 entry per bundle.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

namespace BelraVex
{
    public class UEBundleInfoMap
    {
        /// <summary>
        /// File name appended to the streaming or persistent bundle directory by the DLC load and
        /// save methods; being static and not readonly, a change applies to every instance.
        /// </summary>
        public static string BUNDLE_INFO_NAME = "BundleInfo.bytes";
        /// <summary>
        /// bundle List.
        /// </summary>
        List<UEBundle> mLstBundle = new List<UEBundle>();
        /// <summary>
        /// Maps an asset name to its owning bundle; each bundle fills it through AddAssetDic when
        /// added, and GetBundleByAssetName reads it.
        /// </summary>
        Dictionary<string, UEBundle> mDicAssetName = new Dictionary<string, UEBundle>();

        /// <summary>
        /// 美术工程师处理的资源 效果或者粒子 预制体 相关的依赖列表
        /// </summary>
        Dictionary<string, UEEffectRelativeInfo> mDicEffectInfo = new Dictionary<string, UEEffectRelativeInfo>();


        /// <summary>
        /// version.
        /// </summary>
        public uint Version { get; set; }

        /// <summary>
        /// Releases every bundle with argument true, then empties the list, the asset lookup and
        /// the effect table and resets Version to 0, so a later load starts from nothing.
        /// </summary>
        public void Release()
        {
            for (int i = 0; i < mLstBundle.Count; i++)
            {
                mLstBundle[i].Release(true);
            }
            mLstBundle.Clear();
            mDicAssetName.Clear();
            mDicEffectInfo.Clear();
            Version = 0;
        }

        /// <summary>
        /// Sums Size over all bundles into a long; an empty list gives 0, and bundles of 100 and
        /// 250 give 350. Used as the size field of the version file.
        /// </summary>
        public long GetTotalSize()
        {
            long size = 0;
            for (int i = 0; i < mLstBundle.Count; i++)
            {
                size += mLstBundle[i].Size;
            }

            return size;
        }

        /// <summary>
        /// Reads the binary manifest from the streaming directory; when the file is absent it
        /// returns false before any state is cleared.
        /// </summary>
        public bool LoadDLCFileFromStreaming()
        {
            string path = BelraVexFileUtil.BUNDLE_STREAMING_DIRECTORY + BUNDLE_INFO_NAME;
            if (!File.Exists(path))
            {
                return false;
            }
            return LoadFromPath(path, true);
        }

        /// <summary>
        /// Same as the streaming loader but against the persistent bundle directory, which is where
        /// SaveDLCFile writes.
        /// </summary>
        public bool LoadDLCFileFromPersist()
        {
            string path = BelraVexFileUtil.BUNDLE_DIRECTORY + BUNDLE_INFO_NAME;
            if (!File.Exists(path))
            {
                return false;
            }
            return LoadFromPath(path, true);
        }

        /// <summary>
        /// Writes the current map in binary to the persistent directory, using the current Version
        /// as the header.
        /// </summary>
        public bool SaveDLCFile()
        {
            string path = BelraVexFileUtil.BUNDLE_DIRECTORY + BUNDLE_INFO_NAME;
            
            return SaveToPath(path, Version);
        }
        /// <summary>
        /// 从byte数据中读取.
        /// </summary>
        public bool LoadFromBytes(byte[] bytes, bool binary = true)
        {
            // Null input fails before any state is cleared; past this point the chosen loader
            // clears the bundle list first.
            if (bytes == null)
            {
                return false;
            }
            bool ret = true;
            // Text mode reads Unicode lines; in both modes the reader is closed on the
            // open-failure path and after loading.
            if (!binary)
            {
                UETextFile fs = new UETextFile(System.Text.Encoding.Unicode);
                if (!fs.OpenRead(bytes))
                {
                    fs.Close();
                    return false;
                }
                ret = LoadText(fs);
                fs.Close();
            }
            else
            {
                UEBinaryFile fs = new UEBinaryFile(System.Text.Encoding.Unicode);
                if (!fs.OpenRead(bytes))
                {
                    fs.Close();
                    return false;
                }
                ret = LoadBinary(fs);
                fs.Close();
            }

            return ret;
        }
                
        /// <summary>
        /// Same text/binary dispatch as LoadFromBytes but opening a file path; binary is the
        /// default.
        /// </summary>
        public bool LoadFromPath(string path, bool binary = true)
        {
            if (!binary)
            {
                UETextFile fs = new UETextFile(System.Text.Encoding.Unicode);
                if (!fs.OpenRead(path))
                {
                    fs.Close();
                    return false;
                }
                bool bret = this.LoadText(fs);

                fs.Close();

                return bret;
            }


            UEBinaryFile fs1 = new UEBinaryFile(System.Text.Encoding.Unicode);
            if (!fs1.OpenRead(path))
            {
                fs1.Close();
                return false;
            }
            bool ret = this.LoadBinary(fs1);

            fs1.Close();

            return ret;
        }

        /// <summary>
        /// bundleid is written as the version header, so a caller can stamp a value other than
        /// Version; if the file cannot be opened nothing is written and false is returned.
        /// </summary>
        public bool SaveToPath(string path, uint bundleid, bool binary = true)
        {
            if (!binary)
            {
                UETextFile fs = new UETextFile(System.Text.Encoding.Unicode);
                if (!fs.OpenWrite(path, OPEN_MODE.OPEN_WRITE_CREATE))
                {
                    fs.Close();
                    return false;

                }

                bool ret = this.SaveText(fs, bundleid);
                fs.Close();
                return ret;
            }

            UEBinaryFile fs1 = new UEBinaryFile(System.Text.Encoding.Unicode);
            if (!fs1.OpenWrite(path, OPEN_MODE.OPEN_WRITE_CREATE))
            {
                fs1.Close();
                return false;
                
            }
            bool ret1 = this.SaveBinary(fs1, bundleid);

            fs1.Close();

            return ret1;
        }
        
        /// <summary>
        /// Binary layout read here is a uint version, an int bundle count, each bundle, then the
        /// effect table. The version is read first because each bundle's Load receives it. A bundle
        /// whose Load returns false is not added, and the loop goes on to the next.
        /// </summary>
        protected bool LoadBinary(UEBinaryFile fs)
        {
	        if (fs == null)
	        {
		        return false;
	        }
	        // Clears the list and asset lookup so a reload does not append to old bundles; the
	        // effect table is not cleared, so earlier effect entries stay and same-named ones read
	        // later are dropped.
	        UnLoadBundleMap();

	        Version = fs.Reader.ReadUInt32();

	        int bundleCount = fs.Reader.ReadInt32();

	        for (int i = 0; i < bundleCount; i++)
	        {
		        UEBundle bundle = new UEBundle(string.Empty);
		        if (bundle.Load(fs, Version))
		        {
			        mLstBundle.Add(bundle);
			        bundle.AddAssetDic(mDicAssetName);
		        }	
	        }

			return this.LoadEffectInfo(fs);
        }

        /// <summary>
        /// Writes the layout LoadBinary reads, in the same order; the method returns what
        /// SaveEffectInfo returns.
        /// </summary>
        protected bool SaveBinary(UEBinaryFile fs, uint version)
        {
            if (fs == null)
            {
                return false;
            }

            fs.Writer.Write(version);

            int count = mLstBundle.Count;
            fs.Writer.Write(count);

            bool ret = true;
            for (int i = 0; i < count; i++)
            {
                if (!mLstBundle[i].Save(fs))
                {
                    ret = false;
                }
                
            }

			return this.SaveEffectInfo(fs);
        }

        /// <summary>
        /// Text counterpart of LoadBinary with the version and the count each on its own line;
        /// uint.Parse and int.Parse throw on a missing or non-numeric line rather than returning
        /// false.
        /// </summary>
        protected bool LoadText(UETextFile fs)
        {
            if (fs == null)
            {
                return false;
            }
            UnLoadBundleMap();

            Version = uint.Parse(fs.Reader.ReadLine());

            int count = int.Parse(fs.Reader.ReadLine());

            for (int i = 0; i < count; i++)
            {
                UEBundle bundle = new UEBundle(string.Empty);
                if (bundle.LoadText(fs, Version))
                {
                    mLstBundle.Add(bundle);
                    bundle.AddAssetDic(mDicAssetName);
                }
            }

			return this.LoadEffectInfo(fs, false);

        }

        /// <summary>
        /// Writes the version line, the count line, each bundle's text form and then the effect
        /// table in text mode, matching the order LoadText reads.
        /// </summary>
        protected bool SaveText(UETextFile fs, uint version)
        {
			if (fs == null)
            {
                return false;
            }

            fs.Writer.WriteLine(version);

            int count = mLstBundle.Count;
            fs.Writer.WriteLine(count);

            bool ret = true;
            for (int i = 0; i < count; i++)
            {
                if (!mLstBundle[i].SaveText(fs))
                {
                    ret = false;
                }

            }
			return this.SaveEffectInfo(fs, false);
        }



        /// <summary>
        /// Reads an int count, then that many entries. The result is the AND of every entry's load
        /// result, so one failure makes it false while the rest still load. An entry whose prefab
        /// name is already present is dropped and the first one kept.
        /// </summary>
        protected bool LoadEffectInfo(UEFile fs, bool binary = true)
        {
            bool bret = true;
            if (binary)
            {
                UEBinaryFile fs1 = fs as UEBinaryFile;
                int count = fs1.Reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    UEEffectRelativeInfo info = new UEEffectRelativeInfo();
                    bret &= info.LoadBinary(fs1);
                    if (!mDicEffectInfo.ContainsKey(info.EffectPrefabName))
                    {
                        mDicEffectInfo.Add(info.EffectPrefabName, info);
                    }
                }
            }
            else
            {
                try
                {
                    UETextFile fs1 = fs as UETextFile;
                    int count = 0;
                    // TryParse leaves count at 0 on a missing or bad line, so an absent effect
                    // section reads as empty; exceptions inside the loop are logged and the result
                    // gathered so far is returned.
                    int.TryParse(fs1.ReadLine(null), out count);
                    for (int i = 0; i < count; i++)
                    {
                        UEEffectRelativeInfo info = new UEEffectRelativeInfo();
                        bret &= info.LoadText(fs1);
                        if (!mDicEffectInfo.ContainsKey(info.EffectPrefabName))
                        {
                            mDicEffectInfo.Add(info.EffectPrefabName, info);
                        }
                    }
                }
                catch (Exception ex)
                {
                    UELogMan.LogException(ex, LoggerFile.LF_DEFAULT);
                }
            }
            return bret;
        }

        /// <summary>
        /// Writes the entry count, then each entry in dictionary enumeration order; returns false
        /// when fs is not the file type the mode needs.
        /// </summary>
        protected bool SaveEffectInfo(UEFile fs, bool binary = true)
        {
            bool bret = true;
            if (binary)
            {
                UEBinaryFile fs1 = fs as UEBinaryFile;
                if (fs1 == null)
                {
                    return false;
                }

                fs1.Writer.Write(mDicEffectInfo.Count);

                foreach (KeyValuePair<string, UEEffectRelativeInfo> pair in mDicEffectInfo)
                {
                    bret &= pair.Value.SaveBinary(fs1);
                }
            }
            else
            {
                // In text mode exceptions are logged and not rethrown, so the return holds only
                // the results of entries written before the throw.
                try
                {
                    UETextFile fs1 = fs as UETextFile;
                    if (fs1 == null)
                    {
                        return false;
                    }
                    fs1.WriteLine(mDicEffectInfo.Count.ToString());
                    foreach (KeyValuePair<string, UEEffectRelativeInfo> pair in mDicEffectInfo)
                    {
                        bret &= pair.Value.SaveText(fs1);
                    }
                }
                catch (Exception ex)
                {
                    UELogMan.LogException(ex, LoggerFile.LF_DEFAULT);
                }
            }
            return bret;
        }

        /// <summary>
        /// Writes a summary rather than the full manifest: version, total size, bundle count and
        /// one name:size:MD5 entry per bundle, always using the current Version.
        /// </summary>
        public bool SaveVersionFile(string path, bool binary = true)
        {
            UEFile fs = null;
            bool ret = false;
            if (!binary)
            {
                fs = new UETextFile(System.Text.Encoding.Unicode);
                if (!fs.OpenWrite(path, OPEN_MODE.OPEN_WRITE_CREATE))
                {
                    fs.Close();
                    return false;
                }

                ret = SaveVersionText(fs as UETextFile, Version);
            }
            else
            {
                fs = new UEBinaryFile(System.Text.Encoding.Unicode);
                if (!fs.OpenWrite(path, OPEN_MODE.OPEN_WRITE_CREATE))
                {
                    fs.Close();
                    return false;
                }
                ret = SaveVersionBinary(fs as UEBinaryFile, Version);
            }


            fs.Close();


            return ret;
        }

        protected bool SaveVersionText(UETextFile fs, uint version)
        {
            if (fs == null)
            {
                return false;
            }

            fs.Writer.WriteLine(version);

            //size
            fs.Writer.WriteLine(GetTotalSize());

            int count = GetCount();
            fs.Writer.WriteLine(count);



            for (int i = 0; i < count; i++)
            {
                UEBundle bundle = GetBundleByIndex(i);
                // A bundle named ui with Size 2048 and MD5 abc gives the entry ui:2048:abc.
                string entry = bundle.BundleName + ":" + bundle.Size + ":" + bundle.MD5;

                fs.Writer.WriteLine(entry);
            }
            return true;
        }
        protected bool SaveVersionBinary(UEBinaryFile fs, uint version)
        {
            if (fs == null)
            {
                return false;
            }

            fs.Writer.Write(version);

            // GetTotalSize returns a long, so the size is written as a 64-bit value ahead of the
            // int count.
            fs.Writer.Write(GetTotalSize());

            int count = GetCount();
            fs.Writer.Write(count);

            for (int i = 0; i < count; i++)
            {
                UEBundle bundle = GetBundleByIndex(i);
                string entry = bundle.BundleName + ":" + bundle.Size + ":" + bundle.MD5;

                fs.Writer.Write(entry);
            }

            return true;





        }


        /// <summary>
        /// Empties only the list and the asset lookup; bundles are not released, and the effect
        /// table and Version stay as they are.
        /// </summary>
        public void UnLoadBundleMap()
        {
            mLstBundle.Clear();
            mDicAssetName.Clear();
        }

        /// <summary>
        /// Finds the bundle by name with a linear scan and creates and indexes it on first use, so
        /// registering several assets under one bundle name reuses a single bundle; the asset is
        /// then added to it.
        /// </summary>
        public UEBundle RegisterBundleName(string assetname, string bundlename)
        {
            UEBundle bundle = GetBundle(bundlename);
            if (bundle == null)
            {
                int hashid = bundlename.GetHashCode();

                bundle = new UEBundle(bundlename);
                mLstBundle.Add(bundle);
                bundle.AddAssetDic(mDicAssetName);
            }

            bundle.AddFile(assetname);

            return bundle;
        }

        /// <summary>
        /// Removes only the first bundle with a matching name from the list; the asset lookup is
        /// not touched.
        /// </summary>
        internal void UnRegisterByBundleName(string bundleName)
        {
            int hash = bundleName.GetHashCode();
            for (int i = 0; i < mLstBundle.Count; i++)
            {
                if (mLstBundle[i].BundleName == bundleName)
                {
                    mLstBundle.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Null is ignored, and the first entry stored under a prefab name is kept while later ones
        /// with that name are discarded.
        /// </summary>
        public void AddEffectRelativeInfo(UEEffectRelativeInfo info)
        {
            if (info == null)
            {
                return;
            }
            if (!mDicEffectInfo.ContainsKey(info.EffectPrefabName))
            {
                mDicEffectInfo.Add(info.EffectPrefabName, info);
            }
        }

        /// <summary>
        /// 美工那边的raltive 拿到bundle的数据.
        /// </summary>
        internal UEEffectRelativeInfo GetEffectRelativeInfo(string assetname)
        {
            UEEffectRelativeInfo info = null;

            // Leaves info null when the prefab name has no entry.
            mDicEffectInfo.TryGetValue(assetname, out info);

            return info;
        }



        /// <summary>
        /// Linear search by exact name; returns the first match, or null.
        /// </summary>
        internal UEBundle GetBundle(string bundlename)
        {
            for (int i = 0; i < mLstBundle.Count; i++)
            {
                if (mLstBundle[i].BundleName == bundlename)
                {
                    return mLstBundle[i];
                }
            }
            return null;
        }

        

        /// <summary>
        /// Dictionary lookup, unlike GetBundle's scan; returns null when the asset is not indexed,
        /// and a null name throws from TryGetValue.
        /// </summary>
        public UEBundle GetBundleByAssetName(string assetname)
        {
            UEBundle bundle = null;
            mDicAssetName.TryGetValue(assetname, out bundle);

            return bundle;
        }

        internal void RemoveBundle(UEBundle bundle)
        {
            mLstBundle.Remove(bundle);
        }



        /// <summary>
        /// Scans bundles in list order and returns the name of the first whose HasAsset matches;
        /// returns an empty string, not null, when none does.
        /// </summary>
        internal string GetBundleName(string assetname)
        {
            for (int i = 0; i < mLstBundle.Count; i++)
            {
                if (mLstBundle[i].HasAsset(assetname))
                {
                    return mLstBundle[i].BundleName;
                }
            }
            return string.Empty;
        }

        internal int GetCount()
        {
            return mLstBundle.Count;
        }

        /// <summary>
        /// Builds a new list on each call with the bundles whose Bundle reference is non-null.
        /// </summary>
        public List<UEBundle> GetNotUnloadBundle()
        {
            List<UEBundle> lst = new List<UEBundle>();
            for (int i = 0; i < mLstBundle.Count; i++)
            {
                if (mLstBundle[i].Bundle != null)
                {
                    lst.Add(mLstBundle[i]);
                }
            }
            return lst;
        }

        /// <summary>
        /// An out-of-range index returns null instead of throwing; the version writers only ask for
        /// 0 to GetCount() - 1.
        /// </summary>
        internal UEBundle GetBundleByIndex(int index)
        {
            if (index < 0 || index >= mLstBundle.Count)
            {
                return null;
            }
            return mLstBundle[index];
        }



    }
}
