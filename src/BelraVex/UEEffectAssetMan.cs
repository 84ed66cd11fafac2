/*
 * Loads effect assets whose own bundle needs other bundles loaded first. A request goes first to
 * the cache and to any running asset load. After that, one UEReferenceLoading per asset name in
 * mDicLoadingEffect references and downloads the dependency bundles. Each bundle completion goes
 * to OnLoadBundle, and dependency packages make ProcessDependentBundle scan every pending effect
 * and load those whose dependencies are all loaded. A failed bundle removes every pending effect
 * that depended on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BelraVex
{
    /// <summary>
    /// 特效资源管理器
    /// </summary>
    public class UEEffectAssetMan : UEAssetMan
    {
        /// <summary>
        /// One pending record per asset name; entries leave when all dependencies are ready, when a
        /// dependency fails, or on Release.
        /// </summary>
        private Dictionary<string, UEReferenceLoading> mDicLoadingEffect = new Dictionary<string, UEReferenceLoading>();

        public UEEffectAssetMan(UEDLCMan parent) : base(parent)
        {
            // Replaces the base unload delay with 13.0; it becomes MaxStayTime on every bundle
            // this manager or its pending records touch.
            UnLoadBundleDelayTime = 13.0f;
        }
        #region 加载特效
        internal UEEffectRelativeInfo GetInfoByName(string assetname)
        {
            return mParent.BundleMap.GetEffectRelativeInfo(assetname);
        }
        #endregion

        internal UEAssetLoading GetAssetLoading(string assetname)
        {
            return BelraVexRoot.ResMgrImp.AssetLoadingMan.GetLoadAsset(assetname);
        }

        /// <summary>
        /// Same cache and running-load checks as the compressed manager, but an unknown bundle
        /// returns false without logging, and a cache miss goes through dependency loading instead
        /// of a direct bundle load.
        /// </summary>
        internal override bool GetAsset(string name, Action<string, object> callback, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE, LOADPRIORITY priority = LOADPRIORITY.NORMAL)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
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
            if (loadingasset != null)
            {
                loadingasset.ResetCallBackAndStayType(callback, staytype);
                return true;
            }
            UEBundle bundle = GetBundle(name);
            if (bundle == null)
            {
                if (callback != null)
                {
                    callback(name, null);
                }
                return false;
            }
            bundle.MaxStayTime = UnLoadBundleDelayTime;
            LoadDependentBundle(name, callback, bundle);
            return true;
        }


        /// <summary>
        /// The callback is removed from the pending effect record, if any, and also from the bundle
        /// queue or the asset loading manager, so it is not called by any stage.
        /// </summary>
        internal override bool ReleaseAssetCallback(string assetname, Action<string, object> func)
        {
            if (mDicLoadingEffect.ContainsKey(assetname))
            {
                mDicLoadingEffect[assetname].ReleaseAction(func);
            }
            //bundle的回调
            UEBundle bundle = GetLoadingBundleByAssetName(assetname);
            if (bundle != null)
            {
                bundle.ReleaseAssetCallBack(assetname, func);
                return true;
            }
            return BelraVexRoot.ResMgrImp.AssetLoadingMan.ReleaseAssetCallback(assetname, func);  //bundle回调
        }

        /// <summary>
        /// A repeated request only adds its callback to the existing record; a new record
        /// references and starts downloading its dependencies in its constructor.
        /// </summary>
        internal void LoadDependentBundle(string assetname, Action<string, object> func, UEBundle bundle)
        {
            UEReferenceLoading loadingeffect = null;
            if (mDicLoadingEffect.TryGetValue(assetname, out loadingeffect))
            {
                loadingeffect.AddAction(func);
                return;
            }
            loadingeffect = new UEReferenceLoading(assetname, func, bundle, this);
            mDicLoadingEffect.Add(assetname, loadingeffect);
            //如果本特效资源包已经加载玩了
            if (loadingeffect.IsAllBundleReady())
            {
                ProcessDependentBundle();
            }

        }

        /// <summary>
        /// Every effect depending on the failed bundle is collected first and removed after the
        /// loop, because the dictionary cannot change while it is being enumerated.
        /// </summary>
        private void ProcessLoadBundleError(string bundlename)
        {
            List<string> lstErrorLoadingEffect = new List<string>();
            var it = mDicLoadingEffect.GetEnumerator();
            while (it.MoveNext())
            {
                // A record that held the failed bundle has already released its reference to it;
                // it is removed without calling its callbacks or its Release.
                if (it.Current.Value.ReleaseBundleRefInError(bundlename))
                {
                    lstErrorLoadingEffect.Add(it.Current.Key);
                }
            }
            for (int i = 0; i < lstErrorLoadingEffect.Count; i++)
            {
                mDicLoadingEffect.Remove(lstErrorLoadingEffect[i]);
            }
        }

        private void ProcessDependentBundle()
        {
            //记住当前出现了几个准备完成的
            List<string> lstSuccLoadingEffect = new List<string>();
            var it = mDicLoadingEffect.GetEnumerator();
            while (it.MoveNext())
            {
                if (it.Current.Value.IsAllBundleReady())
                {
                    // A true result means nothing more to wait for, so the dependency references
                    // are dropped now; on false the record stays attached to its own bundle's
                    // download and is not released.
                    if (it.Current.Value.LoadingEffectAsset())
                    {
                        it.Current.Value.Release();
                    }
                    lstSuccLoadingEffect.Add(it.Current.Key);
                }
            }
            // Ready records are removed after the loop, because the dictionary cannot change while
            // it is being enumerated.
            for (int i = 0; i < lstSuccLoadingEffect.Count; i++)
            {
                mDicLoadingEffect.Remove(lstSuccLoadingEffect[i]);
            }
        }

        /// <summary>
        /// Completion for both dependency downloads and effect bundle downloads started by
        /// UEReferenceLoading.
        /// </summary>
        internal void OnLoadBundle(string name, UEDownLoading loading)
        {
            UEBundle bundle = GetLoadingBundle(name);
            if (bundle == null)
            {
                UELogMan.LogError("onloadbundle but not in loading map! " + name, LoggerFile.LF_DEFAULT);
                return;
            }
            if (loading.WWWLoad == null)
            {
                ReleaseInLoadBundleError(bundle);
                UELogMan.LogError("onloadbundle but loading.WWWLoad is null! " + name, LoggerFile.LF_DEFAULT);
                return;
            }
            if (loading.WWWLoad.error != null)
            {
                ReleaseInLoadBundleError(bundle);
                UELogMan.LogError("onloadbundle WWWLoad is error! " + loading.WWWLoad.error, LoggerFile.LF_DEFAULT);
                return;
            }
            bundle.SetAssetBundle(loading.WWWLoad.assetBundle);
            mDicLoadingBundle.Remove(name);
            // A bundle already registered keeps its existing entry and no error is logged.
            if (!mDicBundle.ContainsKey(name))
            {
                mDicBundle.Add(name, bundle);
            }
            // A finished dependency package only re-checks the pending effects; other bundles go
            // on to AsyncLoadAsset.
            if (bundle.BundleState == BUNDLE_STATE.DEPENDENT_PACKAGE)
            {
                ProcessDependentBundle();
                return;
            }
            AsyncLoadAsset(bundle);
        }

        /// <summary>
        /// After the base cleanup, every pending effect that depended on the failed bundle is
        /// dropped.
        /// </summary>
        protected override void ReleaseInLoadBundleError(UEBundle bundle)
        {
            base.ReleaseInLoadBundleError(bundle);
            if (bundle != null)
            {
                ProcessLoadBundleError(bundle.BundleName); 
            }
        }

        /// <summary>
        /// Each pending record releases its bundle references before the map is cleared.
        /// </summary>
        internal override void Release()
        {
            base.Release();
            var it = mDicLoadingEffect.GetEnumerator();
            while (it.MoveNext())
            {
                it.Current.Value.Release();
            }
            mDicLoadingEffect.Clear();
        } 

    }
}
