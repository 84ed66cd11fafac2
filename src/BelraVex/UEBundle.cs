/*
 * Holds one asset bundle's manifest entry and the runtime state needed to use it. The entry covers
 * the name, size, MD5, load priority, stay type, dependency state and the set of asset names
 * inside. LoadText/SaveText and Load/Save read and write the manifest in one shared field order,
 * with some fields gated by the version number. At runtime the bundle handle comes either from
 * SetAssetBundle after a download or from opening the file under the persistent data path, and
 * assets are then loaded from it synchronously or asynchronously. A quote state moves through
 * NONE, LOADED, QUOTE and FREE (with a time stamp), and CanUnLoad and UnloadBundle act only once
 * it is FREE.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BelraVex
{
    public class UEBundle
    {
        /// <summary>
        /// How a bundle is used, in BundleState's terms: Directory is a bundle loaded for its own
        /// assets, not as another bundle's dependency.
        /// </summary>
        public static class BundleUsage
        {
            public const BUNDLE_STATE Directory = BUNDLE_STATE.NO_DEPENDENT_PACKAGE;
        }

        const string PNGEND = "_Png";
        //包名
        public string BundleName { set; get; }
        //大小
        public int Size { set; get; }
        //MD5
        public string MD5 { set; get; }

        /// <summary>
        /// Exposes the live set rather than a copy; LoadText and Load clear and refill it, and
        /// AddAssetDic and the pretreatment pass walk it.
        /// </summary>
        public HashSet<string> SetFile
        {
            get { return mSetFile; }
        }
        
        //bundle
        private AssetBundle mPreLoad;

        /// <summary>
        /// The setter stores the handle without touching the quote state, unlike SetAssetBundle,
        /// which also moves NONE to LOADED.
        /// </summary>
        public AssetBundle Bundle
        {
            get { return mPreLoad; }
            set { mPreLoad = value; }
        }
        //加载优先级
        public UNBUNDLE_PRIORITY Priority { set; get; }

        //加载状态
        public AssetBundleRequest Request { set; get; }

        //引用状态
        private BUNDLE_QUOTE_STATE mQuoteState;

        //释放时间点
        public float FreeTime { set; get; }

        //资源存在类型
        public ASSET_STAY_TYPE StayType { set; get; }

        //依赖属性
        public BUNDLE_STATE BundleState { set; get; }
       
        //停留时间
        public float MaxStayTime { set; get; }

        //是否已经加载资源
        public bool IsLoaded
        {
            // Loaded here means only that a bundle handle is held; it says nothing about whether
            // any asset has been loaded from it.
            get { return mPreLoad != null; }
        }
        //bundle 里面所有asset
        private HashSet<string> mSetFile = new HashSet<string>();

        //call back 队列
        public List<AssetCallBack> LstCallBack { set; get; }
        
        //资源包引用统计
        private Dictionary<string, List<int>> mAssetReference = new Dictionary<string, List<int>>();
		
        /// <summary>
        /// Only the name is set here; size, MD5, stay type and asset list come from Load or
        /// LoadText, and BundleState starts as NO_DEPENDENT_PACKAGE, which manifests older than
        /// version 6 leave unchanged because they carry no state.
        /// </summary>
        public UEBundle(string bundlename)
        {
            BundleName = bundlename;
            LstCallBack = new List<AssetCallBack>();
            BundleState = BUNDLE_STATE.NO_DEPENDENT_PACKAGE;
        }

		/// <summary>
		/// Counts asset names with at least one live reference, not individual handles: two holders
		/// of the same asset count as one.
		/// </summary>
		internal int GetReferenceCount()
		{
			return mAssetReference.Count;
		}

        /// <summary>
        /// Decides whether the start-up pretreatment loads this bundle. At LOAD_NOLIFE or any
        /// higher level only GAME_LIFE and SCENE_LIEF stay types qualify; below it, any stay type
        /// whose value is above NO qualifies, so the result depends on the numeric order of both
        /// enums.
        /// </summary>
        public bool NeedLoadInInit(RESOURCE_LOADING_LEVEL level)
        {
            //如果是依赖包，必须永久加载
            if (BundleState == BUNDLE_STATE.NOT_UNLOAD_NO_DEPENDENT_PACKAGE)
            {
                return true;
            }
            
            //从高往低加载
            //0 no 1 life, no scene
            //0 no 1 life 2, scene
            if (level >= RESOURCE_LOADING_LEVEL.LOAD_NOLIFE)
            {
                return StayType == ASSET_STAY_TYPE.GAME_LIFE ||
                       StayType == ASSET_STAY_TYPE.SCENE_LIEF;
            }
            return StayType > ASSET_STAY_TYPE.NO;
        }

        //获取全路径
        public string GetBundlePathName()
        {
            return BelraVexRoot.PersistentDataPath + "/" + BundleName;
        }

        /// <summary>
        /// Builds the name of the language-specific atlas asset. Example: BundleName
        /// "a&amp;b.bundle" becomes "a&amp;b", the text after the last '&amp;' is "b", so the key
        /// is "a&amp;b&amp;b", which UELanguage turns into a localized path. That path is returned
        /// only if this bundle lists it; otherwise the key "a&amp;b&amp;b" itself is returned, and
        /// a name without '&amp;' gives an empty string, which the caller treats as failure.
        /// </summary>
        internal string GetUIAtlasPathNameByLanguage()
        {
            string path = BundleName.Replace(".bundle", string.Empty);
            int pos = path.LastIndexOf("&");
            if (pos == -1)
            {
                return string.Empty;
            }

            try
            {
                string language = path.Substring(pos + 1);
                path = path + "&" + language;
                string filepath = UELanguage.Get().GetLocalizeFilePath(path);
                if (SetFile.Contains(filepath))
                {
                    return filepath;
                }
            }
            catch (System.Exception exp)
            {
                // An exception from the localization lookup is logged, and the built key is still
                // returned below.
                UELogMan.LogException(exp, LoggerFile.LF_DEFAULT);
            }
            return path;
        }

        internal void AddFile(string file)
        {
            mSetFile.Add(file);
        }

        /// <summary>
        /// Only the bundle with exactly this name is refused; string.Equals compares ordinally and
        /// case-sensitively.
        /// </summary>
        internal bool CanLoadAssetFromBundle()
        {
            //不能加载字库的包
            if (BundleName.Equals("Interface&Font.bundle"))
            {
                return false;
            }

            return true;
        }

        internal bool HasAsset(string assetname)
        {
            return mSetFile.Contains(assetname);
        }

        /// <summary>
        /// Bundles in either NOT_UNLOAD state are refused by CanUnLoad and skipped by the
        /// pretreatment pass's Release.
        /// </summary>
        internal bool IsNotUnLoadPackage()
        {
            return BundleState == BUNDLE_STATE.NOT_UNLOAD_DEPENDENT_PACKAGE || BundleState == BUNDLE_STATE.NOT_UNLOAD_NO_DEPENDENT_PACKAGE;
        }

        //是否可以释放掉
        internal bool CanUnLoad()
        {
            // Any state but FREE means references are held (QUOTE), the bundle was only loaded
            // (LOADED), or it is already unloaded (NONE). Example for the final time check: freed
            // at 10 s with MaxStayTime 5, the bundle may be unloaded from 15 s of real time since
            // start-up.
            if (mQuoteState != BUNDLE_QUOTE_STATE.FREE)
            {
                return false;
            }

            //不能释放的包
            if (IsNotUnLoadPackage())
            {
                return false;
            }

            //时间到了，即可释放
            return Time.realtimeSinceStartup - FreeTime >= MaxStayTime;
        }

        /// <summary>
        /// Stores the handle as it is, leaving the quote state unchanged.
        /// </summary>
        internal void SetEffectDependentBundle(AssetBundle bundle)
        {
            mPreLoad = bundle;
        }

        internal bool SetAssetBundle(AssetBundle bundle)
        {
            // A null bundle is reported as failure and also sets the state to FREE, so the bundle
            // is not left marked as in use.
            if (null == bundle)
            {
                mQuoteState = BUNDLE_QUOTE_STATE.FREE;
                UELogMan.LogError("SetAssetBundle assetbundle is null may be bundle not matching c#: " + BundleName, LoggerFile.LF_DEFAULT);
                return false;
            }
            mPreLoad = bundle;
            // Only NONE advances to LOADED; a QUOTE or FREE state from earlier references is kept.
            if (mQuoteState == BUNDLE_QUOTE_STATE.NONE)
            {
                mQuoteState = BUNDLE_QUOTE_STATE.LOADED;
            }
            return true;
        }

        /// <summary>
        /// Each call appends the hash code, so the same code added twice needs two releases. Any
        /// add puts the bundle into QUOTE, even from FREE, which stops a pending timed unload.
        /// </summary>
        internal void AddAssetReference(string assetname, int hashcode)
        {
            if (!mAssetReference.ContainsKey(assetname))
            {
                List<int> lst = new List<int>();
                lst.Add(hashcode);
                mAssetReference.Add(assetname, lst);
            }
            else
            {
                mAssetReference[assetname].Add(hashcode);
            }
            if (mAssetReference.Count > 0)
            {
                mQuoteState = BUNDLE_QUOTE_STATE.QUOTE;
            }
        }

        /// <summary>
        /// Removes one occurrence of the hash code and drops the asset name once its list is empty.
        /// Example: "x" held by 5 and 7 is [5,7]; releasing 5 leaves [7] and the state stays QUOTE;
        /// releasing 7 empties it, and if no other names remain the state becomes FREE with
        /// FreeTime set to now, starting the MaxStayTime countdown.
        /// </summary>
        internal void ReleaseAssetReference(string assetname, int hashcode)
        {
            List<int> lst = null;
            if (mAssetReference.TryGetValue(assetname, out lst))
            {
                if (lst.Contains(hashcode))
                {
                    lst.Remove(hashcode);
                }
                if (lst.Count == 0)
                {
                    mAssetReference.Remove(assetname);
                }
            }

            // Only a QUOTE state turns FREE here, so releasing on a LOADED or NONE bundle starts
            // no countdown.
            if (mAssetReference.Count == 0 && mQuoteState == BUNDLE_QUOTE_STATE.QUOTE)
            {
                mQuoteState = BUNDLE_QUOTE_STATE.FREE;
                 FreeTime = Time.realtimeSinceStartup;
            }
        }

        /// <summary>
        /// Existence of the file is the only test; its size and MD5 are not compared.
        /// </summary>
        internal bool CheckBundle()
        {
            string filepath = BelraVexRoot.PersistentDataPath + "//" + BundleName;
            FileInfo file = new FileInfo(filepath);
            if (file.Exists)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reuses the entry for the asset name if there is one. Removing the delegate before adding
        /// it keeps a single subscription per delegate, and Priority and StayType take the values
        /// from the latest call.
        /// </summary>
        internal void AddAssetCallBack(string assetname, System.Action<string, object> callabck, 
            System.Action scenecallback = null, LOADPRIORITY prority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            AssetCallBack temp = GetAssetCallBack(assetname);
            if (null == temp)
            {
                temp = new AssetCallBack();
                temp.AssetName = assetname;
                LstCallBack.Add(temp);
            }
            temp.Priority = prority;
            temp.Callback -= callabck;
            temp.Callback += callabck;
            temp.StayType = staytype;
            // A null scene callback leaves any earlier one in place.
            if (scenecallback != null)
            {
                temp.SceneCallBack -= scenecallback;
                temp.SceneCallBack += scenecallback;
            }
        }

        internal void ReleaseAssetCallBack(string assetname, System.Action<string, object> callabck)
        {
            for (int i = 0; i < LstCallBack.Count; i++)
            {
                if (LstCallBack[i].AssetName == assetname)
                {
                    LstCallBack[i].ReleaseCallBack(callabck);
                }
            }
        }

        internal AssetCallBack GetAssetCallBack(string assetname)
        {
            for (int i = 0; i < LstCallBack.Count; i++)
            {
                if (LstCallBack[i].AssetName == assetname)
                {
                    return LstCallBack[i];
                }
            }
            return null;
        }

        //异步加载
        internal AssetBundleRequest LoadAssetAsync(string assetname)
        {
            // With CompressedLoad off, a missing handle is opened synchronously from the file
            // here; with it on, the handle must have been supplied earlier through SetAssetBundle,
            // otherwise null is returned.
            if (null == mPreLoad && !BelraVexRoot.ResMgrImp.CompressedLoad)
            {
                mPreLoad = AssetBundle.CreateFromFile(GetBundlePathName());
            }
            if (null == mPreLoad)
            {
                UELogMan.LogError("assetbundle is null: " + BundleName, LoggerFile.LF_DEFAULT);
                return null;
            }
            // This is Unity's global background loading priority, so it affects every asynchronous
            // load, not only this one.
            Application.backgroundLoadingPriority = ThreadPriority.Low;
            // The request is kept in Request until Release clears it.
            Request = mPreLoad.LoadAsync(assetname, typeof(Object));
            return Request;
        }

        //同步加载
        internal Object LoadAsset(string assetname)
        {
            // Follows the same opening rule as LoadAssetAsync; the result is null when no handle
            // is available (logged) or when the bundle has no asset by that name.
            Object obj = null;
            if (null == mPreLoad && !BelraVexRoot.ResMgrImp.CompressedLoad)
            {
                mPreLoad = AssetBundle.CreateFromFile(GetBundlePathName());
            }
            if (null != mPreLoad)
            {
                obj = mPreLoad.Load(assetname, typeof(Object));
            }
            else
            {
                UELogMan.LogError("assetbundle is null: " + BundleName, LoggerFile.LF_DEFAULT);
            }
            return obj;
        }

        /// <summary>
        /// Unlike the other loaders this never opens the file itself; with no handle it returns
        /// null.
        /// </summary>
        internal Object[] LoadAllAssets()
        {
            if (null == mPreLoad)
            {
                return null;
            }
            return mPreLoad.LoadAll();
        }

        /// <summary>
        /// scenename is not used: the bundle file is opened and the new handle replaces whatever
        /// was stored before.
        /// </summary>
        internal AssetBundle LoadScene(string scenename)
        {
            mPreLoad = AssetBundle.CreateFromFile(GetBundlePathName());
            return mPreLoad;
        }

        /// <summary>
        /// Opens the bundle file unconditionally and leaves the quote state unchanged.
        /// </summary>
        internal void PreLoadBundle()
        {
            mPreLoad = AssetBundle.CreateFromFile(GetBundlePathName());
        }

        /// <summary>
        /// A missing handle is logged but reported as unloaded. Otherwise the bundle is unloaded
        /// only in the FREE state, which resets to NONE; any other state returns false and keeps
        /// it. allasset is passed to Unity's Unload, where true also destroys objects already
        /// loaded from the bundle.
        /// </summary>
        internal bool UnloadBundle(bool allasset = false)
        {
            if (null == mPreLoad)
            {
                UELogMan.LogError(" unload bundle error no bundle exist: " + BundleName, LoggerFile.LF_DEFAULT);
                return true;
            }
            if (mQuoteState == BUNDLE_QUOTE_STATE.FREE)
            {
                mQuoteState = BUNDLE_QUOTE_STATE.NONE;
                mPreLoad.Unload(allasset);
                mPreLoad = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike UnloadBundle this ignores the quote state: references, callbacks and the pending
        /// request are dropped, and the handle is unloaded, by default together with its loaded
        /// objects.
        /// </summary>
        internal void Release(bool all = true)
        {
            mAssetReference.Clear();
            LstCallBack.Clear();
            Request = null;
            mQuoteState = BUNDLE_QUOTE_STATE.NONE;
            if (null != mPreLoad)
            {
                mPreLoad.Unload(all);
                mPreLoad = null;
            }
        }

        /// <summary>
        /// Maps every asset name in this bundle to the bundle; when a name is already mapped, the
        /// earlier bundle keeps it and the clash is logged.
        /// </summary>
        public void AddAssetDic(Dictionary<string, UEBundle> dic)
        {
            HashSet<string>.Enumerator it = SetFile.GetEnumerator();
            while (it.MoveNext())
            {
                if (!dic.ContainsKey(it.Current))
                {
                    dic.Add(it.Current, this);
                }
                else
                {
                    UELogMan.LogError("bundle add asset dic error: is in dic of " + it.Current + " bundlename:" + BundleName, LoggerFile.LF_DEFAULT);
                }
            }
        }
        /// <summary>
        /// from txt
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public bool LoadText(UETextFile fs, uint version)
        {
            if (fs == null)
            {
                return false;
            }
            // Reads one value per line in the order SaveText writes them. Priority, stay type and
            // bundle state exist only from manifest versions 4, 5 and 6 on; older versions leave
            // those properties at their current values. Enums are stored by name, and malformed
            // numbers or names throw rather than return false.
            SetFile.Clear();
            BundleName = fs.Reader.ReadLine();
            Size = int.Parse(fs.Reader.ReadLine());
            MD5 = fs.Reader.ReadLine();
            if (version > 3)
            {
                Priority = (UNBUNDLE_PRIORITY)System.Enum.Parse(typeof(UNBUNDLE_PRIORITY), fs.Reader.ReadLine());
            }
            if (version > 4)
            {
                StayType = (ASSET_STAY_TYPE)System.Enum.Parse(typeof(ASSET_STAY_TYPE), fs.Reader.ReadLine());
            }
            if (version > 5)
            {
                BundleState = (BUNDLE_STATE)System.Enum.Parse(typeof(BUNDLE_STATE), fs.Reader.ReadLine());
            }
            // The count is followed by exactly that many asset names, one per line; duplicates
            // collapse in the set.
            int count = int.Parse(fs.Reader.ReadLine());
            for (int i = 0; i < count; i++)
            {
                SetFile.Add(fs.Reader.ReadLine());
            }
            return true;
        }

        /// <summary>
        /// save text
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public bool SaveText(UETextFile fs)
        {
            if (fs == null)
            {
                return false;
            }
            // All three gated fields are always written, so this output reads back correctly only
            // with a version above 5.
            fs.Writer.WriteLine(BundleName);
            fs.Writer.WriteLine(Size);
            fs.Writer.WriteLine(MD5);
            fs.Writer.WriteLine(Priority);
            fs.Writer.WriteLine(StayType);
            fs.Writer.WriteLine(BundleState);
            int count = SetFile.Count;
            fs.Writer.WriteLine(count);
            HashSet<string>.Enumerator it = SetFile.GetEnumerator();
            while (it.MoveNext())
            {
                fs.Writer.WriteLine(it.Current);
            }
            return true;
        }
        //Load
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null)
            {
                return false;
            }
            // Binary counterpart of LoadText with the same field order and version gates; enums
            // are stored as 32-bit integers, so their numeric values must match between writer and
            // reader.
            SetFile.Clear();
            //bundle name
            BundleName = EditSLBinary.LoadString(fs);
            Size = fs.Reader.ReadInt32();
            MD5 = EditSLBinary.LoadString(fs);
            if (version > 3)
            {
                Priority = (UNBUNDLE_PRIORITY)fs.Reader.ReadInt32();
            }
            if (version > 4)
            {
                StayType = (ASSET_STAY_TYPE)fs.Reader.ReadInt32();
            }
            if (version > 5)
            {
                BundleState = (BUNDLE_STATE)fs.Reader.ReadInt32();
            }
            int count = fs.Reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                SetFile.Add(EditSLBinary.LoadString(fs));
            }
            return true;
        }
        //Save
        public bool Save(UEBinaryFile fs)
        {
            if (fs == null)
            {
                return false;
            }
            // Mirrors Load: each write must keep the same position as the matching read there.
            EditSLBinary.SaveString(fs, BundleName);
            fs.Writer.Write(Size);
            EditSLBinary.SaveString(fs, MD5);
            fs.Writer.Write((int)Priority);
            fs.Writer.Write((int)StayType);
            fs.Writer.Write((int)BundleState);
            int count = SetFile.Count;
            fs.Writer.Write(count);
            HashSet<string>.Enumerator it = SetFile.GetEnumerator();
            while (it.MoveNext())
            {
                EditSLBinary.SaveString(fs, it.Current);
            }
            return true;
        }

        /// <summary>
        /// Comparison for sorting by FreeTime, earliest first; a null on either side counts as
        /// equal. Example: 3.0 against 5.0 gives -1.
        /// </summary>
        public static int SortByTime(UEBundle leftbundle, UEBundle rightbundle)
        {
            if (leftbundle == null || rightbundle == null)
            {
                return 0;
            }
            if (leftbundle.FreeTime < rightbundle.FreeTime)
            {
                return -1;
            }
            else if (leftbundle.FreeTime == rightbundle.FreeTime)
            {
                return 0;
            }
            return 1;
        }
    }
}
