/*
 * Loads effect assets in batches. Each request becomes a UEEffectAssetLoadInfo record in a waiting
 * queue. When no batch is active, Update sorts the queue by priority and moves up to MaxLoadingNum
 * records into one UEEffectLoading batch. The batch resolves each record's prefab bundle and the
 * dependent bundles named in the effect's relative info, takes a reference on each, and queues
 * downloads for the ones not yet loaded. Bundle completions return through the batch, which passes
 * them to every record. Once the whole batch's dependencies are loaded, the prefab bundles load
 * and the asset is requested. AddAsset then hands the finished asset to the records.
 */
using System;
using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// State for one queued or loading effect. It holds a reference, keyed by its own hash code, on
    /// its prefab bundle and on each dependent bundle until Release gives them back.
    /// </summary>
    public class UEEffectAssetLoadInfo
    {
        public string AssetName { get; set; }
        public Action<string, object> Callback { get; set; }
        public UEBundle PrefabBundle { get; set; }
        /// <summary>
        /// Keyed by bundle name, so a dependency listed twice is referenced only once.
        /// </summary>
        public Dictionary<string, UEBundle> DepdentBundleDic { get; set; }
        public EFFECT_RES_LOADING_STATE LoadingState { get; set; }
        public ASSET_STAY_TYPE StayType { get; set; }
        public LOADPRIORITY Priority { get; set; }
        public UEEffectLoading Loading { get; set; }

        private UEEffectLoadingMan mEffectLoadingMan;

        public UEEffectAssetLoadInfo(string assetname, UEEffectLoadingMan man)
        {
            AssetName = assetname;
            mEffectLoadingMan = man;
            DepdentBundleDic = new Dictionary<string, UEBundle>();
            LoadingState = EFFECT_RES_LOADING_STATE.NONE;
        }

        //重置StayType
        public void ResetPriorityAndStayType(string assetname, ASSET_STAY_TYPE type, LOADPRIORITY priority)
        {
            // Requests for another asset name are ignored, which lets a batch pass one request to
            // all of its records.
            if (!AssetName.Equals(assetname))
                return;
            ResetStayType(type);
            SetPriority(priority);
        }

        /// <summary>
        /// Both setters only raise their value: a later request can lengthen the stay or raise the
        /// priority but never lower either.
        /// </summary>
        private void ResetStayType(ASSET_STAY_TYPE type)
        {
            if (type > StayType)
                StayType = type;
        }

        private void SetPriority(LOADPRIORITY priority)
        {
            if (Priority < priority)
                Priority = priority;
        }

        /// <summary>
        /// Removing before adding keeps a single copy of the delegate, so adding the same callback
        /// twice still runs it once.
        /// </summary>
        public void AddAction(string assetname, Action<string, object> func)
        {
            if (null == func || !AssetName.Equals(assetname))
                return;
            Callback -= func;
            Callback += func;
        }

        /// <summary>
        /// Returns true when no callbacks remain, which tells the manager the record can be
        /// dropped. A null func or another asset name returns false unless the callback list is
        /// already empty.
        /// </summary>
        public bool ReleaseAction(string assetname, Action<string, object> func)
        {
            if (null == Callback)
                return true;
            if (null == func || !AssetName.Equals(assetname))
                return false;
            Callback -= func;
            if (null == Callback)
                return true;
            return false;
        }

        /// <summary>
        /// A loaded state and both error states count as finished. Any waiting or in-progress state
        /// holds the whole batch back from release.
        /// </summary>
        internal bool CanRelease()
        {
            return (LoadingState == EFFECT_RES_LOADING_STATE.LOADED ||
                LoadingState == EFFECT_RES_LOADING_STATE.LOADING_ASSET_ERROR ||
                LoadingState == EFFECT_RES_LOADING_STATE.LOADING_BUNDLE_ERROR);
        }

        internal void BeginLoad()
        {
            // Without a batch there is no OnBundleLoaded target to give the bundle loader, so the
            // record fails at once.
            if (null == Loading)
            {
                LoadingState = EFFECT_RES_LOADING_STATE.LOADING_BUNDLE_ERROR;
                return;
            }
            LoadingState = EFFECT_RES_LOADING_STATE.LOADING_BUNDLE;
            AddBundleInfo();
            LoadDepdentBundle();
        }

        /// <summary>
        /// Only the bundles are looked up here, and they may not be loaded yet. A missing
        /// dependency sets the error and ends the loop, but the dependencies found before it stay
        /// referenced in DepdentBundleDic until Release gives them back.
        /// </summary>
        private void AddBundleInfo()
        {
            PrefabBundle = mEffectLoadingMan.GetBundle(AssetName);
            if (null == PrefabBundle)
            {
                LoadingState = EFFECT_RES_LOADING_STATE.LOADING_BUNDLE_ERROR;
                return;
            }
            PrefabBundle.AddAssetReference(AssetName, GetHashCode());
            UEEffectRelativeInfo relativeInfo = mEffectLoadingMan.GetInfoByName(AssetName);
            if (null != relativeInfo && null != relativeInfo.BundleLst)
            {
                for (int i = 0, max = relativeInfo.BundleLst.Count; i < max; i++)
                {
                    UEBundle bundle = mEffectLoadingMan.GetBundleByBundleName(relativeInfo.BundleLst[i]);
                    if (null == bundle)
                    {
                        LoadingState = EFFECT_RES_LOADING_STATE.LOADING_BUNDLE_ERROR;
                        break;
                    }
                    if (!DepdentBundleDic.ContainsKey(relativeInfo.BundleLst[i]))
                    {
                        bundle.AddAssetReference(AssetName, GetHashCode());
                        DepdentBundleDic.Add(relativeInfo.BundleLst[i], bundle);
                    }
                }
            }
        }

        /// <summary>
        /// Loaded dependencies are skipped. A bundle already registered through AddLoadingBundle is
        /// not queued again. Its completion still reaches this record, because the batch passes
        /// every completion to all of its records. The result becomes true as soon as any
        /// dependency is found loaded, not only when all of them are.
        /// </summary>
        internal bool LoadDepdentBundle()
        {
            bool hasalldown = false;
            var it = DepdentBundleDic.GetEnumerator();
            while (it.MoveNext())
            {
                UEBundle depbundle = it.Current.Value;
                if (null != depbundle && depbundle.IsLoaded)
                {
                    hasalldown = true;
                    continue;
                }
                UEBundle loadingbundle = mEffectLoadingMan.GetLoadingBundle(it.Current.Key);
                if (null != loadingbundle)
                {
                    continue;
                }
                UELoadParam param = new UELoadParam();
                param.Name = it.Current.Key;
                param.CallAction = Loading.OnBundleLoaded;
                param.Priority = Priority;
                mEffectLoadingMan.AddLoadingBundle(it.Current.Key);
                BelraVexRoot.ResMgrImp.LoadingMan.AddLoader(param);
            }
            return hasalldown;
        }

        /// <summary>
        /// A completion for a bundle this record does not use is ignored. Any state other than NONE
        /// is an error and is copied into LoadingState. On success, asset loading starts only when
        /// the bundle's BundleState is Directory.
        /// </summary>
        internal void OnBundleLoaded(string bundlename, EFFECT_RES_LOADING_STATE state)
        {
            UEBundle bundle = GetBundle(bundlename);
            if (null == bundle)
            {
                return;
            }
            if (EFFECT_RES_LOADING_STATE.NONE != state)
            {
                LoadingState = state;
                return;
            }
            if (UEBundle.BundleUsage.Directory == bundle.BundleState)
            {
                LoadingEffectAsset();
            }
            return;
        }

        /// <summary>
        /// Null entries are skipped, and an empty dictionary counts as ready, so an effect with no
        /// dependencies moves straight to its prefab bundle.
        /// </summary>
        internal bool IsAllDepdentBundleReady()
        {
            bool ready = true;
            var it = DepdentBundleDic.GetEnumerator();
            while (it.MoveNext())
            {
                UEBundle bundle = it.Current.Value;
                if (null != bundle)
                    ready &= bundle.IsLoaded;
            }
            return ready;
        }

        /// <summary>
        /// A loaded prefab bundle goes straight to asset loading. Otherwise its download is queued
        /// unless it is already loading, and the completion comes back through the batch's
        /// OnBundleLoaded.
        /// </summary>
        internal void LoadPrefabBundle()
        {
            if (null == PrefabBundle)
            {
                LoadingState = EFFECT_RES_LOADING_STATE.LOADING_BUNDLE_ERROR;
                return;
            }
            if (PrefabBundle.IsLoaded)
            {
                LoadingEffectAsset();
                return;
            }
            UEBundle loadingbundle = mEffectLoadingMan.GetLoadingBundle(PrefabBundle.BundleName);
            if (null != loadingbundle)
                return;
            UELoadParam param = new UELoadParam();
            param.Name = PrefabBundle.BundleName;
            param.CallAction = Loading.OnBundleLoaded;
            param.Priority = Priority;
            mEffectLoadingMan.AddLoadingBundle(PrefabBundle.BundleName);
            BelraVexRoot.ResMgrImp.LoadingMan.AddLoader(param);
        }

        /// <summary>
        /// An asset already held by the manager is passed to the callbacks at once, and
        /// GetAsset(false) counts one reference for it. Otherwise the asset load is requested, and
        /// the result arrives later through AddAsset and SetLoadingState.
        /// </summary>
        internal bool LoadingEffectAsset()
        {
            if (mEffectLoadingMan.HasAssetLoaded(AssetName))
            {
                UEAsset loadedasset = mEffectLoadingMan.GetLoadedAsset(AssetName);
                if (null != Callback)
                {
                    //这里必须是客户端拷贝资源
                    Callback(AssetName, loadedasset.GetAsset(false));
                }
                LoadingState = EFFECT_RES_LOADING_STATE.LOADED;
                return true;
            }

            if (null == PrefabBundle)
            {
                LoadingState = EFFECT_RES_LOADING_STATE.LOADING_ASSET_ERROR;
                UELogMan.LogError("LoadingEffectAsset error prefabbundle is null, load asset: " + AssetName);
                return false;
            }
            //最后才处理本体的bundle
            if (PrefabBundle.IsLoaded)
            {
                LoadingState = EFFECT_RES_LOADING_STATE.LOADING_ASSET;
                UEAssetLoadParam param = new UEAssetLoadParam();
                param.Name = AssetName;
                param.Bundle = PrefabBundle;
                param.AssetMan = mEffectLoadingMan;
                param.Priority = Priority;
                BelraVexRoot.ResMgrImp.AssetLoadingMan.LoadAsset(param);
                return true;
            }
            else
            {
                UELogMan.LogError("LoadingEffectAsset error prefabbundle is not loaded : " + PrefabBundle.BundleName + " load asset: " + AssetName);
                // When the prefab bundle is not loaded yet, the record goes through BeginLoad
                // again, which resolves its bundles again and queues any missing downloads.
                BeginLoad();
            }
            return false;
        }

        /// <summary>
        /// The callbacks run once and are then cleared, so a second notice for the same name calls
        /// nothing. A null reqasset is passed on to them as null.
        /// </summary>
        internal void SetLoadingState(string assetname, UEAsset reqasset)
        {
            if (AssetName.Equals(assetname))
            {
                LoadingState = EFFECT_RES_LOADING_STATE.LOADED;
                if (null != Callback)
                {
                    //这里是返回内存中的资源，不拷贝，返回后进行拷贝
                    Callback(assetname, (null != reqasset) ? reqasset.GetAsset(false) : null);
                    Callback = null;
                }
            }
        }

        /// <summary>
        /// The prefab bundle is checked first, then the dependencies. A bundle the record does not
        /// use returns null.
        /// </summary>
        internal UEBundle GetBundle(string bundlename)
        {
            if (null != PrefabBundle && PrefabBundle.BundleName.Equals(bundlename))
                return PrefabBundle;
            UEBundle bundle = null;
            DepdentBundleDic.TryGetValue(bundlename, out bundle);
            return bundle;
        }

        /// <summary>
        /// Returns the references taken in AddBundleInfo under the same hash code and asks the
        /// manager to drop the prefab bundle. With AssetName cleared, later name-matched calls no
        /// longer reach this record.
        /// </summary>
        internal void Release()
        {
            LoadingState = EFFECT_RES_LOADING_STATE.NONE;
            if (null != PrefabBundle)
            {
                PrefabBundle.ReleaseAssetReference(AssetName, GetHashCode());
                mEffectLoadingMan.ReleaseBundleFromDic(PrefabBundle.BundleName);
                PrefabBundle = null;
            }
            var iter = DepdentBundleDic.GetEnumerator();
            while (iter.MoveNext())
            {
                UEBundle depbundle = iter.Current.Value;
                if (null != depbundle)
                    depbundle.ReleaseAssetReference(AssetName, GetHashCode());
            }
            DepdentBundleDic.Clear();
            Callback = null;
            AssetName = string.Empty;
            mEffectLoadingMan = null;
        }
    }

    /// <summary>
    /// One batch of records loading together. It is the target of the bundle loader's completion
    /// callbacks.
    /// </summary>
    public class UEEffectLoading
    {
        private UEEffectLoadingMan mParent;
        protected List<UEEffectAssetLoadInfo> mLoadLst = new List<UEEffectAssetLoadInfo>();

        public UEEffectLoading(UEEffectLoadingMan parent)
        {
            mParent = parent;
        }

        internal void AddEffectAssetInfo(UEEffectAssetLoadInfo info)
        {
            mLoadLst.Add(info);
        }

        /// <summary>
        /// True only when every record has finished, and an empty batch counts as finished.
        /// </summary>
        internal bool CanRelease()
        {
            bool release = true;
            for (int i = 0; i < mLoadLst.Count; i++)
            {
                release &= mLoadLst[i].CanRelease();
            }
            return release;
        }

        internal bool IsInLoading(string assetname)
        {
            for (int i = 0, max = mLoadLst.Count; i < max; i++)
            {
                if (mLoadLst[i].AssetName.Equals(assetname))
                {
                    return true;
                }
            }
            return false;
        }

        internal void SetLoadingState(string assetname, UEAsset reqasset)
        {
            for (int i = 0, max = mLoadLst.Count; i < max; i++)
            {
                mLoadLst[i].SetLoadingState(assetname, reqasset);
            }
        }

        /// <summary>
        /// Every record first resolves and queues its own dependencies. Prefab bundles load now
        /// only if the whole batch's dependencies are already ready; otherwise OnBundleLoaded tries
        /// again after each bundle arrives.
        /// </summary>
        internal void BeginLoad()
        {
            for (int i = 0, max = mLoadLst.Count; i < max; i++)
            {
                mLoadLst[i].BeginLoad();
            }
            if (IsAllDepdentBundleReady())
                LoadPrefabBundle();
        }

        private void LoadPrefabBundle()
        {
            for (int i = 0, max = mLoadLst.Count; i < max; i++)
            {
                mLoadLst[i].LoadPrefabBundle();
            }
        }

        private bool IsAllDepdentBundleReady()
        {
            bool ready = true;
            for (int i = 0, max = mLoadLst.Count; i < max; i++)
            {
                ready &= mLoadLst[i].IsAllDepdentBundleReady();
            }
            return ready;
        }

        //重置StayType
        internal void ResetPriorityAndStayType(string assetname, ASSET_STAY_TYPE type, LOADPRIORITY priority)
        {
            for (int i = 0, max = mLoadLst.Count; i < max; i++)
            {
                mLoadLst[i].ResetPriorityAndStayType(assetname, type, priority);
            }
        }

        public void AddAction(string assetname, Action<string, object> func)
        {
            for (int i = 0, max = mLoadLst.Count; i < max; i++)
            {
                mLoadLst[i].AddAction(assetname, func);
            }
        }

        /// <summary>
        /// True only if every record reports no remaining callbacks, so a record for another name
        /// that still has callbacks makes the result false.
        /// </summary>
        public bool ReleaseAction(string assetname, Action<string, object> func)
        {
            bool retval = true;
            for (int i = 0, max = mLoadLst.Count; i < max; i++)
            {
                retval &= mLoadLst[i].ReleaseAction(assetname, func);
            }
            return retval;
        }

        /// <summary>
        /// Every failure marks each record using this bundle as LOADING_BUNDLE_ERROR through
        /// ProcessLoadingBundle before logging. On success the bundle moves to the loaded
        /// dictionary, the records are notified, and prefab bundles start once the whole batch's
        /// dependencies are ready. This check runs after each bundle, and LoadPrefabBundle skips
        /// bundles that are loaded or still loading.
        /// </summary>
        internal void OnBundleLoaded(string bundlename, UEDownLoading loading)
        {
            // The download is over either way, so a bundle that failed is loaded again on a later
            // request.
            mParent.RemoveLoadingBundle(bundlename);
            if (null == loading)
            {
                ProcessLoadingBundle(bundlename, EFFECT_RES_LOADING_STATE.LOADING_BUNDLE_ERROR);
                UELogMan.LogError("onloadbundle error loading is null! " + bundlename);
                return;
            }
            UEBundle bundle = mParent.GetBundleByBundleName(bundlename);
            if (null == bundle)
            {
                ProcessLoadingBundle(bundlename, EFFECT_RES_LOADING_STATE.LOADING_BUNDLE_ERROR);
                UELogMan.LogError("onloadbundle but not in loading map! " + bundlename);
                return;
            }
            if (null == loading.WWWLoad)
            {
                ProcessLoadingBundle(bundlename, EFFECT_RES_LOADING_STATE.LOADING_BUNDLE_ERROR);
                UELogMan.LogError("onloadbundle but loading.WWWLoad is null! " + bundlename);
                return;
            }
            if (null != loading.WWWLoad.error)
            {
                ProcessLoadingBundle(bundlename, EFFECT_RES_LOADING_STATE.LOADING_BUNDLE_ERROR);
                UELogMan.LogError("onloadbundle WWWLoad is error! " + loading.WWWLoad.error);
                return;
            }
            // A downloaded bundle that SetAssetBundle rejects is handled like a failed download.
            if (!bundle.SetAssetBundle(loading.WWWLoad.assetBundle))
            {
                ProcessLoadingBundle(bundlename, EFFECT_RES_LOADING_STATE.LOADING_BUNDLE_ERROR);
                UELogMan.LogError("effect onloadbundle bundle is not match c# file! " + bundlename);
                return;
            }
            mParent.AddBundleToLoadedDic(bundlename, bundle);
            ProcessLoadingBundle(bundlename);
            if (IsAllDepdentBundleReady())
                LoadPrefabBundle();
        }

        /// <summary>
        /// The default NONE state means success, and each record ignores bundles it does not use.
        /// </summary>
        internal void ProcessLoadingBundle(string bundlename, EFFECT_RES_LOADING_STATE state = EFFECT_RES_LOADING_STATE.NONE)
        {
            for (int i = 0, max = mLoadLst.Count; i < max; i++)
            {
                mLoadLst[i].OnBundleLoaded(bundlename, state);
            }
        }

        internal void Release()
        {
            for (int i = 0, max = mLoadLst.Count; i < max; i++)
            {
                mLoadLst[i].Release();
            }
        }
    }

    /// <summary>
    /// Only one batch is active at a time: MaxLoadingNum limits the records in a batch, not the
    /// number of batches.
    /// </summary>
    public class UEEffectLoadingMan : UEAssetMan
    {
        private bool mSortDirty;
        private List<UEEffectAssetLoadInfo> mLstWaiting = new List<UEEffectAssetLoadInfo>();
        private List<UEEffectLoading> mLstLoading = new List<UEEffectLoading>();
        internal int MaxLoadingNum { get; set; }

        public UEEffectLoadingMan(UEDLCMan parent)
            : base(parent)
        {
            // Batches hold two records by default, and bundles reached through GetAsset get a
            // MaxStayTime of 2.0.
            MaxLoadingNum = 2;
            UnLoadBundleDelayTime = 2.0f;
        }

        /// <summary>
        /// A cached asset has its stay type raised, and the callback runs at once with a counted
        /// reference. When no bundle is found, the callback gets null and the call returns false.
        /// Otherwise the request is queued and the call returns true, even when it merges into an
        /// existing request.
        /// </summary>
        internal override bool GetAsset(string name, Action<string, object> callback, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.TEMPORARY, LOADPRIORITY priority = LOADPRIORITY.NORMAL)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            if (HasAssetLoaded(name))
            {
                UEAsset uasset = mDicAsset[name];
                uasset.SetStayType(staytype);
                if (null != callback)
                {
                    callback(name, uasset.GetAsset());
                }
                return true;
            }

            UEBundle bundle = GetBundle(name);
            if (null == bundle)
            {
                if (null != callback)
                {
                    callback(name, null);
                }

                UELogMan.LogError("cant find bundle of asset: " + name);
                return false;
            }
            bundle.MaxStayTime = UnLoadBundleDelayTime;
            LoadAsset(name, callback, bundle, staytype, priority);
            return true;
        }

        /// <summary>
        /// Duplicate requests merge. A name already waiting or in a batch only raises the priority
        /// and stay type and adds the callback, then returns false. Only a new record returns true
        /// and marks the queue for sorting.
        /// </summary>
        internal bool LoadAsset(string assetname, Action<string, object> callback, UEBundle bundle, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.TEMPORARY, LOADPRIORITY priority = LOADPRIORITY.NORMAL)
        {
            UEEffectAssetLoadInfo loadinfo = GetWaiting(assetname);
            if (null != loadinfo)
            {
                loadinfo.ResetPriorityAndStayType(assetname, staytype, priority);
                loadinfo.AddAction(assetname, callback);
                return false;
            }
            UEEffectLoading loading = GetLoading(assetname);
            if (null != loading)
            {
                loading.ResetPriorityAndStayType(assetname, staytype, priority);
                loading.AddAction(assetname, callback);
                return false;
            }
            loadinfo = new UEEffectAssetLoadInfo(assetname, this);
            loadinfo.Callback = callback;
            loadinfo.StayType = staytype;
            loadinfo.Priority = priority;
            loadinfo.LoadingState = EFFECT_RES_LOADING_STATE.WAITING;
            mLstWaiting.Add(loadinfo);
            mSortDirty = true;
            return true;
        }

        internal UEEffectRelativeInfo GetInfoByName(string assetname)
        {
            return mParent.BundleMap.GetEffectRelativeInfo(assetname);
        }

        internal UEEffectLoading GetLoading(string assetname)
        {
            for (int i = 0, max = mLstLoading.Count; i < max; i++)
            {
                if (mLstLoading[i].IsInLoading(assetname))
                {
                    return mLstLoading[i];
                }
            }
            return null;
        }

        internal UEEffectAssetLoadInfo GetWaiting(string assetname)
        {
            for (int i = 0, max = mLstWaiting.Count; i < max; i++)
            {
                if (mLstWaiting[i].AssetName.Equals(assetname))
                {
                    return mLstWaiting[i];
                }
            }
            return null;
        }
		
        /// <summary>
        /// Moves a bundle from the loading dictionary to the loaded one. If the name is already
        /// loaded, the clash is logged and the existing entry kept.
        /// </summary>
        internal void AddBundleToLoadedDic(string bundlename, UEBundle bundle)
        {
            if (null == bundle)
            {
                UELogMan.LogError("AddBundleToLoadedDic error: bundle == null" + bundlename);
                return;
            }
            mDicLoadingBundle.Remove(bundlename);
            if (mDicBundle.ContainsKey(bundlename))
            {
                UELogMan.LogError("add bundle error: " + bundlename);
            }
            else
            {
                mDicBundle.Add(bundlename, bundle);
            }
        }

        /// <summary>
        /// Waiting records are dropped and active batches release their bundle references before
        /// base.Release runs.
        /// </summary>
        internal override void Release()
        {
            mLstWaiting.Clear();
            for (int i = 0; i < mLstLoading.Count; i++)
            {
                mLstLoading[i].Release();
            }
            mLstLoading.Clear();
            base.Release();
        }

        /// <summary>
        /// After the base class stores the asset, it is passed to every active batch, and only the
        /// records with a matching name take it.
        /// </summary>
        internal override UEAsset AddAsset(string assetname, UnityEngine.Object asset)
        {
            UEAsset uasset = base.AddAsset(assetname, asset);
            for (int i = 0, max = mLstLoading.Count; i < max; i++)
            {
                mLstLoading[i].SetLoadingState(assetname, uasset);
            }
            return uasset;
        }
        /// <summary>
        /// A waiting record is removed only when its last callback goes, yet any match in the
        /// waiting queue returns true.
        /// </summary>
        internal override bool ReleaseAssetCallback(string assetname, Action<string, object> func)
        {
            UEEffectAssetLoadInfo loadinfo = GetWaiting(assetname);
            if (null != loadinfo)
            {
                if (loadinfo.ReleaseAction(assetname, func))
                {
                    mLstWaiting.Remove(loadinfo);
                }
                return true;
            }

            UEEffectLoading loading = GetLoading(assetname);
            if (null != loading)
            {
                return loading.ReleaseAction(assetname, func);
            }
            return false;
        }

        internal override void Update()
        {
            // At most one finished batch is removed per call, and the break also avoids skipping
            // the entry after the removed index. Because the loop breaks before the check below, a
            // new batch can start in the same Update.
            for (int i = 0; i < mLstLoading.Count; i++)
            {
                UEEffectLoading effloading = mLstLoading[i];
                if (effloading.CanRelease())
                {
                    mLstLoading.RemoveAt(i);
                    effloading.Release();
                    break;
                }
            }

            int max;
            // For example, with MaxLoadingNum 2 and five requests waiting, the two highest
            // priorities form the batch, and the other three wait until it is released.
            if (0 == mLstLoading.Count && mLstWaiting.Count > 0)
            {
                SortLoader();
                UEEffectLoading loading = new UEEffectLoading(this);
                for (max = MaxLoadingNum; max > 0; max--)
                {
                    if (0 == mLstWaiting.Count)
                    {
                        break;
                    }
                    UEEffectAssetLoadInfo loadinfo = mLstWaiting[0];
                    mLstWaiting.RemoveAt(0);
                    loadinfo.Loading = loading;
                    loading.AddEffectAssetInfo(loadinfo);
                }
                mLstLoading.Add(loading);
                loading.BeginLoad();
            }
            base.Update();
        }

        internal override void OnLeaveScene(bool skip = false)
        {
            if (skip)
            {
                ReleaseAsset(false, true);
            }
            else
            {
                ReleaseAsset(true, true);
            }
        }

        private void SortLoader()
        {
            // The queue is sorted again only when a request has been added since the last sort.
            if (!mSortDirty)
                return;
            mSortDirty = false;

            if (mLstWaiting.Count > 1)
            {
                mLstWaiting.Sort(SortLoaderByPriority);
            }
        }

        /// <summary>
        /// Higher priority values sort first. Equal priorities compare as 0 and keep no defined
        /// order, and List.Sort may reorder them between sorts.
        /// </summary>
        private int SortLoaderByPriority(UEEffectAssetLoadInfo l, UEEffectAssetLoadInfo r)
        {
            // For example, if l casts to 2 and r to 1, this returns -1, and l goes first.
            if ((int)r.Priority == (int)l.Priority)
            {
                return 0;
            }
            if ((int)r.Priority <= (int)l.Priority)
            {
                return -1;
            }
            return 1;
        }
    }
}
