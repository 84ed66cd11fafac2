/*
 * Runs the start-up loading pass over the bundles that NeedLoadInInit selects from the parent's
 * bundle map for the current loading level. DEPENDENT_PACKAGE bundles are loaded first and the
 * rest afterwards, and their assets are copied into the parent's CompressedAssetMan. Loading goes
 * through the shared loading manager asynchronously; each completion callback stores its bundle
 * and, once the whole group is loaded, starts the next phase. After copying, Release unloads the
 * bundle files while keeping loaded objects and NOT_UNLOAD bundles, and State becomes FINISHED
 * with the parent's InitBundleCount set to 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    //预处理
    public class UEBundlePretreatment
    {
        const string PNGEND = "_Png";                        
        /// <summary>
        /// Supplies the bundle map, the lookup of already loaded assets, the asset store and
        /// InitBundleCount.
        /// </summary>
        private UEDLCMan mParent;                                                    

        //状态
        public BUNDLE_PRETREATMENT_STATE State { set; get; }

        //字典
        private Dictionary<string, UEBundle> mDicBundle = new Dictionary<string, UEBundle>();
        /// <summary>
        /// Holds the DEPENDENT_PACKAGE bundles, which load before those in mDicBundle; both
        /// dictionaries are keyed by BundleName.
        /// </summary>
        private Dictionary<string, UEBundle> mDicDepBundle = new Dictionary<string, UEBundle>();

        public UEBundlePretreatment(UEDLCMan parent)
        {
            mParent = parent;
            State = BUNDLE_PRETREATMENT_STATE.NONE;
        }

        internal bool IsError()
        {
            return State == BUNDLE_PRETREATMENT_STATE.LOADING_FAILED;
        }
        internal bool IsFinished()
        {
            return State == BUNDLE_PRETREATMENT_STATE.FINISHED;
        }
        /// <summary>
        /// Calls UEBundle.Release(false), which unloads each bundle file but leaves objects already
        /// loaded from it alive, so assets handed to CompressedAssetMan stay usable. References and
        /// callbacks on those bundles are cleared too. NOT_UNLOAD bundles are skipped, and both
        /// dictionaries are emptied.
        /// </summary>
        public void Release()
        {
            var it = mDicBundle.GetEnumerator();
            while (it.MoveNext())
            {
                if (it.Current.Value.IsNotUnLoadPackage())
                {
                    continue;
                }
                it.Current.Value.Release(false);
            }
            mDicBundle.Clear();

            it = mDicDepBundle.GetEnumerator();
            while (it.MoveNext())
            {
                if (it.Current.Value.IsNotUnLoadPackage())
                {
                    continue;
                }
                it.Current.Value.Release(false);
            }
            mDicDepBundle.Clear();
        }

        public void BeginPretreatment()
        {
            // A new pass first drops whatever an earlier pass still held.
            Release();
            RESOURCE_LOADING_LEVEL level = BelraVexRoot.ResMgrImp.LoadingLevel;
            State = BUNDLE_PRETREATMENT_STATE.NONE;
            for (int i = 0; i < mParent.BundleMap.GetCount(); i++)
            {
                UEBundle bundle = mParent.BundleMap.GetBundleByIndex(i);
                if (bundle.NeedLoadInInit(level))
                {
                    if (bundle.BundleState == BUNDLE_STATE.DEPENDENT_PACKAGE)
                    {
                        // When the map holds duplicate names, the first bundle is kept.
                        if (!mDicDepBundle.ContainsKey(bundle.BundleName))
                        {
                            mDicDepBundle.Add(bundle.BundleName, bundle);
                        }
                    }
                    else
                    {
                        if (!mDicBundle.ContainsKey(bundle.BundleName))
                        {
                            mDicBundle.Add(bundle.BundleName, bundle);
                        }
                    }
                }
            }
            // With nothing to load for this level the pass finishes at once, with no callbacks.
            if (mDicBundle.Count == 0 && mDicDepBundle.Count == 0)
            {
                State = BUNDLE_PRETREATMENT_STATE.FINISHED;

                mParent.InitBundleCount = 0;
                return;
            }

            

            // Without dependency bundles the pass goes straight to the second phase.
            if (mDicDepBundle.Count == 0)
            {
                State = BUNDLE_PRETREATMENT_STATE.LOADING_DEPDENT_BUNDLE;
                LoadNoDepBundle();
            }
            else
            {
                //test
                if (UEPlatform.Platform.ShowLoadDebugLog)
                {
                    UELogMan.LogMsg("pretreatment BeginloadDepBundle: " + Time.realtimeSinceStartup + " count: " + mDicDepBundle.Count, LoggerFile.LF_DEFAULT);
                }
                State = BUNDLE_PRETREATMENT_STATE.LOADING_BUNDLE;
                // If every dependency bundle is already loaded, LoadBundle queues nothing and no
                // callback arrives, so the next phase has to be started here.
                if (IsALLDepBundleLoaded())
                {
                    LoadDepdentAssets();
                    LoadNoDepBundle();
                    return;
                }
                // Loads are queued only for bundles not yet loaded; whichever callback finds the
                // whole group loaded continues the pass.
                var it= mDicDepBundle.GetEnumerator();
                while (it.MoveNext())
                {
                    LoadBundle(it.Current.Value, OnLoadDepBundle);
                }
            }
        }

        /// <summary>
        /// A package that is already loaded gets no callback, so a set made only of loaded packages
        /// is finished by the caller.
        /// </summary>
        private bool LoadBundle(UEBundle bundle, System.Action<string, UEDownLoading> callback)
        {
            // A null bundle marks the whole pass as failed.
            if (bundle == null)
            {
                State = BUNDLE_PRETREATMENT_STATE.LOADING_FAILED;
                return false;
            }
            if (bundle.IsLoaded)
            {
                return true;
            }
            UELoadParam load = new UELoadParam();
            load.Name = bundle.BundleName;
            load.CallAction = callback;
            // The loading manager calls back with the bundle name, which the callbacks use to look
            // the bundle up again.
            BelraVexRoot.ResMgrImp.LoadingMan.AddLoader(load);
            return true;
        }
        //目前仅仅支持本地
        private void OnLoadDepBundle(string name, UEDownLoading loading)
        {
            // Each failure branch below returns before the all-loaded check, so this callback does
            // not move the pass on.
            UEBundle bundle = GetLoadingBundleInDepDic(name);
            if (bundle == null)
            {
                State = BUNDLE_PRETREATMENT_STATE.LOADING_FAILED;
                UELogMan.LogError("Pretreatment load depdent bundle error: cant find uebundle in game! " + name, LoggerFile.LF_DEFAULT);
                return;
            }
            if (loading == null || loading.WWWLoad == null)
            {
                State = BUNDLE_PRETREATMENT_STATE.LOADING_FAILED;
                UELogMan.LogError("Pretreatment load depdent bundle error: www is null! " + name, LoggerFile.LF_DEFAULT);
                return;
            }
            try
            {
                if (!bundle.SetAssetBundle(loading.WWWLoad.assetBundle))
                {
                    State = BUNDLE_PRETREATMENT_STATE.LOADING_FAILED;
                    return;
                }
            }
            catch (System.Exception)
            {
                // An exception while reading the downloaded bundle is logged and falls through to
                // the all-loaded check; the bundle was not stored, so that check fails unless its
                // handle was set elsewhere.
                State = BUNDLE_PRETREATMENT_STATE.LOADING_FAILED;
                UELogMan.LogError("Pretreatment load depdent bundle error: bundle may not match C#! " + name, LoggerFile.LF_DEFAULT);
            }
            // Only the callback that completes the group goes on; earlier ones return here.
            if (!IsALLDepBundleLoaded())
            {
                return;
            }
            if (UEPlatform.Platform.ShowLoadDebugLog)
            {
                UELogMan.LogMsg("pretreatment AfterLoadDepBundle: " + Time.realtimeSinceStartup + " count: " + mDicDepBundle.Count, LoggerFile.LF_DEFAULT);
            }
            // Dependency assets are copied before the other bundles start loading.
            LoadDepdentAssets();
            LoadNoDepBundle();
        }

        private void LoadNoDepBundle()
        {
            // With no ordinary bundles the pass ends here, after the dependency bundles are
            // released.
            if (mDicBundle.Count == 0)
            {
                Release();
                State = BUNDLE_PRETREATMENT_STATE.FINISHED;
                mParent.InitBundleCount = 0;
                return;
            }
            if (UEPlatform.Platform.ShowLoadDebugLog)
            {
                UELogMan.LogMsg("pretreatment BeginLoadNoDepBundle: " + Time.realtimeSinceStartup + " count: " + mDicBundle.Count, LoggerFile.LF_DEFAULT);
            }
            State = BUNDLE_PRETREATMENT_STATE.LOADING_BUNDLE;
            // Same shortcut as for dependency bundles: a group that is already fully loaded gets
            // no callbacks.
            if (AllBundleLoaded())
            {
                LoadAllAssets();
                return;
            }
            var it = mDicBundle.GetEnumerator();
            while (it.MoveNext())
            {
                LoadBundle(it.Current.Value, OnLoadInitBundle);
            }
        }

        private void OnLoadInitBundle(string name, UEDownLoading loading)
        {
            // Mirrors OnLoadDepBundle for mDicBundle; when the last bundle arrives, LoadAllAssets
            // copies the assets and ends the pass.
            UEBundle bundle = GetLoadingBundle(name);
            if (bundle == null)
            {
                State = BUNDLE_PRETREATMENT_STATE.LOADING_FAILED;
                UELogMan.LogError("load bundle error: cant find uebundle in game! " + name, LoggerFile.LF_DEFAULT);
                return;
            }
            if (loading == null || loading.WWWLoad == null)
            {
                State = BUNDLE_PRETREATMENT_STATE.LOADING_FAILED;
                UELogMan.LogError("load bundle error: www is null! " + name, LoggerFile.LF_DEFAULT);
                return;
            }
            try
            {
                if (!bundle.SetAssetBundle(loading.WWWLoad.assetBundle))
                {
                    State = BUNDLE_PRETREATMENT_STATE.LOADING_FAILED;
                    UELogMan.LogError("Pretreatment load depdent bundle error: bundle may not match C#! " + name, LoggerFile.LF_DEFAULT);
                    return;
                }
            }
            catch (System.Exception)
            {
                State = BUNDLE_PRETREATMENT_STATE.LOADING_FAILED;
                UELogMan.LogError("Pretreatment load depdent bundle error: bundle may not match C#! " + name, LoggerFile.LF_DEFAULT);
            }
            if (!AllBundleLoaded())
            {
                return;
            }
            if (UEPlatform.Platform.ShowLoadDebugLog)
            {
                UELogMan.LogMsg("pretreatment AfterLoadNoDepBundle: " + Time.realtimeSinceStartup + " count: " + mDicBundle.Count, LoggerFile.LF_DEFAULT);
            }
            LoadAllAssets();
        }


        private void LoadDepdentAssets()
        {
            var it = mDicDepBundle.GetEnumerator();
            while (it.MoveNext())
            {
                SaveAsset(it.Current.Value);
            }
        }

        private void LoadAllAssets()
        {
            //test
            if (UEPlatform.Platform.ShowLoadDebugLog)
            {
                UELogMan.LogMsg("Pretreatment BeginLoadAllAssets: " + Time.realtimeSinceStartup + " count: " + mDicBundle.Count, LoggerFile.LF_DEFAULT);
            }

            var it = mDicBundle.GetEnumerator();
            while (it.MoveNext())
            {
                // Only NO_DEPENDENT_PACKAGE and UI_ATLAS_NO_DEPENDENT_PACKAGE bundles have their
                // assets copied; other states in this dictionary, such as
                // NOT_UNLOAD_NO_DEPENDENT_PACKAGE, are only loaded.
                if (it.Current.Value.BundleState == BUNDLE_STATE.NO_DEPENDENT_PACKAGE ||
                    it.Current.Value.BundleState == BUNDLE_STATE.UI_ATLAS_NO_DEPENDENT_PACKAGE)
                {
                    SaveAsset(it.Current.Value);
                }
            }
            if (UEPlatform.Platform.ShowLoadDebugLog)
            {
                UELogMan.LogMsg("Pretreatment AfterLoadAllAssets: " + Time.realtimeSinceStartup + " count: " + mDicBundle.Count, LoggerFile.LF_DEFAULT);
            }
            // Releasing before FINISHED unloads the bundle files; the copied objects survive
            // because Release passes false.
            Release();
            State = BUNDLE_PRETREATMENT_STATE.FINISHED;

			mParent.InitBundleCount = 0;
        }

        //存储
        private void SaveAsset(UEBundle bundle)
        {
            if (bundle == null)
			{
				return;
			}
            //test
            float time = Time.realtimeSinceStartup;
            // Atlas bundles contribute only the asset for the current language; other bundles
            // contribute every asset they list.
            if (bundle.BundleState == BUNDLE_STATE.UI_ATLAS_NO_DEPENDENT_PACKAGE)
            {
                ProcessUIAtlasByLanguage(bundle);
            }
            else
            {
                var it = bundle.SetFile.GetEnumerator();

                while (it.MoveNext())
                {
                    // Assets the parent already holds are skipped, so a name shared by several
                    // bundles is stored once.
                    if (mParent.HasAssetInLoadedDic(it.Current)) continue;

                    // Loads synchronously; UEBundle.LoadAsset may open the bundle file itself when
                    // no handle is held and compressed loading is off.
                    Object obj = bundle.LoadAsset(it.Current);
                    if (null != obj)
                    {
                        UEAsset temp = mParent.CompressedAssetMan.AddAsset(it.Current, obj);
                        // The stored asset takes on the stay type of its bundle.
                        temp.SetStayType(bundle.StayType);
                    }
                }

            }

            //test
            if (UEPlatform.Platform.ShowLoadDebugLog)
            {
                UELogMan.LogMsg("SaveAsset : " + bundle.BundleName + " time: " + (Time.realtimeSinceStartup - time) + " count: " + bundle.SetFile.Count, LoggerFile.LF_DEFAULT);
            }
        }
        //处理
        private bool ProcessUIAtlasByLanguage(UEBundle bundle)
        {
			// Returns true when there is nothing to do or the asset is present afterwards. It
			// returns false when the bundle name has no '&' part or the asset cannot be loaded as
			// a GameObject.
			if (bundle == null || bundle.BundleState != BUNDLE_STATE.UI_ATLAS_NO_DEPENDENT_PACKAGE)
			{
				return true;
			}
            string path = bundle.GetUIAtlasPathNameByLanguage();
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
			//exist
			if (mParent.HasAssetInLoadedDic(path))
            {
                return true;
            }
            GameObject go = bundle.LoadAsset(path) as GameObject;
            if (null == go)
            {
                return false;
            }
			//保存资源
            UEAsset temp = mParent.CompressedAssetMan.AddAsset(path, go);
            temp.SetStayType(bundle.StayType);
            return true;
        }

        private bool IsALLDepBundleLoaded()
        {
            //all check
            bool isfinish = true;
            // An empty dictionary counts as loaded; every entry is visited, without stopping at
            // the first miss.
            var it = mDicDepBundle.GetEnumerator();
            while (it.MoveNext())
            {
                isfinish &= it.Current.Value.IsLoaded;
            }
            return isfinish;
        }
        private bool AllBundleLoaded()
        {
            //all check
            bool isfinish = true;
            var it = mDicBundle.GetEnumerator();
            while (it.MoveNext())
            {
                isfinish &= it.Current.Value.IsLoaded;
            }
            return isfinish;
        }

        private UEBundle GetLoadingBundleInDepDic(string bundlename)
        {
            UEBundle bundle = null;
            mDicDepBundle.TryGetValue(bundlename, out bundle);
            return bundle;
        }

        private UEBundle GetLoadingBundle(string bundlename)
        {
            UEBundle bundle = null;
            mDicBundle.TryGetValue(bundlename, out bundle);
            return bundle;
        }
    }
}
