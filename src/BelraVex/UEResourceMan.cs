/*
 * Facade over the resource sub-managers: downloading, asset loading, DLC bundles and editor-side
 * loading. Start must create the managers before any other member is used, because nearly every
 * method forwards to one of them. Release clears them again. Most lookups go to DLCMan, while
 * BelraVexRoot.LoadFromBundle decides whether bundle-only steps such as preloading and readiness
 * checks run at all. SetLoadingLevel sets how many bundles LoadingMan may load at once, and Update
 * advances all three runtime managers each frame.
 */
namespace BelraVex
{
    using System;
    using UnityEngine;

    public class UEResourceMan
    {
        /// <summary>
        /// Concurrent bundle limits per loading level: FASTEST 3, COMMONLY 2, SLOW 1.
        /// </summary>
        public const int COMMENLY_BUNDLE_COUNT = 2;
        public const int COMMENLY_UNLOADBUNDLE_TIME = 0;
        public const int FASTEST_BUNDLE_COUNT = 3;
        public const int FASTEST_UNLOADBUNDLE_TIME = 5;
        /// <summary>
        /// Backing flag for IsReady, also set by InitResourceMan and cleared by Release.
        /// </summary>
        protected bool IsResReady;
        public const int SLOW_BUNDLE_COUNT = 1;
        public const int SLOW_UNLOADBUNDLE_TIME = 0;

        internal void Start()
        {
            this.DLCMan = new UEDLCMan();
            this.EditLoadMan = new UEEditLoadMan();
            this.LoadingMan = new UEDownLoadingMan();
            this.AssetLoadingMan = new UEAssetLoadingMan();
        }

        /// <summary>
        /// Any level other than FASTEST or COMMONLY falls to the single-bundle limit. The level is
        /// also passed on to DLCMan.
        /// </summary>
        internal void SetLoadingLevel(RESOURCE_LOADING_LEVEL level)
        {
            this.LoadingLevel = level;
            if (level == RESOURCE_LOADING_LEVEL.FASTEST)
            {
                this.LoadingMan.MaxLoadingNum = FASTEST_BUNDLE_COUNT;
            }
            else if (level == RESOURCE_LOADING_LEVEL.COMMONLY)
            {
                this.LoadingMan.MaxLoadingNum = COMMENLY_BUNDLE_COUNT;
            }
            else
            {
                this.LoadingMan.MaxLoadingNum = SLOW_BUNDLE_COUNT;
            }
            this.DLCMan.SetLoadingLevel(level);
        }

        /// <summary>
        /// The asset loader is advanced first, then the downloader, then DLC management.
        /// </summary>
        internal void Update()
        {
            this.AssetLoadingMan.Update();
            this.LoadingMan.Update();
            this.DLCMan.Update();
        }

        public UEDownLoadingMan LoadingMan { get; private set; }
        public UEResourceMan() { }

        internal bool CompressedLoad
        {
            get
            {
                return this.DLCMan.CompressedLoad;
            }
            set
            {
                this.DLCMan.CompressedLoad = value;
            }
        }

        public UEAssetLoadingMan AssetLoadingMan { get; private set; }
        public UEDLCMan DLCMan { get; set; }
        public UEEditLoadMan EditLoadMan { get; set; }
        /// <summary>
        /// Outside the editor this always returns null without touching EditLoadMan.
        /// </summary>
        public UnityEngine.Object GetObjectInResources(string name)
        {
            if (!BelraVexRoot.IsEditor)
            {
                return null;
            }
            return (this.EditLoadMan.GetObjectInResources(name) as UnityEngine.Object);
        }

        /// <summary>
        /// SLOW gets the low-end configuration message, and every other level, COMMONLY included,
        /// gets the high-end one, each prefixed with the system memory in MB.
        /// </summary>
        public string GetDebugLoadLevelInfo()
        {
            string memoryText = "内存：" + UnityEngine.SystemInfo.systemMemorySize.ToString() + " MB";
            if (this.LoadingLevel == RESOURCE_LOADING_LEVEL.SLOW)
            {
                return (memoryText + " 用的是低配机的加载配置！");
            }
            return (memoryText + " 用的是高配机的加载配置！");
        }

        internal bool IsReady
        {
            get
            {
                // When resources are not loaded from bundles they count as ready at once.
                if (!BelraVexRoot.LoadFromBundle)
                {
                    return true;
                }
                return this.IsResReady;
            }
            set
            {
                this.IsResReady = value;
            }
        }

        public bool IsDebug { get; set; }

        internal bool LoadAsync
        {
            get
            {
                return this.DLCMan.LoadAsync;
            }
            set
            {
                this.DLCMan.LoadAsync = value;
            }
        }

        internal RESOURCE_LOADING_LEVEL LoadingLevel { get; set; }
        internal void OnEnterScene()
        {
        }

        internal void OnLeaveScene(bool skip = false)
        {
            this.DLCMan.OnLeaveScene(skip);
        }

        internal bool OnSceneLevelLoaded()
        {
            if (!BelraVexRoot.LoadFromBundle)
            {
                return true;
            }
            return this.DLCMan.OnSceneLevelLoaded();
        }

