/*
 * Tracks the load of one effect asset across its dependency bundles. The constructor registers the
 * callback and references each dependency bundle under the asset name and this instance's hash
 * code. It then queues downloads for the dependencies that are neither loaded nor loading. Once
 * the manager sees every dependency loaded, LoadingEffectAsset serves the effect or queues its own
 * bundle, and Release drops the references taken at construction. EffectLoadParam holds a
 * callback, a priority and a map of dependency names, and reads bundle state from a manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BelraVex
{
	/// <summary>
	/// 本类用于记录当前加载特效资源的信息
	/// </summary>
	public class UEReferenceLoading
	{
        
        /// <summary>
        /// A multicast delegate; AddAction keeps each function in it at most once.
        /// </summary>
        protected Action<string, object> mCallback;
        protected string mAssetName = string.Empty;
        protected LOADPRIORITY mPriority = LOADPRIORITY.NORMAL;
        /// <summary>
        /// Maps a dependency bundle name to its bundle; only bundles the manager knows are added.
        /// </summary>
        protected Dictionary<string, UEBundle> mBundleLstState = new Dictionary<string, UEBundle>();
        /// <summary>
        /// Nulled by Release, so no method that uses the manager may run after Release.
        /// </summary>
        private UEEffectAssetMan mParent;

        /// <summary>
        /// mParent must be set first because both setup calls use it, and AddBundleInfo must fill
        /// the map before LoadBundle walks it.
        /// </summary>
        public UEReferenceLoading(string assetname, Action<string, object> func, UEBundle bundle, UEEffectAssetMan parent)
        {
            mParent = parent;
            mAssetName = assetname;
            AddAction(func);
            AddBundleInfo();
            LoadBundle();
        }

        public bool HasBundle(string bundlename)
        {
            return mBundleLstState.ContainsKey(bundlename);
        }

        /// <summary>
        /// Returns true only if this record depended on the bundle; the reference is released with
        /// the same asset name and hash code used when it was added.
        /// </summary>
        public bool ReleaseBundleRefInError(string bundlename)
        {
            if (mBundleLstState.ContainsKey(bundlename))
            {
                mBundleLstState[bundlename].ReleaseAssetReference(mAssetName, GetHashCode());
                mBundleLstState.Remove(bundlename);
                return true;
            }
            return false;
        }

        /// <summary>
        /// An empty map counts as ready; with two dependencies of which one is loaded, the result
        /// is false.
        /// </summary>
        public bool IsAllBundleReady()
        {
            bool ret = true;
            var it = mBundleLstState.GetEnumerator();
            while (it.MoveNext())
            {
                var bundle = it.Current.Value;
                if (bundle != null)
                {
                    ret &= bundle.IsLoaded;
                }
            }
            return ret;
        }

        public void AddAction(Action<string, object> func)
        {
            if (func == null)
            {
                return;
            }
            // Removing before adding leaves one copy; adding the same function twice still calls
            // it only once.
            mCallback -= func;
            mCallback += func;
        }

        public void ReleaseAction(Action<string, object> func)
        {
            if (func == null)
            {
                return;
            }
            mCallback -= func;
        }

        /// <summary>
        /// A missing info or empty list adds nothing, so the record is ready at once;
        /// Dictionary.Add throws if BundleLst names a bundle twice.
        /// </summary>
        public void AddBundleInfo()
        {
            UEEffectRelativeInfo info = mParent.GetInfoByName(mAssetName);
            if (info != null && info.BundleLst != null && info.BundleLst.Count > 0)
            {
                for (int i = 0; i < info.BundleLst.Count; i++)
                {
                    var bundle = mParent.GetBundleByBundleName(info.BundleLst[i]);
                    if (bundle != null)
                    {
                        bundle.MaxStayTime = mParent.UnLoadBundleDelayTime;
                        bundle.AddAssetReference(mAssetName, GetHashCode());
                        mBundleLstState.Add(info.BundleLst[i], bundle);
                    }
                }
            }
        }

        /// <summary>
        /// Only bundles neither loaded nor in the manager's loading map get a download, and their
        /// completion goes to the manager's OnLoadBundle.
        /// </summary>
        public void LoadBundle()
        {
            var it = mBundleLstState.GetEnumerator();
            while (it.MoveNext())
            {
                var bundle = it.Current.Value;
                if (bundle != null && bundle.IsLoaded)
                {
                    continue;
                }
                bundle = mParent.GetLoadingBundle(it.Current.Key);
                if (bundle != null)
                {
                    continue;
                }
                UELoadParam param = new UELoadParam();
                param.Name = it.Current.Key;
                param.CallAction = mParent.OnLoadBundle;
                param.Priority = mPriority;
                BelraVexRoot.ResMgrImp.LoadingMan.AddLoader(param);
                mParent.AddLoadingBundle(it.Current.Key);
            }
        }


        /// <summary>
        /// True means nothing more to wait for: unknown bundle (no callback runs), cached asset, or
        /// a load merged or queued on the asset loading manager. False means this record waits on
        /// its own bundle's download and is attached to it.
        /// </summary>
        internal bool LoadingEffectAsset()
        {
            UEBundle bundle = mParent.GetBundle(mAssetName);
            if (bundle == null)
            {
                return true;
            }
            
            if (mParent.HasAssetLoaded(mAssetName))
            {
                UEAsset unityasset = mParent.GetLoadedAsset(mAssetName);
                if (mCallback != null)
                {
                    mCallback(mAssetName, unityasset.GetAsset());
                }
                return true;
            }
            var loadingasset = mParent.GetAssetLoading(mAssetName);
            if (loadingasset != null)
            {
                loadingasset.ResetCallBackAndStayType(mCallback, ASSET_STAY_TYPE.USE_LIFE);
                return true;
            }
            if (mParent.InLoadedDic(bundle.BundleName))
            {
                var param = new UEAssetLoadParam();
                param.Name = mAssetName;
                param.Bundle = bundle;
                param.AssetMan = mParent;
                param.CallAction = mCallback;
                param.Priority = mPriority;
                BelraVexRoot.ResMgrImp.AssetLoadingMan.LoadAsset(param);
                return true;
            }
            // The callback is stored on the bundle before the download check, so the completion
            // path finds it whether the download is new or already running.
            bundle.AddAssetCallBack(mAssetName, mCallback, null, mPriority, ASSET_STAY_TYPE.USE_LIFE);
            if (mParent.InLoadingBundle(bundle.BundleName))
            {
                // Attaching this record to a running download lets that download hold it while it
                // is no longer in the manager's pending map.
                var downloading = BelraVexRoot.ResMgrImp.LoadingMan.GetLoadingInMan(bundle.BundleName);
                if (downloading != null)
                {
                    downloading.Param.AddReferenceLoading(this);
                }
                return false;
            }
          
            var loadParam = new UELoadParam();
            loadParam.Name = bundle.BundleName;
            loadParam.CallAction = mParent.OnLoadBundle;
            loadParam.Priority = mPriority;
            loadParam.AddReferenceLoading(this);
            BelraVexRoot.ResMgrImp.LoadingMan.AddLoader(loadParam);
            mParent.AddLoadingBundle(bundle.BundleName);
            return false;
        }

        /// <summary>
        /// Releases each reference with the same key pair used in AddBundleInfo, then clears all
        /// state, so the record cannot be reused.
        /// </summary>
        public void Release()
        {
            var it = mBundleLstState.GetEnumerator();
            while (it.MoveNext())
            {
                var bundle = it.Current.Value;
                if (bundle != null)
                {
                    bundle.ReleaseAssetReference(mAssetName, GetHashCode());
                }
            }
            mBundleLstState.Clear();
            mCallback = null;
            mAssetName = string.Empty;
            mParent = null;
        }
	}

    /// <summary>
    /// Keys of BundleLstState are dependency bundle names; the readiness checks below read bundle
    /// state from the manager, not the stored booleans.
    /// </summary>
    public class EffectLoadParam
    {
        public string AssetName;
        public LOADPRIORITY Priority;
        public Action<string, Object> Callback;
        public Dictionary<string, bool> BundleLstState;

        public EffectLoadParam()
        {
            BundleLstState = new Dictionary<string, bool>();
        }

        public void Release()
        {
            Callback = null;
            BundleLstState.Clear();
        }

        /// <summary>
        /// Same rule as UEReferenceLoading.LoadBundle, except that the loaded check uses
        /// GetLoadedBundle; a null manager does nothing.
        /// </summary>
        public void LoadReferenceBundle(UEEffectAssetMan man)
        {
            if (man == null)
            {
                return;
            }
            var it = BundleLstState.GetEnumerator();
            while (it.MoveNext())
            {
                UEBundle bundle = man.GetLoadedBundle(it.Current.Key);
                if (bundle != null && bundle.IsLoaded)
                {
                    //已经加载好的
                    continue;
                }
                bundle = man.GetLoadingBundle(it.Current.Key);
                if (bundle != null)
                {
                    continue;
                }
                UELoadParam param = new UELoadParam();
                param.Name = it.Current.Key;
                param.CallAction = man.OnLoadBundle;
                param.Priority = Priority;
                BelraVexRoot.ResMgrImp.LoadingMan.AddLoader(param);
                man.AddLoadingBundle(it.Current.Key);
            }
        }

        public void UnRegisterCallBack(Action<string, Object> callback)
        {
            if (callback == null)
            {
                return;
            }
            Callback -= callback;
        }

        public bool IsBundleInParam(string bundlename)
        {
            if (BundleLstState == null)
            {
                return false;
            }
            return BundleLstState.ContainsKey(bundlename);
        }

        /// <summary>
        /// An empty or null map counts as ready; with a loaded and a missing bundle the result is
        /// false, and since isReady is always true a loaded bundle never changes the result.
        /// </summary>
        public bool IsDependentBundleReady(UEAssetMan man)
        {
            bool isReady = true;
            bool ret = true;
            if (BundleLstState == null || BundleLstState.Count == 0)
            {
                return true;
            }
            var it = BundleLstState.GetEnumerator();
            while (it.MoveNext())
            {
                var bundle = man.GetLoadedBundle(it.Current.Key);
                if (bundle == null || !bundle.IsLoaded)
                {
                    ret = false;
                }
                else if (bundle.IsLoaded)
                {
                    //已经加载好的
                    ret &= isReady;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns false for null info or an empty list and leaves the current map as it is;
        /// otherwise replaces the map, and a repeated bundle name makes Add throw.
        /// </summary>
        public bool AddDependentBundleLst(UEEffectRelativeInfo info)
        {
            if (info == null)
            {
                return false;
            }
            if (info.BundleLst == null || info.BundleLst.Count == 0) //说明特效无痛其他包
            {
                return false;
            }
            BundleLstState.Clear();
            for (int i = 0; i < info.BundleLst.Count; i++)
            {
                BundleLstState.Add(info.BundleLst[i], false); 
            }
            return true;
        }
    }
}
