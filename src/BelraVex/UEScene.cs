/*
 * Loads one scene in stages and reports when every stage is done. LoadScene may pass through a
 * transition level first. It then requests the navmesh, heightmap and convex files, the bezier,
 * region and dynamic-object data files, and the precache list. Each load callback ORs its bit into
 * mLoadFlag and calls SendCallBack, which raises OnEnterScene once IsDataLoaded finds every bit
 * set. OnEnter runs when the Unity level itself is up: it builds sky, grass and dynamic buildings
 * from named scene objects and adds the scene bit. Parsed records live in per-type dictionaries
 * keyed by ID, and Update ticks the subsystems and scene objects every frame.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace BelraVex
{
    public class UEScene
    {
        /// <summary>
        /// Number of seconds Update waits in LOADING_SCENE_WAITINGFORGC before it switches to
        /// LOADING_SCENE_LOADED and retries SendCallBack.
        /// </summary>
        public const float MAX_WAITING_COUNTDOWN_TIME = 1.0f;

        // scene properties
        protected int mVersion;
        /// <summary>
        /// Data set the records must belong to. LoadSceneData keeps a record only when
        /// IsDataSet(DatSet) accepts it.
        /// </summary>
        protected UInt32 mDatSet;
        /// <summary>
        /// Bit set of finished load steps. IsDataLoaded tests bit i as 1 &lt;&lt; i. LoadScene
        /// resets the whole set to 0, and each unload method clears only its own bits.
        /// </summary>
        protected int mLoadFlag;

        // scene param
        protected ScnLoadParam mParam;

        // scene file info
        protected string mSceneName = string.Empty;
        /// <summary>
        /// Scene directory in '&amp;'-joined form with a trailing '&amp;'. Every data and resource
        /// path is built by appending a file name to it.
        /// </summary>
        protected string mScenePath = string.Empty;

        // path name
        protected string mBezierDataPath = string.Empty;
        /// <summary>
        /// These paths stay stored after each request for two reasons. OnSceneDataLoaded tells its
        /// three files apart by comparing the incoming path with them. The unload methods also use
        /// them to release the callbacks registered for those paths.
        /// </summary>
        protected string mRegionDataPath = string.Empty;
        protected string mDynDataPath = string.Empty;
        protected string mHeightMapPath = string.Empty;
        protected string mConvexPath = string.Empty;
        protected string mNavMeshPath = string.Empty;

        // scene objects
        protected List<Dictionary<uint, UEScnObject>> mLstObjMap = new List<Dictionary<uint, UEScnObject>>();
        /// <summary>
        /// Each list holds one dictionary per enum value, indexed by the cast type and keyed by
        /// record ID. The constructor creates every dictionary, so the Get...Dict lookups can index
        /// directly.
        /// </summary>
        protected List<Dictionary<uint, UEScnData>> mLstDataMap = new List<Dictionary<uint, UEScnData>>();
        protected List<Dictionary<uint, UETerrData>> mLstTerrData = new List<Dictionary<uint, UETerrData>>();

        /// <summary>
        /// Used as a set of region IDs switched on by SetDynRegionValid. The stored value is always
        /// true.
        /// </summary>
        private Dictionary<uint, bool> mDictValidDynRegion = new Dictionary<uint, bool>();

        //==================================================================================
        public UEScene()
        {
            // init scene object containers

            for ( int i = 0; i < (int)ScnObjType.SOT_MAX; ++i )
            {
                mLstObjMap.Add(new Dictionary<uint, UEScnObject>());
            }

            // init scene data containers
            for ( int i = 0; i < (int)ScnDataType.SDT_MAX; ++i )
            {
                mLstDataMap.Add(new Dictionary<uint, UEScnData>());
            }

            // init terrdata container
            for ( int i = 0; i < (int)TERRAINDATA_TYPE.MAX; ++i )
            {
                mLstTerrData.Add(new Dictionary<uint, UETerrData>());
            }

            // Terrain and the managers are created only here, and their setters are private.
            // Unloading therefore empties them but never replaces them. Sky is the exception:
            // InitSky creates it and UnLoadScnResource resets it.
            Terrain = new UETerrain();

            GrassMan = new UEScnGrassMan();

            CollisioinMan = new UECollisioinMan();

            DetourMan = new UEDetourMan();

            EntityMan = new UEScnEntityMan(this);

            // PreCacheMan reports that precaching has finished through OnPreCacheLoaded, which
            // sets the cache bit.
            PreCacheMan = new UEScnPreCacheMan(OnPreCacheLoaded);
        }

        /// <summary>
        /// Static switch shared by every scene. While it is false, Update skips terrain updates and
        /// terrain-record updates.
        /// </summary>
        public static bool IsDebug = false;
        // scene terrain
        public GameObject TerrainObject
        {
            // UnLoadScene and Destroy destroy this object and set the property back to null.
            get;
            set;
        }

        public UETerrain Terrain
        {
            get;
            private set;
        }

        public UESky Sky
        {
            // Set only by InitSky when a "Sky" object exists. Otherwise it stays null, and Update
            // skips it.
            get;
            private set;
        }

        public UEScnGrassMan GrassMan
        {
            get;
            private set;
        }

        public UECollisioinMan CollisioinMan
        {
            get;
            private set;
        }

        public UEDetourMan DetourMan
        {
            get;
            private set;
        }

        public UEScnEntityMan EntityMan
        {
            get;
            private set;
        }

        public UEScnPreCacheMan PreCacheMan
        {
            get;
            private set;
        }

        public DebugScnDataMd5 ScnDataMd5
        {
            // Optional. When it is set, the load callbacks copy each file's raw bytes and path
            // into it, and OnEnter marks it initialised.
            get;
            set;
        }

        public string ScenePath
        {
            get { return mScenePath; }
            set { this.mScenePath = value; }
        }

        public UInt32 DatSet
        {
            get { return mDatSet; }
            set { this.mDatSet = value;  }
        }

        public Action OnEnterScene
        {
            // SendCallBack invokes this once all load bits are set and no GC wait is pending. If
            // it is null, SendCallBack does nothing and the state never reaches LOADING_FINISHED.
            get;
            set;
        }

        public Action OnLeaveScene
        {
            get;
            set;
        }

        //==============================================================
        internal virtual void OnEnter()
        {
            // Runs each time a level finishes loading. For the transition level it only restarts
            // LoadScene through SceneCollect, so the setup below runs for the real scene level.
            if ( mParam.LoadingState == SCENE_LOAD_STATE.LOADING_TRANSITION )
            {
                SceneCollect();
                return;
            }
            else if ( mParam.LoadingState == SCENE_LOAD_STATE.LOADING_SCENE )
            {
                // If the resource manager rejects the level, the method returns before the scene
                // bit is set, so OnEnterScene is never raised for this load.
                if ( !BelraVexRoot.ResMgrImp.OnSceneLevelLoaded() )
                {
                    UELogMan.LogError("OnSceneLevelLoaded error! " + mParam.Path + " load state: " + mParam.LoadingState, LoggerFile.LF_DEFAULT);
                    return;
                }

                mParam.LoadingState = SCENE_LOAD_STATE.LOADING_SCENE_LOADED;

                // Unused assets and managed garbage are freed here once per scene level, unless
                // the caller set SkipGC.
                if ( !mParam.SkipGC )
                {
                    UEAsset.UnLoadUnUsedAssets();
                    GC.Collect();
                }

                UELogMan.LogMsg("LoadScene OnEnter: " + mParam.Path + " load state: " + mParam.LoadingState, LoggerFile.LF_DEFAULT);
            }

            // Any state other than the two handled above falls straight through to this setup.
            InitSky();

            InitGrass();

            InitDynamicBuilding();

            if ( null != ScnDataMd5 )
            {
                ScnDataMd5.IsInit = true;
            }

            // The scene bit is added only after sky, grass and buildings exist. SendCallBack then
            // checks whether this was the last missing step.
            mLoadFlag = mLoadFlag | (int)SceneLoadFlag.TLF_SCENE;
            SendCallBack();
        }

        internal virtual void OnLeave()
        {
            // Listeners run before anything is released, so they can still reach scene data and
            // objects.
            if ( null != OnLeaveScene )
                OnLeaveScene();

            UnLoadScene();
        }

        public void Destroy()
        {
            // Unlike UnLoadScene, this also releases the entity manager and leaves the
            // BelraVexRoot subsystems untouched.
            EntityMan.Release();

            UnLoadScnData();

            UnLoadScnResource();

            mLoadFlag = 0;

            if ( null != TerrainObject )
            {
                UEGameObjectUtil.Destroy(TerrainObject);
                TerrainObject = null;
            }

            UELogMan.LogMsg("scene destroy: " + mParam.Path, LoggerFile.LF_DEFAULT);
        }

        public bool IsTheSameScenePath(string pathname)
        {
            // The argument, after GetPathByName, is compared with the '&'-joined directory plus
            // the file name that LoadScene stored.
            string sceneFullPath = mScenePath + mSceneName;
            if ( BelraVexFileUtil.GetPathByName(pathname) == sceneFullPath )
            {
                return true;
            }

            return false;
        }

        internal bool IsInSceneLoading()
        {
            // True in every state until SendCallBack sets LOADING_FINISHED.
            return mParam.LoadingState != SCENE_LOAD_STATE.LOADING_FINISHED;
        }

        //=========================================================================
        private bool NeedWaitingForGC()
        {
            return (int)BelraVexRoot.ResMgrImp.LoadingLevel >= (int)SCENE_LOAD_LEVEL.BASE_RES;
        }

        //=========================================================================
        public void LoadScene(ScnLoadParam param)
        {
            UELogMan.LogMsg("begin load scene: " + param.Path, LoggerFile.LF_DEFAULT);

            // ScnLoadParam is a struct, so this is a copy. Later state changes go to mParam and
            // never to the caller's value.
            mParam = param;
            mSceneName = BelraVexFileUtil.GetFileNameByPathName(param.Path);
            mScenePath = BelraVexFileUtil.GetFileDirByPathName(param.Path);
            // Example: a directory "a/b" becomes "a&b&", so the navmesh path is
            // "a&b&data&navmesh".
            mScenePath = mScenePath.Replace("/", "&") + "&";
            // Cleared before any request, so bits left over from a previous load cannot complete
            // this one.
            mLoadFlag = 0;

            // if is the first time, the loadingstate is zero
            if ( mParam.LoadingState == SCENE_LOAD_STATE.LOADING_NONE )
            {
                // If the resource manager already reports a loading level, the transition level
                // loads first. OnEnter resumes this method through SceneCollect.
                if ( BelraVexRoot.ResMgrImp.LoadingLevel != SCENE_LOAD_LEVEL.NONE )
                {
                    LoadTransitionScene();
                    return;
                }
                else
                {
                    mParam.LoadingState = SCENE_LOAD_STATE.LOADING_SCENE;
                }
            }
            else if ( mParam.LoadingState == SCENE_LOAD_STATE.LOADING_TRANSITION_LOADED )
            {
                // Second pass, after the transition level: the real scene starts loading now.
                mParam.LoadingState = SCENE_LOAD_STATE.LOADING_SCENE;
            }

            LoadScnResource();

            LoadScnDataAndCache( param );

            UELogMan.LogMsg("LoadScene : " + mParam.LoadingState, LoggerFile.LF_DEFAULT);
        }

        /// <summary>
        /// Drops only the scene data and the precache, then notifies the resource manager. Terrain,
        /// collision, navmesh, sky and scene objects stay loaded.
        /// </summary>
        public void UnLoadSceneSimple(bool skiprelease=false)
        {
            UnLoadScnDataAndCache();
            BelraVexRoot.ResMgrImp.OnLeaveScene(skiprelease);
        }

        public void UnLoadScene(bool skiprelease=false)
        {
            // Does nothing at all once the root object is gone.
            if ( null == BelraVexRoot.Root )
            {
                return;
            }

            UnLoadScnDataAndCache();
            UnLoadScnResource();

            mLoadFlag = 0;

            BelraVexRoot.SoundMan.StopAllMusic();

            BelraVexRoot.UEAttackActionMan.OnLeaveScene();

            BelraVexRoot.EffectMan.OnLeaveScene();

            BelraVexRoot.UECamera.OnLeaveScene();

            BelraVexRoot.ResMgrImp.OnLeaveScene(skiprelease);

            // clean the terrain
            if ( null != TerrainObject )
            {
                UEGameObjectUtil.Destroy(TerrainObject);
            }

            TerrainObject = null;
        }

        public void UnLoadCache()
        {
            // With bundle loading on, clearing this bit makes IsDataLoaded fail until precaching
            // reports completion again.
            mLoadFlag &= (~(int)SceneLoadFlag.TLF_CACHE);
            PreCacheMan.Reset();
        }

        public void LoadScnResource()
        {
            // Requests the level by name, then the navmesh, heightmap and convex files at high
            // priority with the scene-lifetime stay type. Each file has its own callback.
            BelraVexRoot.ResMgrImp.GetScene(mSceneName);

            mNavMeshPath = mScenePath + "data&navmesh";
            BelraVexRoot.ResMgrImp.GetAsset(mNavMeshPath, OnNavmeshLoaded, LOADPRIORITY.HIGH, ASSET_STAY_TYPE.SCENE_LIEF );

            mHeightMapPath = mScenePath + "data&heightmap";
            BelraVexRoot.ResMgrImp.GetAsset(mHeightMapPath, OnHeightMapLoaded, LOADPRIORITY.HIGH, ASSET_STAY_TYPE.SCENE_LIEF);

            mConvexPath = mScenePath + "data&convexdata";
            BelraVexRoot.ResMgrImp.GetAsset(mConvexPath, OnConvexDataLoaded, LOADPRIORITY.HIGH, ASSET_STAY_TYPE.SCENE_LIEF);
        }

        public void LoadScnDataAndCache(ScnLoadParam param)
        {
            // LoadScnData unloads the previous data set before it requests the new files.
            LoadScnData(param.DataSet);

            // The cache list must be set before LoadCache runs, because LoadCache may start
            // precaching immediately.
            PreCacheMan.SetLstItem(param.LstCache);
            LoadCache();
        }

        protected void UnLoadScnDataAndCache()
        {
            UnLoadScnData();
            UnLoadCache();
        }

        //=============================================================
        protected void LoadTransitionScene()
        {
            mParam.LoadingState = SCENE_LOAD_STATE.LOADING_TRANSITION;
            // Unity loads "Transition" asynchronously. When it is ready, OnEnter sees
            // LOADING_TRANSITION and restarts the real load.
            Application.LoadLevelAsync("Transition");
            UELogMan.LogMsg("begin load scene LoadTransitionScene: " + mParam.LoadingState, LoggerFile.LF_DEFAULT);
        }

        //=============================================================
        protected void LoadScnData(UInt32 datset)
        {
            // Clears the old records and their bits, and releases the callbacks of the old paths,
            // before those path fields are overwritten below.
            UnLoadScnData();

            // Stored before the requests go out, because LoadSceneData filters records by DatSet
            // when the files arrive.
            mDatSet = datset;

            mBezierDataPath = mScenePath + "data&bezier";
            // All three data files share OnSceneDataLoaded, which tells them apart by path.
            BelraVexRoot.ResMgrImp.GetAsset(mBezierDataPath, OnSceneDataLoaded, LOADPRIORITY.HIGH, ASSET_STAY_TYPE.SCENE_LIEF);

            mRegionDataPath = mScenePath + "data&region";
            BelraVexRoot.ResMgrImp.GetAsset(mRegionDataPath, OnSceneDataLoaded, LOADPRIORITY.HIGH, ASSET_STAY_TYPE.SCENE_LIEF);

            mDynDataPath = mScenePath + "data&dynobjgen";
            BelraVexRoot.ResMgrImp.GetAsset(mDynDataPath, OnSceneDataLoaded, LOADPRIORITY.HIGH, ASSET_STAY_TYPE.SCENE_LIEF);
        }

        // 场景通用数据加载
        private void OnSceneDataLoaded(string path, object res)
        {
            BelraVexRoot.ResMgrImp.ReleaseAsset(path, true);
            TextAsset ta = res as TextAsset;

            // A missing or non-text asset still marks its step as done, so an absent data file
            // does not stop the scene from being entered.
            if ( ta == null )
            {
                if ( path == mBezierDataPath )
                {
                    mLoadFlag = mLoadFlag | (int)SceneLoadFlag.TLF_BEZIER;
                }
                else if ( path == mRegionDataPath )
                {
                    mLoadFlag = mLoadFlag | (int)SceneLoadFlag.TLF_REGION;
                }
                else if ( path == mDynDataPath )
                {
                    mLoadFlag = mLoadFlag | (int)SceneLoadFlag.TLF_DYNOBJ;
                }

                SendCallBack();
                return;
            }

            UEBinaryFile fs = new UEBinaryFile(System.Text.Encoding.Unicode);

            // If the bytes cannot be opened, the method returns before any bit is set, and
            // IsDataLoaded keeps returning false.
            if ( !fs.OpenRead(ta.bytes) )
            {
                fs.Close();
                ta = null;

                return;
            }
            
            // The file is identified by comparing its path with the stored path fields. A path
            // matching none of them is not parsed and sets no bit.
            if ( path == mBezierDataPath )
            {
                LoadSceneData(fs, ScnDataType.SDT_BEZIER );
                mLoadFlag = mLoadFlag | (int)SceneLoadFlag.TLF_BEZIER;

                if ( null != ScnDataMd5 )
                {
                    ScnDataMd5.BezierData = ta.bytes;
                    ScnDataMd5.BezierName = path;
                }
            }
            else if ( path == mRegionDataPath )
            {
                LoadSceneData(fs, ScnDataType.SDT_REGION);
                mLoadFlag = mLoadFlag | (int)SceneLoadFlag.TLF_REGION;

                if ( null != ScnDataMd5 )
                {
                    ScnDataMd5.RegionData = ta.bytes;
                    ScnDataMd5.RegionName = path;
                }
            }
            else if ( path == mDynDataPath )
            {
                LoadSceneData(fs, ScnDataType.SDT_DYNOBJ);
                mLoadFlag = mLoadFlag | (int)SceneLoadFlag.TLF_DYNOBJ;

                if ( null != ScnDataMd5 )
                {
                    ScnDataMd5.DynData = ta.bytes;
                    ScnDataMd5.DynName = path;
                }
            }

            fs.Close();
            UELogMan.LogMsg("OnSceneDataLoaded : " + path + " load state: " + mParam.LoadingState, LoggerFile.LF_DEFAULT);

            SendCallBack();

            ta = null;
        }

        private bool SkipSceneData(UEScnData scndata)
        {
            // Null records, and bezier records that are not UEScnDataBezier, are dropped. Other
            // bezier records defer to IsSkipInClient, and records of every other type are kept.
            if ( scndata == null )
            {
                return true;
            }

            if ( scndata.DatType == ScnDataType.SDT_BEZIER )
            {
                UEScnDataBezier bezierdata = scndata as UEScnDataBezier;
                if ( bezierdata == null )
                {
                    return true;
                }

                return bezierdata.IsSkipInClient();
            }

            return false;
        }

        // load UEScnData
        private void LoadSceneData(UEBinaryFile fs, ScnDataType datType)
        {
            // File format: a UInt32 version, an Int32 count, then count records, each read with
            // that version. A count of zero or less adds nothing.
            if ( null == fs || null == fs.Reader )
                return;

            try
            {
                UInt32 version = fs.Reader.ReadUInt32();
                int count = fs.Reader.ReadInt32();
                for ( int i = 0; i < count; ++i )
                {
                    UEScnData scndata = null;
                    switch ( datType )
                    {
                        case ScnDataType.SDT_BEZIER:
                            scndata = new UEScnDataBezier();
                            break;
                        case ScnDataType.SDT_REGION:
                            scndata = new UEScnDataRegion();
                            break;
                        case ScnDataType.SDT_DYNOBJ:
                            scndata = new UEScnDataDynamicObj();
                            break;
                    }
                    // A datType without a case here stops at the first record and adds nothing.
                    if ( null == scndata )
                        return;
                    // Every record is read in full before the skip and data-set checks, so the
                    // reader stays aligned on the start of the next record.
                    scndata.Load(fs, version);

                    if ( SkipSceneData(scndata) )
                    {
                        continue;
                    }

                    if (scndata.IsDataSet(DatSet))
                    {
                        AddScnData(scndata);
                    }
                }
            }
            catch ( Exception ex )
            {
                // A read error is logged and parsing stops. Records added before the error stay in
                // the dictionaries.
                UELogMan.LogException(ex, LoggerFile.LF_DEFAULT);
            }
        }

        // 加载碰撞数据
        private void OnConvexDataLoaded(string path, object res)
        {
            // convexLoaded stays false unless every convex record loads. On failure TLF_CONVEX is never
            // set, and the scene never finishes loading.
            bool convexLoaded = false;

            UEBinaryFile fs = new UEBinaryFile(System.Text.Encoding.Unicode);
            TextAsset ta = res as TextAsset;

            if ( ta == null || !fs.OpenRead(ta.bytes) )
            {
                fs.Close();
                ta = null;

                BelraVexRoot.ResMgrImp.ReleaseAsset(path, false);
                return;
            }

            // Only the convex path is parsed, and it is parsed as CONVEX_HULL data.
            if ( path == mConvexPath )
            {
                if ( LoadConvexData(fs, TERRAINDATA_TYPE.CONVEX_HULL) )
                {
                    convexLoaded = true;
                }
            }

            fs.Close();

            // The collision map is reset whether or not every record loaded.
            CollisioinMan.ResetCollisionMap();

            if ( convexLoaded )
            {
                mLoadFlag = mLoadFlag | (int)SceneLoadFlag.TLF_CONVEX;
                SendCallBack();
            }

            UELogMan.LogMsg("OnConvexDataLoaded : " + path + " load state: " + mParam.LoadingState, LoggerFile.LF_DEFAULT);

            // The bytes for the MD5 record are stored even when parsing failed.
            if ( null != ScnDataMd5 )
            {
                ScnDataMd5.ConvexData = ta.bytes;
                ScnDataMd5.ConvexName = path;
            }

            ta = null;
            BelraVexRoot.ResMgrImp.ReleaseAsset(path, true);
        }

        // 加载高度图
        private void OnHeightMapLoaded(string path, object res)
        {
            BelraVexRoot.ResMgrImp.ReleaseAsset(path, true);

            UEBinaryFile fs = new UEBinaryFile(System.Text.Encoding.Unicode);
            TextAsset ta = res as TextAsset;
            
            if ( ta == null || !fs.OpenRead(ta.bytes) )
            {
                fs.Close();
                ta = null;
                return;
            }

            // The heightmap bit is set only when Terrain.Load succeeds. A null or unopenable asset
            // returns earlier and also sets no bit.
            if ( path == mHeightMapPath )
            {
                if ( Terrain.Load(fs) )
                {
                    mLoadFlag = mLoadFlag | (int)SceneLoadFlag.TLF_HEIGHTMAP;
                    SendCallBack();
                }
            }

            UELogMan.LogMsg("OnHeightMapLoaded : " + path + " load state: " + mParam.LoadingState, LoggerFile.LF_DEFAULT);

            if ( null != ScnDataMd5 )
            {
                ScnDataMd5.HeightMapData = ta.bytes;
                ScnDataMd5.HeightMapName = path;
            }

            ta = null;
        }

        // 加载navigation data
        private void OnNavmeshLoaded(string name, object obj)
        {
            BelraVexRoot.ResMgrImp.ReleaseAsset(name, true);

            TextAsset ta = obj as TextAsset;

            // A navmesh failure is only logged. The navmesh bit below is set in every case, so
            // loading continues without a navmesh.
            if ( ta != null )
            {
                if (!DetourMan.LoadNavMesh(ta.bytes) )
                {
                    UELogMan.LogError("load navmesh error : " + name, LoggerFile.LF_DEFAULT);
                }
            }

            if ( null != ScnDataMd5 && null != ta )
            {
                ScnDataMd5.NavMeshData = ta.bytes;
                ScnDataMd5.NavMeshName = name;
            }

            ta = null;

            mLoadFlag = mLoadFlag | (int)SceneLoadFlag.TLF_NAVMESH;
            UELogMan.LogMsg("OnNavmeshLoaded : " + name + " load state: " + mParam.LoadingState, LoggerFile.LF_DEFAULT);

            SendCallBack();
        }

        // 加载terrain data
        private bool LoadConvexData(UEBinaryFile fs, TERRAINDATA_TYPE datType)
        {
            if ( null == fs || null == fs.Reader )
                return false;

            bool allLoaded = true;
            try
            {
                UInt32 version = fs.Reader.ReadUInt32();
                int count = fs.Reader.ReadInt32();

                // Only COLLIDES data stores a flag word after the count. Every other type uses
                // LOAD_CHF.
                COLLIDE_DATA_FLAG data_flag = COLLIDE_DATA_FLAG.LOAD_CHF;
                if (datType == TERRAINDATA_TYPE.COLLIDES)
                {
                    data_flag = (COLLIDE_DATA_FLAG)fs.Reader.ReadInt32();
                }

                for ( int i = 0; i < count; ++i )
                {
                    // A type that CreateTerrData cannot build stops the loop and makes the load
                    // fail.
                    UETerrData terrdata = UETerrData.CreateTerrData(datType);
                    if ( terrdata == null )
                    {
                        allLoaded = false;
                        break;
                    }

                    // This is an exact type test, so a subclass of UECollide would not receive the
                    // flag.
                    if ( terrdata.GetType() == typeof(UECollide) )
                    {
                        (terrdata as UECollide).DataFlag = data_flag;
                    }

                    // Each record is added even if its Load fails; a failure only clears
                    // allLoaded. Example: three records with results true, false, true are all
                    // added, and the method returns false.
                    allLoaded &= terrdata.Load(fs, version);
                    AddTerrData(terrdata);
                }
            }
            catch ( Exception ex )
            {
                UELogMan.LogException(ex, LoggerFile.LF_DEFAULT);

                allLoaded = false;
            }

            return allLoaded;
        }

        //=================================================================
        private void LoadCache()
        {
            // When caching is off or nothing loads from bundles, the cache step is marked done
            // immediately and no precache starts.
            if ( !UEScnPreCacheMan.NeedCache || !BelraVexRoot.LoadFromBundle )
            {
                mLoadFlag = mLoadFlag | (int)SceneLoadFlag.TLF_CACHE;
                SendCallBack();
                return;
            }

            PreCacheMan.PreCache();
        }

        private void OnPreCacheLoaded()
        {
            // Outside bundle loading, LoadCache has already set the cache bit, and IsDataLoaded
            // skips it anyway.
            if ( !BelraVexRoot.LoadFromBundle )
            {
                return;
            }

            mLoadFlag = mLoadFlag | (int)SceneLoadFlag.TLF_CACHE;
            SendCallBack();
        }   

        //=================================================
        internal void OnSkillAffectedEvent(UEScnSkillAffectedObjParam param)
        {
            // Forwards the skill event to the grass manager and to every stored dynamic building,
            // skipping entries that are not buildings.
            if ( GrassMan != null )
            {
                GrassMan.OnEvent(param);
            }

            Dictionary<uint, UEScnObject> objDict = GetScnObjDict(ScnObjType.SOT_DYNBUILDING);
            if ( null != objDict )
            {
                var iter = objDict.GetEnumerator();
                while ( iter.MoveNext() )
                {
                    UEScnDynBuilding dynBuilding = iter.Current.Value as UEScnDynBuilding;
                    if ( null == dynBuilding )
                    {
                        continue;
                    }

                    dynBuilding.OnEvent(param);
                }
            }
        }

        //========================================================================
        private void UnLoadScnData()
        {
            // The three data bits are cleared first, so the scene reads as not loaded while its
            // data is missing.
            mLoadFlag = mLoadFlag & (~(int)SceneLoadFlag.TLF_BEZIER);
            mLoadFlag = mLoadFlag & (~(int)SceneLoadFlag.TLF_REGION);
            mLoadFlag = mLoadFlag & (~(int)SceneLoadFlag.TLF_DYNOBJ);

            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mBezierDataPath, OnSceneDataLoaded);
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mRegionDataPath, OnSceneDataLoaded);
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mDynDataPath, OnSceneDataLoaded);

            for ( int i = 0; i < mLstDataMap.Count; ++i )
            {
                var itor = mLstDataMap[i].GetEnumerator();
                while (itor.MoveNext())
                {
                    // Each record's UnLoad runs before its dictionary is cleared. The dictionaries
                    // themselves are kept for the next load.
                    itor.Current.Value.UnLoad();
                }

                mLstDataMap[i].Clear();
            }
        }

        internal void UnLoadScnResource()
        {
            // Unloads terrain, collision, sky, grass and navmesh, then every terrain record and
            // scene object. Containers and managers stay in place for reuse.
            Terrain.UnLoad();

            CollisioinMan.UnLoad();

            if ( null != Sky )
            {
                Sky.UnLoadSky();
                Sky = null;
            }

            GrassMan.Unload();

            DetourMan.UnLoadNavMesh();

            EntityMan.ReleaseDelEntity();

            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mNavMeshPath, OnNavmeshLoaded);
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mHeightMapPath, OnHeightMapLoaded);
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mConvexPath, OnConvexDataLoaded);

            for ( int i = 0; i < mLstTerrData.Count; ++i )
            {
                var itor = mLstTerrData[i].GetEnumerator();
                while (itor.MoveNext())
                {
                    itor.Current.Value.UnLoad();
                }

                mLstTerrData[i].Clear();
            }

            // unload all scene objects
            for ( int i = 0; i < mLstObjMap.Count; ++i )
            {
                var itor = mLstObjMap[i].GetEnumerator();
                while ( itor.MoveNext() )
                {
                    if ( itor.Current.Value != null )
                    {
                        // BeforeUnLoad runs before UnLoad, the same order RemoveScnObject uses.
                        // Null entries are skipped.
                        itor.Current.Value.BeforeUnLoad();
                        itor.Current.Value.UnLoad();
                    }
                }

                mLstObjMap[i].Clear();
            }
        }

        /// <summary>
        /// Called every frame. Sky updates only after its init reports done, and terrain updates
        /// only when IsDebug is set.
        /// </summary>
        internal virtual void Update()
        {
            if (CollisioinMan != null)
            {
                CollisioinMan.Update();
            }

            if (EntityMan != null)
            {
                EntityMan.Update();
            }

           if ( null != Sky && Sky.IsInitOver() )
            {
                Sky.Update();
            }

            if ( null != Terrain && IsDebug )
            {
                Terrain.Update();
            }

            if ( null != GrassMan )
            {
                GrassMan.Update();
            }

            UpdateScnObject();

            UpdateTerrData();

            // process wait handler
            if ( mParam.LoadingState == SCENE_LOAD_STATE.LOADING_SCENE_WAITINGFORGC )
            {
                // Example: a BeginTime of 10.2 and a realtimeSinceStartup of 11.3 give 1.1, which
                // is at least 1.0, so the wait ends and SendCallBack is retried.
                float countdowntime = Time.realtimeSinceStartup - mParam.BeginTime;

                if ( countdowntime >= MAX_WAITING_COUNTDOWN_TIME )
                {
                    mParam.LoadingState = SCENE_LOAD_STATE.LOADING_SCENE_LOADED;
                    mParam.BeginTime = 0.0f;

                    UELogMan.LogMsg("on wait finished : " + mParam.Path + " load state: " + mParam.LoadingState, LoggerFile.LF_DEFAULT);
                    SendCallBack();
                }
            }
        }

        internal virtual void LateUpdate()
        {
            if ( EntityMan != null )
            {
                EntityMan.LateUpdate();
            }
        }

        private void UpdateScnObject()
        {
            for ( int i = 0; i < mLstObjMap.Count; ++i )
            {
                var itor = mLstObjMap[i].GetEnumerator();
                while ( itor.MoveNext() )
                {
                    // AddScnObject rejects null, so entries that come from it are non-null here.
                    itor.Current.Value.Update();
                }
            }
        }

        private void UpdateTerrData()
        {
            if ( !IsDebug )
            {
                return;
            }

            for ( int i = 0; i < mLstTerrData.Count; ++i )
            {
                var itor = mLstTerrData[i].GetEnumerator();
                while ( itor.MoveNext() )
                {
                    itor.Current.Value.Update();
                }
            }
        }

        private GameObject FindTerrain()
        {
            return GameObject.Find("Terrain");
        }

        private void InitSky()
        {
            // The sky is built only when a "Sky" object exists. Its children SurroundSky and cap,
            // and SurroundSky's children SurroundFront and SurroundBack, are passed to Init.
            GameObject skyobj = GameObject.Find("Sky");
            if ( skyobj != null )
            {
                Transform surround = skyobj.transform.FindChild("SurroundSky");
                Transform surroundFront = surround.FindChild("SurroundFront");
                Transform surroundBack = surround.FindChild("SurroundBack");
                Transform cap = skyobj.transform.FindChild("cap");

                Sky = new UESky();
                Sky.Init(surround, surroundFront, surroundBack, cap);
            }
        }

        private void InitTerrain()
        {
            TerrainObject = FindTerrain();
            if ( null == TerrainObject )
            {
                UELogMan.LogWarning("can not find terrain", LoggerFile.LF_DEFAULT);
                return;
            }

            StaticBatchingUtility.Combine(TerrainObject);
        }

        private void InitGrass()
        {
            GameObject grassobj = GameObject.Find("Grass");
            if ( null == grassobj )
            {
                return;
            }

            for ( int i = 0; i < grassobj.transform.childCount; ++i )
            {
                // Each child of "Grass" becomes one grass object whose ID is its child index.
                // Example: three children give IDs 0, 1 and 2.
                UEScnGrass grass = UEScnObject.CreateScnObject(ScnObjType.SOT_GRASS) as UEScnGrass;

                grass.ID = (UInt32)i;
                grass.Load(grassobj.transform.GetChild(i).gameObject);
                AddScnObject(grass);
            }

            // The grass manager receives the whole grass dictionary after every child has been
            // added.
            GrassMan.Load(GetScnObjDict(ScnObjType.SOT_GRASS));
        }

        private void InitDynamicBuilding()
        {
            GameObject dynobj = GameObject.Find("DynamicBuilding");
            if ( null == dynobj )
            {
                return;
            }

            for ( int i = 0; i < dynobj.transform.childCount; ++i )
            {
                // AddScnObject keeps only the first building with a given ID and logs any later
                // duplicate.
                UEScnDynBuilding dynBuilding = UEScnObject.CreateScnObject(ScnObjType.SOT_DYNBUILDING) as UEScnDynBuilding;

                dynBuilding.Load(dynobj.transform.GetChild(i).gameObject);
                AddScnObject(dynBuilding);
            }
        }

        private void SceneCollect()
        {
            // Reached after the transition level loads. Running LoadScene again with this state
            // switches to LOADING_SCENE and starts the real load.
            mParam.LoadingState = SCENE_LOAD_STATE.LOADING_TRANSITION_LOADED;
            LoadScene(mParam);
        }

        // send load callback
        private void SendCallBack()
        {
            // Every load callback calls this. Only a call that finds all bits set and no GC wait
            // moves the state to LOADING_FINISHED and raises OnEnterScene.
            if ( IsDataLoaded() && null != OnEnterScene )
            {
                // 场景进入需要等待GC
                if ( mParam.LoadingState != SCENE_LOAD_STATE.LOADING_SCENE_WAITINGFORGC )
                {
                    mParam.LoadingState = SCENE_LOAD_STATE.LOADING_FINISHED;

                    UELogMan.LogMsg("SendCallBack : " + mParam.Path + " load state: " + mParam.LoadingState, LoggerFile.LF_DEFAULT);
                    OnEnterScene();
                }
            }
        }

        private bool IsDataLoaded()
        {
            bool allLoaded = true;
            // Checks bits 0 to ALL_FLAG-1 in order and stops at the first missing one. Example: i
            // = 3 tests mask 8. The cache bit is skipped when not loading from bundles.
            for ( int i = 0; i < (int)SCENE_LOAD_FLAG.ALL_FLAG; ++i )
            {
                // not in game
                if ( !BelraVexRoot.LoadFromBundle && i == (int)SCENE_LOAD_FLAG.CACHE )
                {
                    continue;
                }

                if ( !TestFlag(mLoadFlag, i) )
                {
                    allLoaded = false;
                    break;
                }
            }

            return allLoaded;
        }

        private string GetFlagLogStr(SceneLoadFlag flag)
        {
            // Builds a log label from a load step's path. A flag without a case gives an empty
            // string.
            string logstr = string.Empty;
            switch ( flag )
            {
                case SceneLoadFlag.TLF_SCENE:               logstr = "ScenePath--" + mScenePath;                break;
                case SceneLoadFlag.TLF_HEIGHTMAP:           logstr = "HeightMapPath--" + mHeightMapPath;        break;
                case SceneLoadFlag.TLF_CONVEX:              logstr = "ConvexPath--" + mConvexPath;              break;
                case SceneLoadFlag.TLF_NAVMESH:             logstr = "NavMeshPath--" + mNavMeshPath;            break;
                case SceneLoadFlag.TLF_BEZIER:              logstr = "BezierDataPath--" + mBezierDataPath;      break;
                case SceneLoadFlag.TLF_REGION:              logstr = "RegionDataPath--" + mRegionDataPath;      break;
                case SceneLoadFlag.TLF_DYNOBJ:              logstr = "RegionDataPath--" + mDynDataPath;         break;
            }

            return logstr;
        }

        private bool TestFlag(int flag, int flagtype)
        {
            // Bit test that uses flagtype as a shift count. Example: a flagtype of 2 checks the
            // value 4.
            return ((flag & (1 << flagtype)) != 0);
        }

        internal Dictionary<uint, UEScnObject> GetScnObjDict(ScnObjType type)
        {
            int intType = (int)type;
            // A type outside 0 to Count-1, including the MAX marker itself, returns null. The
            // other two dictionary getters behave the same way.
            if ( intType < 0 || intType >= mLstObjMap.Count )
                return null;

            return mLstObjMap[intType];
        }

        internal Dictionary<uint, UETerrData> GetTerrDataDict(TERRAINDATA_TYPE type)
        {
            int intType = (int)type;
            if ( intType < 0 || intType >= mLstTerrData.Count )
                return null;

            return mLstTerrData[intType];
        }

        internal Dictionary<uint, UEScnData> GetScnDataDict(ScnDataType type)
        {
            int intType = (int)type;
            if ( intType < 0 || intType >= mLstDataMap.Count )
                return null;

            return mLstDataMap[intType];
        }

        //==============================================================================
        public bool DissolveDynBuilding(string buildname, DissolveParam param)
        {
            // The three building helpers look the building up by name. When nothing matches they
            // log and return false; otherwise they return the building's own result.
            UEScnDynBuilding dynBuilding = GetDynamicBuildingByName(buildname);
            if ( null == dynBuilding )
            {
                UELogMan.LogError("Get Dynamic building error: " + buildname, LoggerFile.LF_DEFAULT);
                return false;
            }

            return dynBuilding.DissolveDynBuild(param);
        }

        public bool FadeDynBuilding(string buildname, FadeParam param)
        {
            UEScnDynBuilding dynBuilding = GetDynamicBuildingByName(buildname);
            if ( null == dynBuilding )
            {
                UELogMan.LogError("Get Dynamic building error: " + buildname, LoggerFile.LF_DEFAULT);
                return false;
            }

            return dynBuilding.FadeDynBuild(param);
        }

        public bool PlayDynamicBuildAnim(string buildname, string animname)
        {
            UEScnDynBuilding dynBuilding = GetDynamicBuildingByName(buildname);
            if ( null == dynBuilding )
            {
                UELogMan.LogError("Get Dynamic building error: " + buildname, LoggerFile.LF_DEFAULT);
                return false;
            }

            return dynBuilding.PlayAnimation(animname);
        }

        public UEScnDynBuilding GetDynamicBuildingByName(string name)
        {
            Dictionary<uint, UEScnObject> dictObj = GetScnObjDict(ScnObjType.SOT_DYNBUILDING);
            if ( null == dictObj )
            {
                return null;
            }

            var itor = dictObj.GetEnumerator();
            while ( itor.MoveNext() )
            {
                // Case-insensitive linear scan. The first match wins, and a match that is not a
                // building returns null.
                if ( itor.Current.Value.Name.ToLower() == name.ToLower() )
                {
                    return itor.Current.Value as UEScnDynBuilding;
                }
            }

            return null;
        }

        internal UEScnObject GetScnObject(ScnObjType type, uint id)
        {
            Dictionary<uint, UEScnObject> objDict = GetScnObjDict(type);

            if ( null == objDict )
                return null;

            UEScnObject obj;
            // TryGetValue leaves obj null when the ID is absent.
            objDict.TryGetValue(id, out obj);
            return obj;
        }

        internal void RemoveScnObject(ScnObjType type, uint id)
        {
            Dictionary<uint, UEScnObject> objDict = GetScnObjDict(type);
            if ( null == objDict )
                return;

            if ( objDict.ContainsKey(id) )
            {
                // The object is unloaded before it is removed. RemoveScnData, by contrast, only
                // removes the entry.
                objDict[id].BeforeUnLoad();
                objDict[id].UnLoad();
                objDict.Remove(id);
            }
        }

        private void AddScnObject(UEScnObject obj)
        {
            if ( null == obj )
                return;

            Dictionary<uint, UEScnObject> objDict = GetScnObjDict(obj.ObjType);

            if ( null == objDict )
                return;

            // A duplicate ID is logged, and the object already stored is kept.
            if ( !objDict.ContainsKey(obj.ID) )
            {
                objDict.Add(obj.ID, obj);
            }
            else
            {
                UELogMan.LogMsg("Scene object id conflict: " + obj.ObjType + obj.ID, LoggerFile.LF_DEFAULT);
            }
        }

        private void AddScnData(UEScnData dat)
        {
            if ( null == dat )
                return;

            Dictionary<uint, UEScnData> datDict = GetScnDataDict(dat.DatType);

            if ( null == datDict )
                return;

            // As with scene objects, a duplicate ID is logged and the first record stays.
            if ( !datDict.ContainsKey(dat.ID) )
            {
                datDict.Add(dat.ID, dat);
            }
            else
            {
                UELogMan.LogMsg("Scene data id conflict: " + dat.DatType + dat.ID, LoggerFile.LF_DEFAULT);
            }
        }

        public UEScnData GetScnData(ScnDataType type, uint id)
        {
            Dictionary<uint, UEScnData> datDict = GetScnDataDict(type);

            if ( null == datDict )
                return null;

            UEScnData dat;
            datDict.TryGetValue(id, out dat);
            return dat;
        }

        internal void RemoveScnData(ScnDataType type, uint id)
        {
            Dictionary<uint, UEScnData> datDict = GetScnDataDict(type);
            if ( null == datDict )
                return;

            if ( datDict.ContainsKey(id) )
            {
                datDict.Remove(id);
            }
        }

        internal void AddTerrData(UETerrData dat)
        {
            if ( null == dat )
                return;

            Dictionary<uint, UETerrData> datDict = GetTerrDataDict(dat.TDatType);

            if ( null == datDict )
                return;

            // A duplicate terrain-record ID is logged, and the first record stays.
            if ( !datDict.ContainsKey(dat.ID) )
            {
                datDict.Add(dat.ID, dat);
            }
            else
            {
                UELogMan.LogMsg("terr data id conflict: " + dat.TDatType + dat.ID, LoggerFile.LF_DEFAULT);
            }
        }
        
        internal UETerrData GetTerrData(uint key, TERRAINDATA_TYPE type)
        {
            Dictionary<uint, UETerrData> datDict = GetTerrDataDict(type);

            if ( null == datDict )
                return null;

            UETerrData dat = null;
            datDict.TryGetValue(key, out dat);

            return dat;
        }

        internal void RemoveTerrData(TERRAINDATA_TYPE type, uint id)
        {
            Dictionary<uint, UETerrData> datDict = GetTerrDataDict(type);
            if ( null == datDict )
                return;

            if ( datDict.ContainsKey(id) )
            {
                // The record's UnLoad runs before its entry is removed.
                datDict[id].UnLoad();
                datDict.Remove(id);
            }
        }

        //========================================
        public UEEntity GetEntityByID(Int64 id)
        {
            return EntityMan.GetEntityByID( id );
        }

        public bool IsEntityInScene(Int64 id)
        {
            return EntityMan.IsEntityInContainer(id);
        }

        public float GetGroundHeight(Vector3 pos)
        {
            // Without a terrain, the input height is returned unchanged.
            float height = pos.y;
            Vector3 normal = Vector3.zero;
            if ( null != Terrain )
            {
                height = Terrain.GetPosHeight(pos, out normal);
            }

            return height;
        }

        public float GetGroundHeight(Vector3 pos, out Vector3 normal)
        {
            float height = pos.y;
            // Falls back to an up normal when there is no terrain to ask.
            normal = Vector3.up;
            if ( null != Terrain )
            {
                height = Terrain.GetPosHeight(pos, out normal);
            }

            return height;
        }

        public bool RayTraceTerrain(UERayTrace trace)
        {
            // The ray direction scaled by traceDist gives the traced segment. On a hit, the result
            // is tagged as terrain.
            if ( Terrain.RayTraceTerrain(trace.ray.origin, trace.ray.direction * (float)trace.traceDist, 1.0f, ref trace) )
            {
                trace.traceRt.hitEntity = (UInt32)UERayTraceHitType.UERTHT_TERRAIN;
                return true;
            }

            return false;
        }

        public bool RayTraceSceneObj(UERayTrace trace)
        {
            // Same segment as the terrain trace, tested against the collision manager. A hit is
            // tagged as a scene object.
            if ( CollisioinMan.RayTrace( trace.ray.origin, trace.ray.direction * (float)trace.traceDist, trace ) )
            {
                trace.traceRt.hitEntity = (UInt32)UERayTraceHitType.UERTHT_SCENE_OBJECT;
                return true;
            }

            return false;
        }

        // 添加一个物体
        public UEEntity AddEntity(string pathname)
        {
            return AddEntity<UEEntity>(pathname);
        }

        public UEActorEntity AddActor(string pathname)
        {
            return AddEntity<UEActorEntity>(pathname);
        }

        public UEEntity AddEntity()
        {
            return AddEntity<UEEntity>();
        }

        public UEActorEntity AddActor()
        {
            return AddEntity<UEActorEntity>();
        }

        public void AddEntity(UEEntity obj)
        {
            // The scene is attached to the entity before the entity is registered with EntityMan.
            obj.Scene = this;
            EntityMan.AddEntity( obj );
        }

        internal T AddEntity<T>() where T : UEEntity, new()
        {
            T obj = new T();

            AddEntity(obj);

            return obj;
        }

        internal T AddEntity<T>(string pathname) where T : UEEntity, new()
        {
            // PathName is assigned after the entity has already been registered with EntityMan.
            T obj = AddEntity<T>();

            obj.PathName = pathname;
            return obj;
        }

        // 删除一个物体
        public void DelEntity(Int64 id)
        {
            EntityMan.RemoveEntity(id);
        }

        public void DelEntity(UEEntity obj)
        {
            EntityMan.RemoveEntity(obj);
        }

        public void ResetValidDynRegion()
        {
            mDictValidDynRegion.Clear();
        }

        private bool IsDynRegionValid(uint id)
        {
            return mDictValidDynRegion.ContainsKey(id);
        }

        public void SetDynRegionValid(uint id, bool valid)
        {
            // Adding an ID that is already valid, or removing one that is absent, changes nothing.
            if ( valid )
            {
                if ( !mDictValidDynRegion.ContainsKey(id) )
                {
                    mDictValidDynRegion.Add(id, true);
                }
            }
            else
            {
                if ( mDictValidDynRegion.ContainsKey(id) )
                {
                    mDictValidDynRegion.Remove(id);
                }
            }
        }

        /// <summary>
        /// Fills lstregions with the stored regions that contain pos. A null list returns at once;
        /// otherwise the list is cleared before any lookup.
        /// </summary>
        public void BuildPosInRegions(Vector3 pos, List<UEScnDataRegion> lstregions, UEScnDataRegion.RegionEventReqCheck eventreq)
        {
            if ( null == lstregions )
            {
                return;
            }

            lstregions.Clear();

            Dictionary<uint, UEScnData> regionsdatdict = GetScnDataDict(ScnDataType.SDT_REGION);
            if ( null == regionsdatdict )
            {
                return;
            }

            var itor = regionsdatdict.GetEnumerator();
            while ( itor.MoveNext() )
            {
                UEScnDataRegion datregion = itor.Current.Value as UEScnDataRegion;
                if ( null == datregion )
                {
                    continue;
                }

                // A region with a ControllerID above 0 counts only after SetDynRegionValid has
                // marked it. A region with ControllerID 0 always counts.
                if ( datregion.ControllerID > 0 && !IsDynRegionValid(datregion.ID) )
                {
                    continue;
                }

                if ( datregion.IsPointIn(pos) )
                {
                    // eventreq is optional. When it is given, it can still reject a region that
                    // contains the point.
                    if ( null != eventreq && !eventreq(datregion) )
                    {
                        continue;
                    }

                    lstregions.Add(datregion);
                }
            }
        }

        // 场景相关辅助功能，寻路
        public bool FindStraightPath(
            IDetourSender sender,
            Vector3 start, Vector3 end, out List<Vector3> path)
        {
            int status = DetourMan.FindStraightPath(sender, start, end, out path);
            // Status 0 means success. The path is filled in by DetourMan either way.
            return status == 0;
        }
        public static UEEffect AddSceneEffect(EffectParam param)
        {
            return param.AddSceneEffect();
        }

        public static void RemoveSceneEffect(UEEffect effect)
        {
            if ( null == effect )
            {
                UELogMan.LogError("RemoveSceneEffect error: effect is null", LoggerFile.LF_DEFAULT);
                return;
            }

            // Hands the effect back to EffectMan's cache by path name and mask.
            BelraVexRoot.EffectMan.CacheEffect(effect.PathName, effect.UseMask);
        }
    }
}