        /// <summary>
        /// Relies on the enum order: levels ordered after FASTEST ask DLCMan, while FASTEST and
        /// anything ordered before it always return true.
        /// </summary>
        public bool CanLoadBundleByCount(int maxCount)
        {
            if (this.LoadingLevel > RESOURCE_LOADING_LEVEL.FASTEST)
            {
                return this.DLCMan.CanLoadBundleByCount(maxCount);
            }
            return true;
        }

        public void GCCollect()
        {
            GC.Collect();
        }

        public string GetBundleName(string assetname)
        {
            // Returns an empty string when no bundle holds the asset.
            UEBundle bundle = this.DLCMan.GetBundleByAssetName(assetname);
            return ((bundle != null) ? bundle.BundleName : string.Empty);
        }

        /// <summary>
        /// True only once DLCMan is initialised and its version is at least the one asked for. For
        /// example, a DLC version of 5 passes for 4 or 5 and fails for 6.
        /// </summary>
        public bool IsDLCLatestVersion(uint version)
        {
            return (this.DLCMan.HasInitialized && (this.DLCMan.Version >= version));
        }

        public bool IsGameDataInit()
        {
            if (!BelraVexRoot.LoadFromBundle)
            {
                return true;
            }
            return this.DLCMan.InitialSuccess();
        }

        public bool InitGameData()
        {
            return this.DLCMan.InitGameData();
        }

        /// <summary>
        /// Returns at once if already ready. Without bundles, readiness depends on the editor load
        /// only in multi-language builds and is otherwise true.
        /// </summary>
        public bool InitResourceMan()
        {
            if (this.IsResReady)
            {
                return true;
            }
            if (!BelraVexRoot.LoadFromBundle)
            {
                if (UEDistrictConf.IsMultiLanguage())
                {
                    this.IsResReady = this.EditLoadMan.InitEditLoad();
                    return this.IsResReady;
                }
                this.IsResReady = true;
                return true;
            }
            // Ready is set before bundle initialization and cleared again if the bundle map
            // fails to load, so a later call can retry.
            this.IsResReady = true;
            if (!this.DLCMan.InitDLCMan())
            {
                this.IsResReady = false;
                UELogMan.LogError("init res man error load bundlemap error!", LoggerFile.LF_DEFAULT);
            }
            return this.IsResReady;
        }

        /// <summary>
        /// Queues six scene-object animators through PreloadAsset, so this does nothing unless
        /// loading from bundles.
        /// </summary>
        public void PreLoadSelectRoleAnim()
        {
            this.PreloadAsset("Animator&SceneObject&FSNANXUANREN", null, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            this.PreloadAsset("Animator&SceneObject&FSNVXUANREN", null, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            this.PreloadAsset("Animator&SceneObject&SMRXUANREN", null, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            this.PreloadAsset("Animator&SceneObject&WNXUANREN", null, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            this.PreloadAsset("Animator&SceneObject&ZSNANXUANREN", null, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            this.PreloadAsset("Animator&SceneObject&ZSNVXUANREN", null, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
        }

        /// <summary>
        /// Sets every manager to null after releasing it, so Start must run again before any other
        /// call.
        /// </summary>
        internal void Release()
        {
            this.IsResReady = false;
            this.LoadingMan.Release();
            this.LoadingMan = null;
            this.AssetLoadingMan.Release();
            this.AssetLoadingMan = null;
            this.DLCMan.Release();
            this.DLCMan = null;
            this.EditLoadMan.Release();
            this.EditLoadMan = null;
        }

        public object GetAsset(string assetname)
        {
            return this.DLCMan.GetAsset(assetname);
        }

        public virtual bool GetAsset(string name, Action<string, object> callback, LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            return this.DLCMan.GetAsset(name, callback, priority, staytype);
        }

        public virtual bool PreloadAsset(string assetname, Action<string, object> callback = null, LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            // Short-circuits to false without a DLCMan call when not loading from bundles.
            return (BelraVexRoot.LoadFromBundle && this.DLCMan.GetAsset(assetname, callback, priority, staytype));
        }

        public virtual void PreloadBundle(string bundlename)
        {
            if (BelraVexRoot.LoadFromBundle)
            {
                this.DLCMan.PreloadBundle(bundlename);
            }
        }

        public bool GetScene(string name, Action callback = null)
        {
            return this.DLCMan.GetScene(name, callback);
        }

        /// <summary>
        /// Null or empty names are ignored.
        /// </summary>
        public void ReleaseAsset(string name, bool removeindic = false)
        {
            if (!string.IsNullOrEmpty(name))
            {
                this.DLCMan.ReleaseAsset(name, removeindic);
            }
        }

        public bool ReleaseAssetCallback(string name, Action<string, object> func)
        {
            // Returns false for an empty name or a null callback without asking DLCMan.
            return ((!string.IsNullOrEmpty(name) && (func != null)) && this.DLCMan.ReleaseAssetCallback(name, func));
        }

        public bool HasAsset(string assetname)
        {
            return this.DLCMan.HasAsset(assetname);
        }
    }
}
