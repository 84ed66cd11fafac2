/*
 * Coordinates bundle-based resource loading. It owns the bundle info map and separate managers for
 * plain assets, scenes, compressed assets, compressed scenes, effects and pretreatment, and sends
 * most calls to one of them according to CompressedLoad. Startup is a small state machine:
 * InitDLCMan either reads the bundle info from persistent storage or starts a download whose
 * callback parses it. Each Update then turns a FINISHED or FAILED state into END, and on success
 * starts pretreatment through InitGameData. InitialSuccess reports readiness once the state is END
 * and pretreatment has finished, so Update must keep being called to drive the download, this
 * state change and the active managers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace BelraVex
{
    //文件下载状态
    enum BUNDLE_FILE_LOAD_STATE : int
    {
        /// <summary>
        /// The startup sequence runs through InitDLCMan, OnLoadDLCFile and UpdateState. It goes
        /// BEGIN, then LOADING while the bundle info downloads, then FINISHED or FAILED, which
        /// UpdateState turns into END; Release also sets END.
        /// </summary>
        BEGIN = 0,
        LOADING,
        FINISHED,
        FAILED,
        CANCELFAILED,
        END,
    }

    public class UEDLCMan
    {
        /// <summary>
        /// Becomes true only when InitDLCMan finds the bundle info in persistent storage. A
        /// successful download leaves it false, and Release clears it.
        /// </summary>
        public bool HasInitialized = false;

        /// <summary>
        /// Download of the bundle info file. It is non-null only from the point InitDLCMan starts
        /// it until Update or ReleaseStateInfo releases it.
        /// </summary>
        UEDownLoading mFileDownLoading;

        BUNDLE_FILE_LOAD_STATE mState;

        /// <summary>
        /// Chooses which managers the dispatch methods and Update use: the compressed asset,
        /// compressed scene and effect managers when true, the plain asset and scene managers when
        /// false. The constructor sets it to true.
        /// </summary>
        internal bool CompressedLoad { get; set; }
        public bool LoadAsync { get; set; }
        public uint Version { get; set; }

		//游戏一开始就可以使用的一些资源加载在这类派生
        public UECommonAssetMan AssetMan { get; private set; }
		//场景的加载
        public UESceneAssetMan SceneMan { get; private set; }
		//bundle的信息
        public UEBundleInfoMap BundleMap { get; private set; }

        public UECompressedAssetMan CompressedAssetMan { get; private set; }
        public UECompressedSceneAssetMan CompressedSceneAssetMan { get; private set; }
        public UEEffectLoadingMan EffectLoadingMan { get; private set; }
        public UEBundlePretreatment Pretreatment { get; private set; }
        /// <summary>
        /// Set to 1 by InitGameData; no other shown code changes it.
        /// </summary>
        public int InitBundleCount { get; set; }
        /// <summary>
        /// Every sub-manager is built whichever mode CompressedLoad selects, and each one receives
        /// this instance.
        /// </summary>
        public UEDLCMan()
        {
            LoadAsync = true;
			//压缩
			CompressedLoad = true;
            BundleMap = new UEBundleInfoMap();
            AssetMan = new UECommonAssetMan(this);
            SceneMan = new UESceneAssetMan(this);
            CompressedAssetMan = new UECompressedAssetMan(this);
            CompressedSceneAssetMan = new UECompressedSceneAssetMan(this);
            Pretreatment = new UEBundlePretreatment(this);
            EffectLoadingMan = new UEEffectLoadingMan(this);
            mState = BUNDLE_FILE_LOAD_STATE.BEGIN;
        }

        //设置资源的加载级别
        internal void SetLoadingLevel(RESOURCE_LOADING_LEVEL level)
        {
            // Only the unload delays of the compressed asset manager and the effect manager
            // change. LOWEST sets both to 5.0, while COMMONLY and every other level set both to 0.
            if (level == RESOURCE_LOADING_LEVEL.LOWEST)
            {
                CompressedAssetMan.UnLoadBundleDelayTime = 5.0f;
                EffectLoadingMan.UnLoadBundleDelayTime = 5.0f;
            }
            else if (level == RESOURCE_LOADING_LEVEL.COMMONLY)
            {
                CompressedAssetMan.UnLoadBundleDelayTime = 0.0f;
                EffectLoadingMan.UnLoadBundleDelayTime = 0.0f;
            }
            else
            {
                CompressedAssetMan.UnLoadBundleDelayTime = 0.0f;
                EffectLoadingMan.UnLoadBundleDelayTime = 0.0f;
            }
        }

        public bool CanLoadBundleByCount(int maxCount)
        {
            // Only bundles held by the compressed asset manager are counted. With maxCount 10, 9
            // loaded bundles returns true and 10 returns false.
            int loadedBundleCount = CompressedAssetMan.GetLoadedBundleCount();
            return (loadedBundleCount < maxCount);
        }

		//资源加载器已经加载的数量
        public int GetLoadedAssetCount()
        {
            int count = 0;
            // The count comes from whichever manager CompressedLoad selects, never from both.
            if (CompressedLoad)
            {
                count = CompressedAssetMan.DicAsset.Count;
            }
            else
            {
                count = AssetMan.DicAsset.Count;
            }

            return count;
        }

		//资源加载器当前还在加载中的数量
        public int GetLoadingAssetCount()
        {
            int count = 0;
            if (CompressedLoad)
            {
                count = CompressedAssetMan.DicLoadingAsset.Count;
            }
            else
            {
                count = AssetMan.DicLoadingAsset.Count;
            }

            return count;
        }

		//资源加载器当前在被引用的资源
        public List<UEAsset> GetRefAssetLst()
        {
            if (CompressedLoad)
            {
                return CompressedAssetMan.GetRefAssetLst();
            }

            return AssetMan.GetRefAssetLst();
        }

        //游戏退出执行
        public void Release()
        {
            // Every sub-manager except Pretreatment is released and set to null, so a later call
            // that reaches one of them throws NullReferenceException. The state ends at END.
            HasInitialized = false;
            Pretreatment.Release();
            AssetMan.Release();
            AssetMan = null;
            SceneMan.Release();
            SceneMan = null;
            CompressedAssetMan.Release();
            CompressedAssetMan = null;
            CompressedSceneAssetMan.Release();
            CompressedSceneAssetMan = null;
            EffectLoadingMan.Release();
            EffectLoadingMan = null;
            BundleMap.Release();
            BundleMap = null;

            mState = BUNDLE_FILE_LOAD_STATE.END;
        }

        public void OnLeaveScene(bool skip = false)
        {
            // All four of these managers are notified whatever CompressedLoad is. The compressed
            // scene manager is not called here.
            AssetMan.OnLeaveScene(skip);
            SceneMan.OnLeaveScene(skip);
            CompressedAssetMan.OnLeaveScene(skip);
            EffectLoadingMan.OnLeaveScene(skip);
        }

        internal bool OnSceneLevelLoaded()
        {
            return CompressedSceneAssetMan.OnSceneLevelLoaded();
        }


        /// <summary>
        /// Returns false until startup has reached END. After that, a pretreatment error notifies
        /// the main frame on every call and returns false; otherwise the result is whether
        /// pretreatment has finished.
        /// </summary>
        internal bool InitialSuccess()
        {
            if (mState != BUNDLE_FILE_LOAD_STATE.END)
            {
                return false;
            }

            if (Pretreatment.IsError())
            {
                UEMainFrame.Get().OnDLCPretreatmentError();
                return false;
            }

            return Pretreatment.IsFinished();
        }

		//初始化之后可以读取GameData里面，一些游戏配表格。
        public bool InitGameData()
        {
            // UpdateState calls this once the bundle info is loaded. It starts pretreatment and
            // always reports true.
            bool ret = true;

            InitBundleCount = 1;

            Pretreatment.BeginPretreatment();

            return ret;
        }

        public bool HasAsset(string assetname)
        {
            // Only the bundle info map is checked, so true means some bundle lists the asset, not
            // that the asset is loaded.
            return (GetBundleByAssetName(assetname) != null);
        }

		//是否已经加载了
        public bool HasAssetInLoadedDic(string assetname)
        {
            // Checks the compressed asset, compressed scene and effect managers in that order,
            // regardless of CompressedLoad. The plain managers are not consulted.
            if(CompressedAssetMan.HasAssetInLoadedDic(assetname))
            {
                return true;
            }

            if (CompressedSceneAssetMan.HasAssetInLoadedDic(assetname))
            {
                return true;
            }

            return EffectLoadingMan.HasAssetInLoadedDic(assetname);
        }


        //-------Module-------
        public UEBundle GetBundleByBundleName(string bundlename)
        {
            return BundleMap.GetBundle(bundlename);
        }

        //获得资源的bundle
        public UEBundle GetBundleByAssetName(string assetname)
        {
            return BundleMap.GetBundleByAssetName(assetname);
        }

        //如果没有加载会返回空
        internal object GetAsset(string assetname)
        {
            // No load is started here; the lookup goes to whichever manager CompressedLoad
            // selects.
            object asset = null;
            if (CompressedLoad)
            {
                asset = CompressedAssetMan.GetAssetInTime(assetname);
            }
            else
            {
                asset = AssetMan.GetAssetInTime(assetname);
            }

            return asset;
        }

        //加载资源
        internal bool GetAsset(string assetname, Action<string, object> callback,
        LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            // A null or empty name gets no manager, so false is returned and the callback is never
            // invoked. Note that staytype is passed before priority, the reverse of this method's
            // parameter order.
            UEAssetMan assetMan = GetAssetMan(assetname);
            if (assetMan != null)
            {
                return assetMan.GetAsset(assetname, callback, staytype, priority);
            }

            return false;
        }

        internal bool InitGameData(string bundlename)
        {
            // Loading an init bundle by name exists only in compressed mode. Otherwise this
            // reports false without loading anything.
            if (CompressedLoad)
            {
                return CompressedAssetMan.LoadInitBundle(bundlename);
            }
            else
            {
                return false;
            }
        }

		//预加载资源bundle下的资源
        internal void PreloadBundle(string bundlename)
        {
            if (CompressedLoad)
            {
                CompressedAssetMan.PreloadBundleAssets(bundlename);
            }
            else
            {
                AssetMan.PreloadBundle(bundlename);
            }
        }

        internal bool GetScene(string name, Action callback = null)
        {
            if (CompressedLoad)
            {
                return CompressedSceneAssetMan.GetScene(name, callback);
            }
            return SceneMan.GetScene(name, callback);
        }

        //释放资源引用
        internal void ReleaseAsset(string assetname, bool removeindic = false)
        {
            // Null or empty names are ignored silently.
            UEAssetMan assetMan = GetAssetMan(assetname);
            if (assetMan != null)
            {
                assetMan.ReleaseAssetReference(assetname, removeindic);
            }
        }

        //释放资源时的回调
        internal bool ReleaseAssetCallback(string name, Action<string, object> func)
        {
            if (string.IsNullOrEmpty(name) || func == null)
            {
                return false;
            }

            UEAssetMan compressedAssetMan = GetAssetMan(name);
            if (compressedAssetMan != null)
            {
                return compressedAssetMan.ReleaseAssetCallback(name, func);
            }

            return false;
        }

        //Debug接口，请不要调用
        public UnityEngine.Object LoadAssetByAssetName(string assetname)
        {
            // Loads straight from the bundle rather than through an asset manager, and returns
            // null when no bundle lists the asset.
            UEBundle bundle = GetBundleByAssetName(assetname);
            if (bundle == null)
            {
                return null;
            }

            return bundle.LoadAsset(assetname);
        }

        //轮询
        public void Update()
        {
            // The download is released as soon as it reports it can be destroyed, and otherwise
            // advanced one step. UpdateState runs after this, so any state the download callback
            // has set by then is handled in the same pass.
            if (mFileDownLoading != null)
            {
                if (mFileDownLoading.CanDestroy())
                {
                    mFileDownLoading.Release();
                    mFileDownLoading = null;
                }
                else
                {
                    mFileDownLoading.Update();
                }
            }

            UpdateState();

            // In compressed mode the effect manager is updated as well; the plain branch has no
            // effect manager step.
            if (CompressedLoad)
            {
                CompressedAssetMan.Update();
                CompressedSceneAssetMan.Update();
                EffectLoadingMan.Update();
            }
            else
            {
                AssetMan.Update();
                SceneMan.Update();
            }
        }

        protected UEAssetMan GetAssetMan(string assetname)
        {
            // Null or empty names yield null, which every caller here treats as failure or as
            // nothing to do.
            if (string.IsNullOrEmpty(assetname))
            {
                return null;
            }

            if (CompressedLoad)
            {
                return CompressedAssetMan;
            }
            else
            {
                return AssetMan;
            }
        }

        //处理底层的状态
        private void UpdateState()
        {
            // FAILED clears the download and sets END before notifying the main frame. The state
            // therefore stops matching here, and the error is reported only once.
            if (mState == BUNDLE_FILE_LOAD_STATE.FAILED)
            {
                ReleaseStateInfo();
                UEMainFrame.Get().OnInitDLCError();
                return;
            }

            // FINISHED is also turned into END first, so pretreatment is started only once after a
            // successful startup.
            if (mState == BUNDLE_FILE_LOAD_STATE.FINISHED)
            {
                ReleaseStateInfo();

                InitGameData();
            }
        }

        //释放状态信息
        private void ReleaseStateInfo()
        {
            mState = BUNDLE_FILE_LOAD_STATE.END;
            if (mFileDownLoading != null)
            {
                mFileDownLoading.Release();
                mFileDownLoading = null;
            }
        }

        //初始化压缩资源用的Version文件
        public bool InitDLCMan()
        {
            // Does work only in BEGIN or LOADING; once a result has been reached it returns true
            // at once. The return value is always true, so callers learn of failure through the
            // state, not through this result.
            if ((mState != BUNDLE_FILE_LOAD_STATE.BEGIN) && (mState != BUNDLE_FILE_LOAD_STATE.LOADING))
            {
                return true;
            }

            // The bundle info is read from persistent storage first, and is downloaded only when
            // that read fails.
            HasInitialized = BundleMap.LoadDLCFileFromPersist();
            if (!HasInitialized)
            {
                mState = BUNDLE_FILE_LOAD_STATE.LOADING;

                UELoadParam param = new UELoadParam();
                param.Name = UEBundleInfoMap.BUNDLE_INFO_NAME;
				//下载完毕执行 OnLoadDLCFile函数
                param.CallAction = OnLoadDLCFile;

                // A download left from an earlier call made during LOADING is reused rather than
                // replaced.
                if (mFileDownLoading == null)
                {
                    mFileDownLoading = new UEDownLoading(param);
                }

                // If the download cannot start, the state goes to FAILED and UpdateState reports
                // the error on Update.
                if (!mFileDownLoading.BeginLoad())
                {
                    mState = BUNDLE_FILE_LOAD_STATE.FAILED;
                    return true;
                }

                mFileDownLoading.Update();
            }
            else
            {
                // The data was already read from storage, so the next Update moves to END and
                // starts pretreatment.
                mState = BUNDLE_FILE_LOAD_STATE.FINISHED;
            }

            return true;
        }

        //初始化压缩资源用的Version文件的回调
        private void OnLoadDLCFile(string name, UEDownLoading loading)
        {
            // Each failure path here sets FAILED rather than reporting directly; UpdateState acts
            // on that state.
            if (loading == null || loading.WWWLoad == null)
            {
                UELogMan.LogError("OnLoadDLCFile loading is error " + name, LoggerFile.LF_DEFAULT);
                mState = BUNDLE_FILE_LOAD_STATE.FAILED;
                return;
            }

			//加载出错
            if (loading.WWWLoad.error != null)
            {
                UELogMan.LogError("load bundle " + name + " error: " + loading.WWWLoad.error, LoggerFile.LF_DEFAULT);
                mState = BUNDLE_FILE_LOAD_STATE.FAILED;
                return;
            }

            byte[] degData = loading.WWWLoad.bytes;
            if (degData == null)
            {
                mState = BUNDLE_FILE_LOAD_STATE.FAILED;
                return;
            }

            if (!BundleMap.LoadFromBytes(degData, true))
            {
                mState = BUNDLE_FILE_LOAD_STATE.FAILED;
                return;
            }

            mState = BUNDLE_FILE_LOAD_STATE.FINISHED;
        }

        internal void ReleaseBundleReference(string assetname, int hashcode)
        {
            // Forwarded to both the compressed asset manager and the effect manager, whatever
            // CompressedLoad is.
            CompressedAssetMan.ReleaseBundleReference(assetname, hashcode);
            EffectLoadingMan.ReleaseBundleReference(assetname, hashcode);
        }

        internal void AddLoadedBundle(UEBundle bundle)
        {
            // Only the compressed asset manager is told about the bundle.
            CompressedAssetMan.AddLoadedBundle(bundle);
        }

        /// <summary>
        /// Orders by Time descending: left 3.0 and right 1.5 gives -1, so the later time comes
        /// first. Equal times give 1, and a null on either side gives 0.
        /// </summary>
        static int SortDebugData(ResDebugData left, ResDebugData right)
        {
            if (left == null || right == null)
            {
                return 0;
            }

            if (left.Time > right.Time)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Builds a report of the compressed manager's stay assets, grouped by five fixed bundle
        /// names; assets in other bundles, or with no known bundle, are left out. Sections are
        /// written in the order Data, Config, male, female, interface, each on its own line even
        /// when empty. For example, a single asset a in Data.bundle gives Data: a followed by four
        /// empty headers.
        /// </summary>
        public string GetDebugStayAssetInfo()
        {
            string ret = string.Empty;

            List<string> dataLst = new List<string>();
            List<string> configLst = new List<string>();
            List<string> interfaceLst = new List<string>();
            List<string> maleLst = new List<string>();
            List<string> femaleLst = new List<string>();

            List<UEAsset> stayLst = CompressedAssetMan.GetStayAssetLst();

            for (int i = 0; i < stayLst.Count; i++)
            {
                UEBundle currbundle = GetBundleByAssetName(stayLst[i].AssetName);
                if(currbundle == null)
                {
                    continue;
                }

                if (currbundle.BundleName.Equals("Data.bundle"))
                {
                    dataLst.Add(stayLst[i].AssetName);
                }
                else if (currbundle.BundleName.Equals("Config.bundle"))
                {
                    configLst.Add(stayLst[i].AssetName);
                }
                else if (currbundle.BundleName.Equals("Interface.bundle"))
                {
                    interfaceLst.Add(stayLst[i].AssetName);
                }
                else if (currbundle.BundleName.Equals("Model&Player&base&male.bundle"))
                {
                    maleLst.Add(stayLst[i].AssetName);
                }
                else if (currbundle.BundleName.Equals("Model&Player&base&female.bundle"))
                {
                    femaleLst.Add(stayLst[i].AssetName);
                }
            }

            ret += "Data:";
            for (int i = 0; i < dataLst.Count; i++)
            {
                ret += " " + dataLst[i];
            }

            ret += "\nConfig:";
            for (int i = 0; i < configLst.Count; i++)
            {
                ret += " " + configLst[i];
            }

            ret += "\nmale:";
            for (int i = 0; i < maleLst.Count; i++)
            {
                ret += " " + maleLst[i];
            }

            ret += "\nfemale:";
            for (int i = 0; i < femaleLst.Count; i++)
            {
                ret += " " + femaleLst[i];
            }

            ret += "\ninterface:";
            for (int i = 0; i < interfaceLst.Count; i++)
            {
                ret += " " + interfaceLst[i];
            }

            return ret;
        }

        //GM工具使用接口，请不要调用
        public void SaveLoadedAssets()
        {
            // Output goes to AssetInfo.txt under the persistent data path. The file is closed even
            // when opening it fails, and nothing is written unless CompressedLoad is true.
            string filepath = BelraVexRoot.PersistentDataPath + "/AssetInfo.txt";
            UETextFile debugFile = new UETextFile();
            if (!debugFile.OpenWrite(filepath, OPEN_MODE.OPEN_WRITE_CREATE))
            {
                debugFile.Close();
                return;
            }

            if (CompressedLoad)
            {
                CompressedAssetMan.SaveLoadedAssets(debugFile);
                EffectLoadingMan.SaveLoadedAssets(debugFile);
            }

            debugFile.Close();
        }
    }
}
