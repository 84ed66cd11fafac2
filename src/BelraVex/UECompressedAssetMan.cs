/*
 * Serves asset requests out of compressed bundles, taking the cheapest path that applies. A cached
 * asset is returned at once, and an asset load already in progress is given the new callback. If
 * its bundle is loaded, the asset is queued on the shared asset loading manager; otherwise the
 * request waits on the bundle and a single download is started. Downloads in flight are tracked in
 * mDicLoadingBundle, and each completion handler removes its entry, sets the AssetBundle and
 * serves the requests queued on the bundle. The preload and init paths also load every file in the
 * bundle into mDicAsset ahead of any request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BelraVex
{
    /// <summary>
    /// 压缩包资源管理器
    /// </summary>
    public class UECompressedAssetMan : UEAssetMan
    {
        public UECompressedAssetMan(UEDLCMan parent) : base(parent)
        {
        }


        #region 同步加载 仅初始化包使用
        /// <summary>
        /// Looks up an in-flight asset load by asset name in the shared asset loading manager;
        /// callers treat a null result as meaning no load is running.
        /// </summary>
        internal UEAssetLoading GetAssetLoading(string assetname)
        {
            return BelraVexRoot.ResMgrImp.AssetLoadingMan.GetLoadAsset(assetname);
        }
        #endregion

        #region 纯bundle格式的资源

        /// <summary>
        /// Returns false only for an empty name or an unknown bundle; true means the request was
        /// served, merged into a running load or queued, so the callback may run now or later.
        /// </summary>
        internal override bool GetAsset(string name, Action<string, object> callback, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE, LOADPRIORITY priority = LOADPRIORITY.NORMAL)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            // For a cached asset the stay type is updated even when no callback is given.
            if (HasAssetLoaded(name))
            {
                var unityasset = mDicAsset[name];
                unityasset.SetStayType(staytype);
                if (callback != null)
                {
                    callback(name, unityasset.GetAsset());
                }
                return true;
            }
            var loadingasset = GetAssetLoading(name);
            // Merging into the running load avoids a second load of the same asset; the new
            // callback and stay type replace the old ones through ResetCallBackAndStayType.
            if (loadingasset != null)
            {
                loadingasset.ResetCallBackAndStayType(callback, staytype);
                return true;
            }
            UEBundle bundle = GetBundle(name);
            // The callback still runs, with a null asset, so a caller waiting on it is not left
            // hanging.
            if (bundle == null)
            {
                if (callback != null)
                {
                    callback(name, null);
                }
                UELogMan.LogError("cant find bundle of asset: " + name, LoggerFile.LF_DEFAULT);
                return false;
            }
            // Every request resets the bundle's stay time to this manager's unload delay.
            bundle.MaxStayTime = UnLoadBundleDelayTime;
            if (InLoadedDic(bundle.BundleName))
            {
                var param = new UEAssetLoadParam();
                param.Name = name;
                param.Bundle = bundle;
                param.AssetMan = this;
                param.CallAction = callback;
                param.Priority = priority;
                param.StayType = staytype;
                BelraVexRoot.ResMgrImp.AssetLoadingMan.LoadAsset(param);
                return true;
            }
            // The request is stored on the bundle before the in-flight check, so a request that
            // arrives during a running download is served when that download completes.
            bundle.AddAssetCallBack(name, callback, null, priority, staytype);
            // Only one download per bundle: a second Dictionary.Add for the same bundle name would
            // throw.
            if (InLoadingBundle(bundle.BundleName))
            {
                return true;
            }
            var loadParam = new UELoadParam();
            loadParam.Name = bundle.BundleName;
            loadParam.CallAction = OnLoadBundle;
            loadParam.Priority = priority;
            BelraVexRoot.ResMgrImp.LoadingMan.AddLoader(loadParam);
            mDicLoadingBundle.Add(bundle.BundleName, bundle);
            return true;
        }

        /// <summary>
        /// Returns false only when the bundle name is unknown; a loaded or already downloading
        /// bundle returns true without queuing anything, and unlike GetAsset no callback is stored.
        /// </summary>
        internal bool PreloadBundleAssets(string bundleName)
        {
            var bundle = GetBundleByBundleName(bundleName);
            if (bundle == null)
            {
                return false;
            }
            if (bundle.IsLoaded)
            {
                return true;
            }
            if (InLoadingBundle(bundleName))
            {
                return true;
            }
            UELoadParam param = new UELoadParam();
            param.Name = bundle.BundleName;
            param.CallAction = OnPreLoadBundleAssets;
            BelraVexRoot.ResMgrImp.LoadingMan.AddLoader(param);
            mDicLoadingBundle.Add(bundle.BundleName, bundle);

            return true;
        }

        /// <summary>
        /// Completion for PreloadBundleAssets: loads every file the bundle lists and keeps them in
        /// the cache with stay type SCENE_LIEF.
        /// </summary>
        private void OnPreLoadBundleAssets(string name, UEDownLoading loading)
        {
            var bundle = GetLoadingBundle(name);
            if (bundle == null)
            {
                return;
            }
            // On a missing download every queued request is answered with null before the map
            // entry is dropped.
            if (loading == null || loading.WWWLoad == null)
            {
                UELogMan.LogError("load bundle error: www is null! " + name, LoggerFile.LF_DEFAULT);
                SendLoadBundleErrorCallBack(bundle);
                mDicLoadingBundle.Remove(name);
                return;
            }
            bundle.SetAssetBundle(loading.WWWLoad.assetBundle);
            // Removed from the loading map after a valid download; a failed download is removed
            // above.
            mDicLoadingBundle.Remove(name);

            var startTime = Time.realtimeSinceStartup;
            foreach (var assetname in bundle.SetFile)
            {
                // Names already cached are skipped, which also keeps mDicAsset.Add from throwing
                // on a duplicate key; a file that loads as null is not cached.
                if (mDicAsset.ContainsKey(assetname))
                {
                    continue;
                }
                var asset = bundle.LoadAsset(assetname);
                if (null != asset)
                {
                    var unityasset = new UEAsset(assetname, asset);
                    unityasset.SetStayType(ASSET_STAY_TYPE.SCENE_LIEF);
                    mDicAsset.Add(assetname, unityasset);
                }
            }
            // Requests queued on the bundle are served after the eager load, so they find their
            // assets already cached; the parent's LoadAsync flag decides how LoadAsset runs.
            for (int i = 0; i < bundle.LstCallBack.Count; i++)
            {
                LoadAsset(bundle.LstCallBack[i].AssetName, bundle.LstCallBack[i].Callback, mParent.LoadAsync, bundle);
            }
            // Clearing the list keeps these requests from being served again by a later
            // completion.
            bundle.LstCallBack.Clear();
            bundle.Release(false);
        }

        #endregion

        #region 非常驻bundle的加载
        /// <summary>
        /// Same guards as PreloadBundleAssets, but the completion is OnLoadInitBundle; no download
        /// is queued for a bundle already loaded or loading, so OnLoadInitBundle runs only for
        /// downloads started here.
        /// </summary>
        internal bool LoadInitBundle(string bundlename)
        {
            var bundle = GetBundleByBundleName(bundlename);
            if (bundle == null)
            {
                return false;
            }
            if (bundle.IsLoaded)
            {
                return true;
            }
            if (InLoadingBundle(bundlename))
            {
                return true;
            }
            UELoadParam param = new UELoadParam();
            param.Name = bundle.BundleName;
            param.CallAction = OnLoadInitBundle;
            BelraVexRoot.ResMgrImp.LoadingMan.AddLoader(param);
            mDicLoadingBundle.Add(bundle.BundleName, bundle);

            return true;
        }

        protected void OnLoadInitBundle(string name, UEDownLoading loading)
        {
            var bundle = GetLoadingBundle(name);
            // A bundle missing from the loading map returns here without touching InitBundleCount.
            if (bundle == null)
            {
                UELogMan.LogError("load bundle error: cant find uebundle in game! " + name, LoggerFile.LF_DEFAULT);
                return;
            }
            if (loading == null || loading.WWWLoad == null)
            {
                UELogMan.LogError("load bundle error: www is null! " + name, LoggerFile.LF_DEFAULT);
                SendLoadBundleErrorCallBack(bundle);
                mDicLoadingBundle.Remove(name);
                mParent.InitBundleCount -= 1;
                return;
            }
            bundle.SetAssetBundle(loading.WWWLoad.assetBundle);
            mDicLoadingBundle.Remove(name);
            // For a bundle in this state the AssetBundle is set, but no files are extracted,
            // queued requests stay in LstCallBack and the bundle is not released.
            if (bundle.BundleState == BUNDLE_STATE.NOT_UNLOAD_DEPENDENT_PACKAGE)
            {
                mParent.InitBundleCount -= 1;
                return;
            }
            var startTime = Time.realtimeSinceStartup;
            foreach (var assetname in bundle.SetFile)
            {
                if (mDicAsset.ContainsKey(assetname))
                {
                    continue;
                }
                var asset = bundle.LoadAsset(assetname);
                if (null != asset)
                {
                    var unityasset = new UEAsset(assetname, asset);
                    // Unlike the preload path, each cached asset takes the bundle's own stay type.
                    unityasset.SetStayType(bundle.StayType);
                    mDicAsset.Add(assetname, unityasset);
                    if (UEPlatform.Platform.ShowLoadDebugLog)
                    {
                        UELogMan.LogMsg("OnInitAsset: " + assetname + " bundle:" + bundle.BundleName, LoggerFile.LF_DEFAULT);
                    }

                }
            }
            for (int i = 0; i < bundle.LstCallBack.Count; i++)
            {
                LoadAsset(bundle.LstCallBack[i].AssetName, bundle.LstCallBack[i].Callback, mParent.LoadAsync, bundle);
            }
            bundle.LstCallBack.Clear();
            bundle.Release(false);
            // The counter is lowered once for every finished download, whether it succeeded or failed.
            mParent.InitBundleCount -= 1;
        }
        #endregion

        /// <summary>
        /// The bundle name is derived from the asset name; if that bundle is still downloading, the
        /// callback is removed from its queued requests, and otherwise the removal goes to the
        /// asset loading manager, whose result is returned.
        /// </summary>
        internal override bool ReleaseAssetCallback(string assetname, Action<string, object> func)
        {
            //bundle的回调
            UEBundle bundle = GetLoadingBundle(BelraVexRoot.ResMgrImp.GetBundleName(assetname));
            if (bundle != null)
            {
                bundle.ReleaseAssetCallBack(assetname, func);
                return true;
            }
            return BelraVexRoot.ResMgrImp.AssetLoadingMan.ReleaseAssetCallback(assetname, func);  //bundle回调
        }

        /// <summary>
        /// Completion for downloads started by GetAsset, with three failure checks before the
        /// bundle is accepted.
        /// </summary>
        protected void OnLoadBundle(string name, UEDownLoading loading)
        {
            UEBundle bundle = GetLoadingBundle(name);
            if (bundle == null)
            {
                UELogMan.LogError("onloadbundle but not in loading map! " + name, LoggerFile.LF_DEFAULT);
                return;
            }
            if (loading.WWWLoad == null)
            {
                // Each failure answers the queued requests with null first and then hands the
                // bundle to ReleaseInLoadBundleError.
                SendLoadBundleErrorCallBack(bundle);
                ReleaseInLoadBundleError(bundle);
                UELogMan.LogError("onloadbundle but loading.WWWLoad is null!" + name, LoggerFile.LF_DEFAULT);
                return;
            }
            // A non-empty WWW error string counts as a failure even if an AssetBundle was
            // returned.
            if (!string.IsNullOrEmpty(loading.WWWLoad.error))
            {
                SendLoadBundleErrorCallBack(bundle);
                ReleaseInLoadBundleError(bundle);
                UELogMan.LogError("onloadbundle WWWLoad is error! " + loading.WWWLoad.error + " bundlename: " + name, LoggerFile.LF_DEFAULT);
                return;
            }
            
            if (!bundle.SetAssetBundle(loading.WWWLoad.assetBundle))
            {
                SendLoadBundleErrorCallBack(bundle);
                ReleaseInLoadBundleError(bundle);
                return;
            }
            mDicLoadingBundle.Remove(name);
            // A bundle already registered is logged and the existing entry is kept, but the
            // downloaded bundle still goes on to AsyncLoadAsset.
            if (mDicBundle.ContainsKey(name))
            {
                UELogMan.LogError("add bundle error: " + name, LoggerFile.LF_DEFAULT);
            }
            else
            {
                mDicBundle.Add(name, bundle);
            }
            // Unlike the preload and init completions, this path does not serve LstCallBack
            // itself; the bundle is passed to AsyncLoadAsset.
            AsyncLoadAsset(bundle);


        }

        /// <summary>
        /// Answers each queued request once with a null asset; the callback is nulled and the list
        /// cleared so none can run again.
        /// </summary>
        private void SendLoadBundleErrorCallBack(UEBundle bundle)
        {
            if (bundle == null || bundle.LstCallBack == null)
            {
                return;
            }
            for (int i = 0; i < bundle.LstCallBack.Count; i++)
            {
                var callback = bundle.LstCallBack[i];
                if (callback.Callback != null)
                {
                    callback.Callback(callback.AssetName, null);
                    callback.Callback = null;
                }

            }
            bundle.LstCallBack.Clear();
        }

        /// <summary>
        /// bundle是已经加载好的， 处理所有加载信息
        /// </summary>
        /// <param name="bundle"></param>
        protected void LoadAssetFromBundle(UEBundle bundle)
        {
            // Each queued request goes to LoadAsset with the parent's LoadAsync flag; the list
            // itself is not cleared here.
            for (int i = 0; i < bundle.LstCallBack.Count; i++)
            {
                LoadAsset(bundle.LstCallBack[i].AssetName, bundle.LstCallBack[i].Callback, mParent.LoadAsync, bundle);
            }
        } 
    }
}
