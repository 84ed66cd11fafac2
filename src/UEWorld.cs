/*
 * Manages one loaded game scene instance for the client, from setup through per-frame updates to
 * teardown. Init looks up the instance config, registers AfterLoad as the engine's scene-entered
 * callback and creates the per-type object managers; LoadWorld then asks the engine scene to load,
 * and AfterLoad marks the world loaded and sets up music, shadows and task UI. Once loaded, Tick
 * runs two timed region checks: a quick diff of entered and left regions that fires region events
 * and updates the task notification dialog, and a slower recheck of tasks in the current regions.
 * After each region check Tick updates the managers and the shadow manager. Release reverses the
 * setup and unloads the scene in the same mode LoadWorld used. The class also forwards ground
 * height, object lookup, ray tracing, camera look-at, dynamic building and debug requests to the
 * engine scene or the managers.
 */
using UnityEngine;
using System.Collections.Generic;
using UEPlatform;

public class UEWorld
{
    public LineRenderer lineRender = null;
    #region 成员变量
    private UEGameRun mGameRun;
    /// <summary>
    /// Holds -1 from the constructor until Init runs; TickRegionInfo compares it with each task
    /// zone's mapID to decide whether the zone is on this map.
    /// </summary>
    public int InstanceID { get; set; }
    /// <summary>
    /// Stays null if the instance config is missing or has no entry for the id; Init then returns
    /// false and LoadWorld refuses to load.
    /// </summary>
    public InstanceInfo InstInfo { get; private set; }
    /// <summary>
    /// Only the constructor sets this false and only AfterLoad sets it true, so Tick does nothing
    /// until the engine reports the scene entered, and a second LoadWorld on the same object is
    /// rejected.
    /// </summary>
    public    bool      WorldLoaded{get;private set; }
    private WorldType   mWorldType; 
    private uint        mBornStamp;                         // 新物件加入世界时的计数器，用来区分新旧物件
    private BelraVex.UEScene mScene;

    /// <summary>
    /// Regions the host player, or the camera when there is no host, was in at the last quick
    /// check; IsInRegion, IsInLeagueWarRegion and Release all read this list.
    /// </summary>
    private List<BelraVex.UEScnDataRegion> mCurInRegions                = new List<BelraVex.UEScnDataRegion>();
    private List<BelraVex.UEScnDataRegion> mNewInRegions                = new List<BelraVex.UEScnDataRegion>();//引擎抛出的可能为NULL，逻辑层处理bug
    private List<BelraVex.UEScnDataRegion> mTmpEnterRegions             = new List<BelraVex.UEScnDataRegion>();//只临时存一下，必须每次Clear，重复利用
    /// <summary>
    /// Scratch list paired with mTmpEnterRegions: CalcCurRegionDiff clears and fills both, and
    /// TickRegionInfo consumes them in the same call.
    /// </summary>
    private List<BelraVex.UEScnDataRegion> mTmpLeaveRegions             = new List<BelraVex.UEScnDataRegion>();
    /// <summary>
    /// The quick counter drives the region diff and the task zone checks; the slow counter reruns
    /// the enter-task check on the regions already current.
    /// </summary>
    private UECounter                      mCntRegionQuickCheck         = null;
    private UECounter                      mCntRegionSlowCheck          = null;

    /// <summary>
    /// Runs the events attached to regions and supplies the CheckRegionEventReq filter used when
    /// the scene builds the region list.
    /// </summary>
    private UEWorldEvent mWorldEventHandler;

    /// <summary>
    /// Bit set indexed by DEBUG_FLAG values; the debug methods toggle single bits and Tick reads
    /// the HEIGHT_MAP bit.
    /// </summary>
    private int _IsDebug = 0;
    #endregion
    /// <summary>
    /// Stamped at the start of LoadWorld so AfterLoad can log how long the load took.
    /// </summary>
    private float mLoadTime = 0f;

    //场景物件管理器
    protected UEManager[] mLstManagers = null;
    public Dictionary<int, int> sceneVarInfo = new Dictionary<int, int>();//关卡计数器，客户端关卡控制和服务端同步用
    /// <summary>
    /// Created once in the constructor; AfterLoad calls its OnEnterScene and Release calls its
    /// OnLeaveScene.
    /// </summary>
    private ShadowManager mShadowManager = null;
    public enum WorldType{Scene,Teaser,};
    // Instance ids of the scenes named in code: the login scene and the town (the capital city).
    public enum SCENEID { LOGIN = UEConfig.LOGIN_INSTANCE_ID, OUTTOWN = UEConfig.CAPITAL_CITY_ID };
    public UEWorld(WorldType worldType,UEGameRun gameRun)
    {
        mWorldType = worldType; 
        mGameRun = gameRun;
        
        // One slot per manager type; every slot stays null until Init calls CreateManagers, and
        // ReleaseManagers nulls them again.
        mLstManagers    = new UEManager[(int)UEManager.MAN_TYPE.ID.NUM];
        mCntRegionQuickCheck   = new UECounter();
        // Periods are in the same units as the deltime passed to Tick, so the slow check (3000)
        // fires about once for every three quick checks (1000).
        mCntRegionQuickCheck.period = 1000;
        mCntRegionQuickCheck.Reset(false);
        mCntRegionSlowCheck = new UECounter();
        mCntRegionSlowCheck.period = 3000;
        mCntRegionSlowCheck.Reset(false);
        mCurInRegions.Clear();
        mNewInRegions.Clear();
        mWorldEventHandler = new UEWorldEvent(this);
        
        mShadowManager = new ShadowManager();
        // -1 marks a world that has not been through Init yet.
        InstanceID = -1;
        WorldLoaded = false;
    }

    #region Get管理器引用、管理UE物件生命周期
    // 获取一个递增的戳，用于区分每个场景物件的差别
    public uint GetBornStamp()
    {
        // Post-increment returns the current value and then advances it, so the first call returns
        // 0, the next 1; after uint.MaxValue it wraps back to 0.
        return mBornStamp++;
    }
    public BelraVex.UECollideHMap GetCollideHMap()
    {
        // mScene is assigned only in LoadWorld, so before loading there is no collide map.
        if (this.mScene == null)
            return null;

        return this.mScene.Terrain.CollideHMap;
    }

    public BelraVex.UEDebugRender DebugRect { get; set; }
    #endregion

    #region 地图元素导入、导出、保存、销毁
    public bool Init(int instid)
    {
        InstanceID = instid;
        var instConf = UEGlobal.GetInsanceConf();
        // A missing instance config is treated the same as a missing instance entry: InstInfo
        // stays null and Init fails.
        this.InstInfo = instConf != null ? instConf.GetInstanceInfo(InstanceID) : null;
        if (InstInfo == null)		 
			return false;
        // The callback slot lives on the shared root scene, so the engine calls AfterLoad on
        // whichever world registered last; Release clears it.
        BelraVex.BelraVexRoot.Scene.OnEnterScene = () => AfterLoad();
        // Managers exist from Init on, before the scene is loaded, but Tick does not update them
        // until WorldLoaded is true.
        CreateManagers();

        return true;
    }

    public bool LoadWorld(bool resetdata)
    {
        if (WorldLoaded)
        {
            BelraVex.UELogMan.LogError("scene couldn't be loaded twice!");
            return false;
        }

        // Guards against LoadWorld being called without a successful Init.
        if (InstInfo == null)
        {
            return false;
        }

        mLoadTime = Time.realtimeSinceStartup;
        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            BelraVex.UELogMan.LogMsg("begin LoadWorld: " + this.InstInfo.Path + " time: " + Time.realtimeSinceStartup);
        }

        // Takes the shared engine scene here; every later scene query in this class is skipped
        // while it is null.
        this.mScene = BelraVex.BelraVexRoot.Scene;

        if (UEGlobal.GetGame() != null)
        {
            // Ping calculation is switched off for the duration of the load; AfterLoad switches it
            // back on.
            UEGlobal.GetGame().LocalInfo.SetCalocPingState(false);
        }

        BelraVex.ScnLoadParam scnParam = new BelraVex.ScnLoadParam(this.InstInfo.Path);
        scnParam.DataSet = this.InstInfo.DataSet;
        // Garbage collection during the load is skipped only when the load type is FIRST_LOGIN.
        scnParam.SkipGC  = UEGlobal.GetGame().LoadType == UEGame.LOADING_TYPE.FIRST_LOGIN;
        // resetdata picks the engine load path, and Release must be given the same flag so the
        // matching unload path runs.
        if (resetdata)
        {
            this.mScene.LoadScnDataAndCache(scnParam);
        }
        else
        {
            this.mScene.LoadScene(scnParam);
        }

        return true;
    }

    public void Release(bool resetdata)
    {
        // Teardown order: shadows leave first, then once-per-world event records are reset, then
        // the managers are released, and only then are leave events fired for the regions still
        // current.
        if (mShadowManager != null)
            mShadowManager.OnLeaveScene();

        if (UEGlobal.GetChaorsWarMan() != null)
            UEGlobal.GetChaorsWarMan().DestorylineRender();
  
        RegionEventOnLeave();

        ReleaseManagers();

        // Fires the leave events and task removals for every region the player was still in, as if
        // the player had walked out of them.
        LeaveRegions(this.mCurInRegions);

        //场景加载回调释放
        BelraVex.BelraVexRoot.Scene.OnEnterScene = null;       

        // The cache is cleared when the game load type is START_GAME, or, for a resetdata unload,
        // also when the resource loading level is AFTER_ALL; for example, a resetdata unload at
        // AFTER_ALL clears it under any load type.
        var isclearcache = (UEGlobal.GetGame().LoadType == UEGame.LOADING_TYPE.START_GAME ? true : false);
        if (resetdata)
        {
            var RELoadLevel = UEMainFrame.GetResourceLoadLevel();
            if (RELoadLevel == BelraVex.RESOURCE_LOADING_LEVEL.AFTER_ALL)
            {
                isclearcache = true;
            }
            BelraVex.BelraVexRoot.Scene.UnLoadSceneSimple(isclearcache);
        }
        else
        {
            BelraVex.BelraVexRoot.Scene.UnLoadScene(isclearcache);
        }
    }

    /// <summary>
    /// Runs as the engine's OnEnterScene callback registered in Init, completing the load that
    /// LoadWorld started.
    /// </summary>
    public void AfterLoad()
    {
        BelraVex.UELogMan.LogWarning("ueworld afterload");
        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            // Logs the time elapsed since the start stamp taken in LoadWorld.
            BelraVex.UELogMan.LogMsg("after LoadWorld: " + this.InstInfo.Path + " cost time: " + (Time.realtimeSinceStartup - mLoadTime));
        }
        
        var imageEffect = UEGlobal.GetCurImageEffect();
        if (imageEffect != null)
        {
            imageEffect.ResetAllEffect();
        }
        // Setting this is what lets Tick start running region checks and manager updates.
        WorldLoaded = true;

        UEGlobal.GetGame().OnLoadingFinished();

        InitEnvironment();
        if (mShadowManager != null)
        {
            mShadowManager.LoadShadowMaterial();
            // Shadow rotation and enable state come from the instance config of the map just
            // loaded.
            mShadowManager.OnEnterScene(this.InstInfo.shadowRotationX, this.InstInfo.shadowRotationY, this.InstInfo.shadowEnable);
        }
        DlgMainTask mainTask = UEGlobal.GetUIMan().GetDialog<DlgMainTask>();
        if(mainTask)
        {
            // The main task dialog is notified only if it is already open; it is not opened here.
            mainTask.OnWorldChanged();
        }

        if (UEGlobal.GetGame() != null)
        {
            // Re-enables the ping calculation that LoadWorld switched off.
            UEGlobal.GetGame().LocalInfo.SetCalocPingState(true);
        }
    }

    /// <summary>
    /// Resets both region timers with the full flag; the slow timer is reset through
    /// ResetRegionSlowCheck so callers can also reset it alone.
    /// </summary>
    public void ResetRegionCheckCnt()
    {
        if (mCntRegionQuickCheck != null)
        {
            mCntRegionQuickCheck.Reset(true);
        }
        ResetRegionSlowCheck(true);
    }

    public void ResetRegionSlowCheck(bool isFull)
    {
        if (mCntRegionSlowCheck != null)
        {
            mCntRegionSlowCheck.Reset(isFull);
        }
    }

    private void InitEnvironment()
    {
        // Background music comes from the instance config, passed with 0 for both transition
        // times.
        if (this.InstInfo != null)
        {
            BelraVex.BelraVexRoot.SoundMan.PlayBackGroundSound(this.InstInfo.BackMusic, 0f, 0f);
        }
    }
    #endregion

    #region 碰撞区域监测查询以及回调处理

    // 定时检查当前世界坐标处于哪个区域中
    //==> 每次检查的周期不同
    public void TickRegionInfo(uint deltime)
    {
        // No region work is done until the world event records report their data ready; the timers
        // do not advance meanwhile.
        if (!UEWorldEvent.EventRecord.DataReady)
            return;
        // Each tick adds deltime to the counter; when IncCounter returns true the counter is reset
        // and the current regions are rechecked for receivable tasks.
        if (this.mCntRegionSlowCheck.IncCounter(deltime))
        {
            this.mCntRegionSlowCheck.Reset(false);
            EnterRegionTaskCheck(this.mCurInRegions);
        }
        
        if(this.mCntRegionQuickCheck.IncCounter(deltime))
        {
            this.mCntRegionQuickCheck.Reset(false);

            UETaskMan man = UEGlobal.GetTaskMan();
            UEHostTask hostMan = UEGlobal.GetHostTaskMan();
            // Only when the set of regions changed are leave and enter handled, and leave always
            // runs before enter so leave events fire before the enter events of the same step.
            if (this.CalcCurRegionDiff(mTmpEnterRegions, mTmpLeaveRegions))
            {
                this.LeaveRegions(this.mTmpLeaveRegions);
                this.LeaveRegionsTaskCheck(this.mTmpLeaveRegions);
                this.EnterRegions(this.mTmpEnterRegions);
                this.EnterRegionTaskCheck(this.mTmpEnterRegions);
            }

            if(man != null)
            {
                UEHostPlayer player = UEGlobal.GetHostPlayer();
                DlgNewTaskNotify moveDialog = UEGlobal.GetUIMan().GetDialog<DlgNewTaskNotify>();
                if (player != null)
                {
                    // Every task zone with a valid map is checked against the host player's
                    // position: off this map or outside the radius removes the task from the
                    // dialog, inside the radius adds it if the task can be received.
                    foreach (var zonePair in man._zoneRequestTaskData)
                    {
                        UETaskDef.UETask.MapZone zone = zonePair.Key;

                        if (zone.isValidMap)
                        {
                            if (this.InstanceID == zone.mapID)
                            {
                                // Compares squared horizontal distance with the squared radius;
                                // for a radius of 5, a player 3 and 4 units off on the two
                                // horizontal axes gives 25, which is not greater than 25, so the
                                // player counts as inside.
                                if (BelraVex.UEMathUtil.SqrMagnitudeH(player.GetPos() - zone.pos.pos) > zone.radius * zone.radius)
                                {
                                    if (moveDialog != null)
                                    {
                                        moveDialog.RemoveNewTask(zonePair.Value);
                                    }
                                }
                                else if (hostMan.CheckCanReceiveTaskMannually(zonePair.Value, false))
                                {
                                    // The dialog is opened only when a task is actually added;
                                    // removals just use the dialog if it is already open.
                                    if (moveDialog == null)
                                    {
                                        moveDialog = UEGlobal.GetUIMan().OpenDialog<DlgNewTaskNotify>(false);
                                    }
                                    if (moveDialog != null)
                                    {
                                        moveDialog.AddNewTask(zonePair.Value);
                                    }
                                }
                            }
                            else
                            {
                                if (moveDialog != null)
                                {
                                    moveDialog.RemoveNewTask(zonePair.Value);
                                }
                            }
                        }
                    }
                }             
            }            
        }
        
    }

    // 跟玩家身份绑定的区域，需要重新拉取数据设置
    // 目前只有交易类型（竞标会、宴会）
    public void ResetDynRegionInfo()
    {
        if (this.mScene != null)
        {
            // Forwards to the scene; does nothing before LoadWorld has assigned mScene.
            this.mScene.ResetValidDynRegion();
        }
    }

    public void SetDynRegionValid(uint region, bool valid)
    {
        if (this.mScene != null)
        {
            this.mScene.SetDynRegionValid(region, valid);
        }
    }
    // 1.检查当前世界坐标和 mCurInRegions 中所有区域的有效性；
    // 2.找出新进入的区域，离开的区域，放入两个列表中
    private bool CalcCurRegionDiff(List<BelraVex.UEScnDataRegion> enter, List<BelraVex.UEScnDataRegion> leave)
    {
        // Both output lists are cleared first, so they only ever hold the result of this call.
        enter.Clear();
        leave.Clear();

        bool bNewRegion = false;
        Vector3 playerPos = UEGlobal.INVALID_POS;

        if (UEGlobal.GetHostPlayer() != null)
        {
            playerPos = UEGlobal.GetHostPlayer().GetPos();
        }
        else
        {
            // Without a host player the camera's main position stands in for the player position.
            playerPos = UEGlobal.GetCamera().MainPosition;
        }

        // An invalid position empties the current regions without producing leave entries, so no
        // leave events fire for them.
        if (playerPos == UEGlobal.INVALID_POS)
        {
            this.mCurInRegions.Clear();
            return false;
        }

        if (this.mScene != null && this.mWorldEventHandler != null)
        {
            // The scene fills mNewInRegions with the regions containing the position, filtered by
            // the world event handler's requirement check.
            this.mScene.BuildPosInRegions(playerPos, this.mNewInRegions, this.mWorldEventHandler.CheckRegionEventReq);
        }

        // Three cases: nothing found now means all current regions are left; nothing current means
        // all found regions are entered; otherwise the two lists are compared by region ID.
        if (this.mNewInRegions == null || this.mNewInRegions.Count == 0)
        {
            if (this.mCurInRegions.Count > 0)
            {
                leave.AddRange(this.mCurInRegions);
                bNewRegion = true;
            }
        }
        else if (this.mCurInRegions.Count == 0)
        {
            enter.AddRange(this.mNewInRegions);
            bNewRegion = true;
        }
        else
        {
            // Example: current {A, B} and found {B, C} give leave {A} and enter {C}, and the
            // current list then becomes {B, C}; null entries never match anything.
            for (int i = 0; i < this.mCurInRegions.Count; i++)
            {
                //第一次普通进入（0->1）的的检查都要清空
                if (this.mNewInRegions.Find(rg => rg != null && this.mCurInRegions[i] != null && rg.ID == this.mCurInRegions[i].ID) == null)
                {
                    leave.Add(this.mCurInRegions[i]);
                    bNewRegion = true;
                }
            }

            for (int i = 0; i < this.mNewInRegions.Count; i++)
            {               
                //第一次普通进入（0->1）
                if (this.mCurInRegions.Find(rg => rg != null && this.mNewInRegions[i] != null && rg.ID == this.mNewInRegions[i].ID) == null)
                {
                    enter.Add(this.mNewInRegions[i]);
                    bNewRegion = true;
                }
            }
        }

        // The current list is replaced only when something changed, so an unchanged position
        // leaves it and its order untouched.
        if (bNewRegion)
        {
            this.mCurInRegions.Clear();
            if (this.mNewInRegions != null)
            {
                this.mCurInRegions.AddRange(this.mNewInRegions);
            }
        }

        return bNewRegion;
    }

    /// <summary>
    /// For each left region: runs its leave events, removes its requested tasks from the
    /// notification dialog, and tells the league activity manager when leaving a union war or
    /// dinner region.
    /// </summary>
    private void LeaveRegions(List<BelraVex.UEScnDataRegion> LeaveRegions)
    {
        UETaskMan man = UEGlobal.GetTaskMan();
        UEHostTask hostMan = UEGlobal.GetHostTaskMan();
        for( int i = 0;i<LeaveRegions.Count;i++)
        {
            if (LeaveRegions[i] == null)
                continue;
            //执行Region事件
            var events = LeaveRegions[i].LstLeaveRegionEvent;
            uint regID = LeaveRegions[i].ID;
            if (events != null)
            {
                for (int j = 0; j < events.Count; j++)
                {
                    mWorldEventHandler.ExcuteRegionEvent(events[j], regID);
                }
            }
            if(man != null && hostMan != null)
            {
                // Task removal needs both the task manager and the host task manager to exist; the
                // dialog is only touched if already open.
                List<uint> taskList = man.GetRegionRequestTask(LeaveRegions[i].ID);
                if (taskList != null)
                {
                    for (int j = 0; j < taskList.Count; j++)
                    {
                        DlgNewTaskNotify moveDialog = UEGlobal.GetUIMan().GetDialog<DlgNewTaskNotify>();
                        if (moveDialog != null)
                        {
                            moveDialog.RemoveNewTask(taskList[j]);
                        }
                    }
                }
            }
            if (LeaveRegions[i].RegionPKType == BelraVex.REGION_PKTYPE.TRADE_UNIONS)
            {
                LEAGUE_ACTIVITY_CONFIG config = UEDataUtil.GetLeagueActivityConfig();
                if (config != null)
                {
                    // For a union war region the dialog is opened if needed so the configured
                    // free-war buff task can be removed from it.
                    DlgNewTaskNotify moveDialog = UEGlobal.GetUIMan().OpenDialog<DlgNewTaskNotify>(false);
                    if (moveDialog != null)
                    {
                        moveDialog.RemoveNewTask((uint)config.freewar_buff_task_id);
                    }
                }

                if (UEGlobal.GetLeagueActivityMan() != null)
                {
                    UEGlobal.GetLeagueActivityMan().OnLeaveLeagueRegion(UELeagueActivityMan.LeagueActivityType.War);
                }
            }
            else if (LeaveRegions[i].RegionPKType == BelraVex.REGION_PKTYPE.TRADE_DINNER)
            {
                if (UEGlobal.GetLeagueActivityMan() != null)
                {
                    UEGlobal.GetLeagueActivityMan().OnLeaveLeagueRegion(UELeagueActivityMan.LeagueActivityType.Dinner);
                }
            }
        }
    }

    /// <summary>
    /// Does the same task removal as LeaveRegions without running events; TickRegionInfo calls both
    /// for the same list, so the removal runs twice per left region.
    /// </summary>
    private void LeaveRegionsTaskCheck(List<BelraVex.UEScnDataRegion> LeaveRegions)
    {
        UETaskMan man = UEGlobal.GetTaskMan();
        UEHostTask hostMan = UEGlobal.GetHostTaskMan();
        for( int i = 0;i<LeaveRegions.Count;i++)
        {
            if (LeaveRegions[i] == null)
                continue;
            
            if(man != null && hostMan != null)
            {
                List<uint> taskList = man.GetRegionRequestTask(LeaveRegions[i].ID);
                if (taskList != null)
                {
                    for (int j = 0; j < taskList.Count; j++)
                    {
                        DlgNewTaskNotify moveDialog = UEGlobal.GetUIMan().GetDialog<DlgNewTaskNotify>();
                        if (moveDialog != null)
                        {
                            moveDialog.RemoveNewTask(taskList[j]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each entered region: runs its enter events and tells the league activity manager about
    /// entering a union war or dinner region; task notifications are handled separately by
    /// EnterRegionTaskCheck.
    /// </summary>
    private void EnterRegions(List<BelraVex.UEScnDataRegion> EnterRegions)
    {
        

        for (int i = 0; i < EnterRegions.Count; i++)
        {
            if (EnterRegions[i] == null)
                continue;

            //执行Region事件
            var events = EnterRegions[i].LstEnterRegionEvent;
            uint regID = EnterRegions[i].ID;
            if (events != null)
            {
                for (int j = 0; j < events.Count; j++)
                {
                    mWorldEventHandler.ExcuteRegionEvent(events[j], regID);
                }
            }

            if (EnterRegions[i].RegionPKType == BelraVex.REGION_PKTYPE.TRADE_UNIONS)
            {
                // Entering a union war region also checks whether the league war task can now be
                // received.
                UEPlayerUtil.CheckCanReceiveLeagueWarTask();
                if (UEGlobal.GetLeagueActivityMan() != null)
                {
                    UEGlobal.GetLeagueActivityMan().OnEnterLeagueRegion(UELeagueActivityMan.LeagueActivityType.War); 
                }
            }
            else if (EnterRegions[i].RegionPKType == BelraVex.REGION_PKTYPE.TRADE_DINNER)
            {
                if (UEGlobal.GetLeagueActivityMan() != null)
                {
                    UEGlobal.GetLeagueActivityMan().OnEnterLeagueRegion(UELeagueActivityMan.LeagueActivityType.Dinner); 
                }
            }
        }
    }

    /// <summary>
    /// Adds every task requested by the given regions that the host can receive manually, opening
    /// the notification dialog as needed; the slow timer calls it on the current regions so tasks
    /// that become receivable later still appear.
    /// </summary>
    private void EnterRegionTaskCheck(List<BelraVex.UEScnDataRegion> EnterRegions)
    {
        

        UETaskMan man = UEGlobal.GetTaskMan();
        UEHostTask hostMan = UEGlobal.GetHostTaskMan();

        for( int i = 0;i<EnterRegions.Count;i++)
        {
            if (EnterRegions[i] == null)
                continue;
            
            if(man != null && hostMan != null)
            {
                List<uint> taskList = man.GetRegionRequestTask(EnterRegions[i].ID);
                if(taskList != null)
                {
                    for (int j = 0; j < taskList.Count; j++)
                    {
                        if (hostMan.CheckCanReceiveTaskMannually(taskList[j], false))
                        {
                            DlgNewTaskNotify moveDialog = UEGlobal.GetUIMan().OpenDialog<DlgNewTaskNotify>(false);
                            if (moveDialog != null)
                            {
                                moveDialog.AddNewTask(taskList[j]);
                            }
                        }
                    }
                }
            }
        }

    }

    // 每次场景物件都会Enter/Leave，强制离开区域
    private void RegionEventOnLeave()
    {
        // Clears the once-per-world event records so those events can fire again in the next
        // world.
        UEWorldEvent.EventRecord.ResetWorldOnceEventRecords();
    }
    #endregion

    //更新
    public void Tick(uint deltime)
    {
        // Nothing runs until AfterLoad has marked the world loaded.
        if (!WorldLoaded)
            return;

        TickRegionInfo(deltime);
        // Slots nulled by ReleaseManagers are skipped.
        for (int i = 0; i < this.mLstManagers.Length; i++)
        {
            if (this.mLstManagers[i] != null)
            {
                mLstManagers[i].Tick(deltime);
            }             
        }

        if (mShadowManager != null)
            mShadowManager.Tick();

        // Height-map debugging, toggled by DebugTerrainColliderLine, redraws collider lines around
        // the host player each tick.
        if (BelraVex.UEDebugRender.IsDebug(_IsDebug, BelraVex.DEBUG_FLAG.HEIGHT_MAP))
        {
            if (this.mScene != null && this.mScene.Terrain != null && UEGlobal.GetHostPlayer() != null)
            {
                this.mScene.Terrain.DebugColliderLine(true, UEGlobal.GetHostPlayer().GetPos());
            }
        }

        //调整矩形尺寸的时候用
        if (this.DebugRect != null)
        {
            this.DebugRect.Update();
        }
    }
    /// <summary>
    /// Without a scene the input height is returned unchanged.
    /// </summary>
    public float GetGroundHeight(Vector3 pos)
    {
        if (this.mScene != null)
        {
            return this.mScene.GetGroundHeight(pos);
        }
        return pos.y;
    }
    public float GetGroundHeight(Vector3 pos, out Vector3 normal)
    {
        if (this.mScene != null)
            return this.mScene.GetGroundHeight(pos, out normal);

        // Without a scene the normal defaults to straight up and the height to the input height.
        normal = Vector3.up;
        return pos.y;
    }
    public void GetWaterHeight(Vector3 pos, out float height)
    {
        // Water height is always reported as 0 regardless of position.
        height = 0;
    }

    /// <summary>
    /// With water height fixed at 0, any position with y at or below 0 counts as under water.
    /// </summary>
    public bool IsUnderWater(Vector3 pos)
    {
        float fwaterH = 0f;
        GetWaterHeight(pos, out fwaterH);
        if (fwaterH >= pos.y)
        {
            return true;
        }

        return false;
    }

    public UEObject GetObject(long idObj, uint bornStamp = 0, bool onlyAlive = false)
    {
        // Zero and negative ids never resolve to an object.
        if (idObj <= 0)
            return null;

        UEObject obj = null;

        // The id itself encodes the object kind; an id matching none of the four kinds returns
        // null. onlyAlive is only passed on for NPC and player lookups.
        if (UENetDef.IsNPCID(idObj))
        {
            obj = UEGlobal.GetNPC(idObj, bornStamp, onlyAlive);
        }
        else if (UENetDef.IsPlayerID(idObj))
        {
            obj = UEGlobal.GetPlayer(idObj, bornStamp, onlyAlive);
        }
        else if (UENetDef.IsMatterID(idObj))
        {
            obj = UEGlobal.GetMatter(idObj, bornStamp);
        }
        else if (UENetDef.IsSubObjID(idObj))
        {
            obj = UEGlobal.GetSubObj(idObj, bornStamp);
        }
 
        return obj;
    }

    public bool RayTrace(BelraVex.UERayTrace trace, uint purpose)
    {
        // Each purpose sets which world parts to test and which manager types to include; a
        // purpose not listed leaves both masks 0, so nothing is tested and the result is false.
        uint terrainStuffMask = 0;
        uint objManMask = 0;
        bool bhit = false;

        if (this.mScene == null)
        {
            return bhit;
        }

        switch (purpose)
        {
            case (uint)BelraVex.RayTracePurpose.TRIGGER_MOUSE_CLICK:
                terrainStuffMask = (uint)BelraVex.RAYTRACE_STUFF.TERRAIN
                                 | (uint)BelraVex.RAYTRACE_STUFF.UE_OBJ_IN_MANAGERS;

                objManMask = UEManager.MAN_TYPE.GetTypeMask((int)UEManager.MAN_TYPE.ID.MAN_PLAYER)
                           | UEManager.MAN_TYPE.GetTypeMask((int)UEManager.MAN_TYPE.ID.MAN_NPC)
                           | UEManager.MAN_TYPE.GetTypeMask((int)UEManager.MAN_TYPE.ID.MAN_MATTER);
                
                break;

            case (uint)BelraVex.RayTracePurpose.GET_INVISIBLE_BRUSH_NAME:
                terrainStuffMask = (uint)BelraVex.RAYTRACE_STUFF.TERRAIN
                                 | (uint)BelraVex.RAYTRACE_STUFF.SCENE_OBJ;

                objManMask = UEManager.MAN_TYPE.GetTypeMask((int)UEManager.MAN_TYPE.ID.MAN_MATTER);

                break;
        }

        // Hits are combined with |=, so every enabled test runs even after an earlier one has hit.
        if ((terrainStuffMask & (uint)BelraVex.RAYTRACE_STUFF.TERRAIN) != 0)
            bhit |= this.mScene.RayTraceTerrain(trace);

        if ((terrainStuffMask & (uint)BelraVex.RAYTRACE_STUFF.SCENE_OBJ) != 0)
            bhit |= this.mScene.RayTraceSceneObj(trace);

        if ((terrainStuffMask & (uint)BelraVex.RAYTRACE_STUFF.UE_OBJ_IN_MANAGERS) != 0)
            bhit |= this.RayTraceInManagers(trace, objManMask);

        return bhit;
    }

    #region RayTrace
    /// <summary>
    /// Asks every manager whose type bit is set in manMask to trace the ray and returns true if any
    /// of them hit; all selected managers are asked.
    /// </summary>
    protected bool RayTraceInManagers(BelraVex.UERayTrace traceInfo, uint manMask)
    {
        bool bhit = false;

        for (int i = 0; i < (int)UEManager.MAN_TYPE.ID.NUM; i++)
        {
            if ((UEManager.MAN_TYPE.GetTypeMask(i) & manMask) > 0)
            {
                UEManager man = this.GetManager(i);
                if (man != null && man.RayTrace(traceInfo))
                    bhit = true;
            }
        }

        return bhit;
    }
    #endregion

    /// <summary>
    /// Looks the object up by template id through the NPC manager only.
    /// </summary>
    public UEObject GetUEObjByTid(uint tid)
    {
        UENPCMan man = GetNPCMan();
        return man.GetNPCByTid(tid);
    }

    //获取指定管理器引用
    public UEPlayerMan GetPlayerMan()
    {
        // Reads slot 0 and returns it only if it is a UEPlayerMan, otherwise null; the getters
        // below do the same for slots 1 to 4 with their own types.
        return (this.mLstManagers[0] as UEPlayerMan);
    }

    public UENPCMan GetNPCMan()
    {
        return (this.mLstManagers[1] as UENPCMan);
    }

    public UEMatterMan GetMatterMan()
    {
        return (this.mLstManagers[2] as UEMatterMan);
    }

    public UESubObjMan GetSubObjMan()
    {
        return (this.mLstManagers[3] as UESubObjMan);
    }

    public UEWeddingCarMan GetWeddingCarMan()
    {
        return (this.mLstManagers[4] as UEWeddingCarMan);
    }

    //创建管理器，根据需要创建多个，如玩家管理器、NPC、物体管理等，每个WorldScene里都单独创建管理对象
    void CreateManagers()
    {
        //玩家管理器
        mLstManagers[(int)UEManager.MAN_TYPE.ID.MAN_PLAYER] = new UEPlayerMan(this);

        //NPC管理器
        mLstManagers[(int)UEManager.MAN_TYPE.ID.MAN_NPC] = new UENPCMan(this);

        //物件
        this.mLstManagers[(int)UEManager.MAN_TYPE.ID.MAN_SUBOBJ] = new UESubObjMan(this);

        //特殊物件管理器
        this.mLstManagers[(int)UEManager.MAN_TYPE.ID.MAN_MATTER] = new UEMatterMan(this);

        //婚车管理器
        this.mLstManagers[(int)UEManager.MAN_TYPE.ID.MAN_WEDDING_CAR] = new UEWeddingCarMan(this);
    }

    /// <summary>
    /// Each manager is told it is leaving the world and its slot is cleared, so later Tick calls
    /// skip it and GetManager returns null until Init creates new ones.
    /// </summary>
    void ReleaseManagers()
    {
        for (int i = 0; i < (int)UEManager.MAN_TYPE.ID.NUM; i++)
        {
            if (this.mLstManagers[i] != null)
            {
                this.mLstManagers[i].OnLeaveWorld();
                this.mLstManagers[i] = null;
            }
        }
    }
    //跳图后重置Manager数据
    public void ResetManagers()
    {
        // All managers leave before any of them re-enter, so no manager re-enters while another
        // still holds data from the old map.
        for (int i = 0; i < (int)UEManager.MAN_TYPE.ID.NUM; i++)
        {
            if (this.mLstManagers[i] != null)
            {
                this.mLstManagers[i].OnLeaveWorld();
            }
        }

        for (int i = 0; i < (int)UEManager.MAN_TYPE.ID.NUM; i++)
        {
            if (this.mLstManagers[i] != null)
            {
                this.mLstManagers[i].OnEnterWorld(this);
            }
        }
    }
    //根据索引查询管理器
    public UEManager GetManager(int n)
    {
        // Indices outside 0 to NUM-1 return null instead of throwing.
        return (n >= 0 && n < (int)UEManager.MAN_TYPE.ID.NUM) ? this.mLstManagers[n] : null;
    }



    //////////////////////Scene API///////////////////////////////
    public List<Vector3> GetPathListBetweenTwoPosForHost(Vector3 toPos)
    {
        List<Vector3> result = new List<Vector3>();

        // Without a scene the result is an empty list, not null.
        if (mScene == null)
            return result;

        Vector3 posPlayer = UEGlobal.GetHostPlayer().GetPos();
        // The list created above is replaced by the one the scene returns through the out
        // parameter.
        mScene.FindStraightPath(UEGlobal.GetHostPlayer().PlayerEntity, posPlayer, toPos, out result);

        return result;
    }

    public void AddShadowCaster(UEObject caster)
    {
        if (mShadowManager != null)
            mShadowManager.AddShadowCaster(caster);
    }
    #region Graphics API
    public bool CameraLookAt(uint tid, Vector3 pos, string buildname, float timesec = 1)
    {
        // A duration of 0 is replaced with 9000000 seconds.
        if (timesec == 0)
        {
            timesec = 9000000;
        }

        // Target priority: a nonzero template id first, then a valid position, and only then the
        // named dynamic building.
        if (tid != 0)
        {
            return LookAtTIDObject(tid, timesec);
        }
        
        if (pos != UEGlobal.INVALID_POS)
        {
            return LookAtPos(pos, timesec);
        }
        
        return LookAtDynamicBuilding(buildname, timesec);
    }

    protected bool LookAtDynamicBuilding(string buildname, float timesec)
    {
        // Fails only when there is no scene or no name; the lock is applied only when the
        // building, its look-at transform and the game camera controller all exist.
        if (mScene == null || string.IsNullOrEmpty(buildname))
            return false;

        BelraVex.UEScnDynBuilding buildObj = mScene.GetDynamicBuildingByName(buildname);
        if (buildObj != null)
        {
            Transform playerTransform = buildObj.GetLookAtTrans();
            if (playerTransform != null)
            {
                UEGameCamCtrl camGame = UEGlobal.GetGameRun().CamCtrlMan.GetGameCamCtrl();
                if (camGame != null)
                {
                    camGame.LockFaceToPos((uint)(timesec * 1000), playerTransform.position, null);
                }
            }
        }
        // Returns true even when no building or camera controller was found.
        return true;
    }

    protected bool LookAtTIDObject(uint tid, float timesec)
    {
        DATA_TYPE dt;
        UEObject ueObj = null;
        // The template id's config data type decides the search: NPC and monster configs search
        // NPCs, mine configs search mines, and any other type finds nothing.
        DATA_BASE data = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt);
        if (dt == DATA_TYPE.DT_NPC_CONFIG || dt == DATA_TYPE.DT_MONSTER_CONFIG)
        {
            List<uint> lst = new List<uint>();
            lst.Add(tid);
            UENPC npc = GetNPCMan() != null ? GetNPCMan().FindNearestNPC(lst, false, false, false, false) : null;
            if (npc != null)
                ueObj = npc;
        }
        else if (dt == DATA_TYPE.DT_MINE_CONFIG)
        {
            UEMatterMine mine = GetMatterMan() != null ? GetMatterMan().FindNearestMine(tid, false) : null;
            if (mine != null)
                ueObj = mine;
        }

        // The object must have an active entity with a model; otherwise the look-at fails and an
        // error is logged.
        if (ueObj == null || ueObj.GetActiveEntity(false) == null || ueObj.GetActiveEntity(false).Model == null)
        {
            BelraVex.UELogMan.LogError("Cannot find the object to look at: TID" + tid);
            return false;
        }

        UEGameCamCtrl camGame = UEGlobal.GetGameRun().CamCtrlMan.GetGameCamCtrl();
        if (camGame != null)
        {
            // Seconds become the first argument by multiplying by 1000, so the default 1 second
            // passes 1000; the object is passed instead of a position.
            camGame.LockFaceToPos((uint)(timesec * 1000), UEGlobal.INVALID_POS, ueObj);
            return true;
        }
        else
        {
            BelraVex.UELogMan.LogError("LookAtTIDObject error: get look point error no Look point!");
        }

        return false;
    }

    protected bool LookAtPos(Vector3 pos, float timesec)
    {
        // An invalid position is rejected here as well, since this method is also protected and
        // may be called directly.
        if (pos == UEGlobal.INVALID_POS)
            return false;
        
        UEGameCamCtrl camGame = UEGlobal.GetGameRun().CamCtrlMan.GetGameCamCtrl();
        if (camGame != null)
        {
            camGame.LockFaceToPos((uint)(timesec * 1000), pos, null);
            return true;
        }

        return false;
    }

    public bool DissolveDynBuilding(string buildname, BelraVex.DissolveParam param)
    {
        // A null parameter or missing scene fails without calling the scene.
        if (mScene == null || param == null)
            return false;
        
        return mScene.DissolveDynBuilding(buildname, param);
    }

    public bool FadeDynBuilding(string buildname, BelraVex.FadeParam param)
    {
        if (mScene == null)
            return false;
        return mScene.FadeDynBuilding(buildname, param);
    }

    public bool PlayDynamicBuildAnim(string buildname, string animname)
    {
        // An empty animation name fails here; the building name is passed to the scene unchecked.
        if (mScene == null || string.IsNullOrEmpty(animname))
            return false;
        return mScene.PlayDynamicBuildAnim(buildname, animname);
    }

    
    public List<Vector3> GetRectPointLstOnTerrain(Vector3 pos, float xlen, float zlen)
    {
        if (this.mScene != null && this.mScene.Terrain != null)
        {
            // The lengths are full sizes and the terrain takes half-extents, so xlen 10 and zlen 4
            // pass 5 and 2.
            return this.mScene.Terrain.GetRectPointLstOnTerrain(pos, xlen / 2, zlen / 2);
        }
        return null;
    }

    public bool GetTerrainMesh(Vector3 pos, float size, ref List<Vector3> vlist, ref List<int> trilist, ref List<Vector2> uvList)
    {
        if (this.mScene != null && this.mScene.Terrain != null)
        {
            // Fills the caller's lists through the terrain; returns false when there is no scene
            // or terrain.
            return this.mScene.Terrain.GetTerrainMesh(pos, size, ref vlist, ref trilist, ref uvList);
        }
        return false;
    }
    #endregion

    #region Scene Lua API 
    public BelraVex.UEScnData GetScnData(BelraVex.ScnDataType type, uint id)
    {
        // Returns null before LoadWorld has assigned a scene.
        if (this.mScene == null)
            return null;
        return this.mScene.GetScnData(type,id);
    }

    #region debug 场景碰撞数据
    public void DebugTerrainColliderLine(float  size)
    {
        if (this.mScene == null)
            return;
        bool state = false;
        if (BelraVex.UEDebugRender.IsDebug(this._IsDebug, BelraVex.DEBUG_FLAG.HEIGHT_MAP))
        {
            // Toggles the HEIGHT_MAP bit in _IsDebug: if it was set it is cleared and drawing is
            // turned off, otherwise it is set and drawing turned on.
            this._IsDebug &= ~(0x1 << (int)BelraVex.DEBUG_FLAG.HEIGHT_MAP);
            state = false;
        }
        else
        {
            this._IsDebug |= (0x1 << (int)BelraVex.DEBUG_FLAG.HEIGHT_MAP);
            state = true;
        }
        if (this.mScene.Terrain != null)
        {
            // The static scene debug flag and the debug line size are set before drawing; a size
            // of 0 is passed straight through.
            BelraVex.UEScene.IsDebug = state;
            this.mScene.Terrain.DebugParam.Size = size;
            this.mScene.Terrain.DebugColliderLine(state, Vector3.zero);
        }
    }
    public void DebugConvexCollision()
    {
        if (this.mScene == null)
            return;
        bool state = false;
        // Toggles the CONVEX_DATA bit the same way as the height-map toggle and applies the new
        // state to all convex data below.
        if (BelraVex.UEDebugRender.IsDebug(this._IsDebug, BelraVex.DEBUG_FLAG.CONVEX_DATA))
        {
            this._IsDebug &= ~(0x1 << (int)BelraVex.DEBUG_FLAG.CONVEX_DATA);
            state = false;
        }
        else
        {
            this._IsDebug |= (0x1 << (int)BelraVex.DEBUG_FLAG.CONVEX_DATA);
            state = true;
        }
        if (this.mScene.Terrain != null)
        {
            //debug凸包
            var dict = this.mScene.GetTerrDataDict(BelraVex.TERRAINDATA_TYPE.CONVEX_HULL);
            // Only entries that are actually UECollide are drawn; other entries in the dictionary
            // are skipped.
            if (dict != null)
            {
                Dictionary<uint, BelraVex.UETerrData>.Enumerator enumerator = dict.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var item = enumerator.Current.Value as BelraVex.UECollide;
                    if (item != null)
                    {
                        item.DebugRender(state);
                    }
                }
            }
            //debug凸包缓存
            dict = this.mScene.GetTerrDataDict(BelraVex.TERRAINDATA_TYPE.DYN_CONVEX_DATA);
            // The dynamic convex cache is drawn the same way, keeping only UEDynCollideData
            // entries.
            if (dict != null)
            {
                Dictionary<uint, BelraVex.UETerrData>.Enumerator enumerator = dict.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var item = enumerator.Current.Value as BelraVex.UEDynCollideData;
                    if (item != null)
                    {
                        item.DebugRender(state);
                    }
                }
            }
            //debug vd
            this.mScene.CollisioinMan.DebugRender = state;
        }
    }
    #endregion
    #region 场景是否可见
    public bool IsInRegion(uint regionID)
    {
        // Linear scan by region ID over the regions found at the last quick check, so the answer
        // can lag behind movement by up to one quick period.
        if (this.mCurInRegions != null && this.mCurInRegions.Count > 0)
        {
            for (int i = 0; i < this.mCurInRegions.Count; i++)
            {
                if (this.mCurInRegions[i] != null && this.mCurInRegions[i].ID == regionID)
                    return true;
            }
        }
        return false;
    }
    #endregion
    #endregion

    //播放背景音乐
    public void PlayBackMusic(string path, float transsec)
    {
        // The same transition time is used for both transition arguments.
        BelraVex.BelraVexRoot.SoundMan.PlayBackGroundSound(path, transsec, transsec);
    }

    public bool IsInLeagueWarRegion()
    {
        if (this.mCurInRegions != null && this.mCurInRegions.Count > 0)
        {
            for (int i = 0; i < this.mCurInRegions.Count; i++)
            {
                // True if any current region is a union war region, using the same lag as
                // IsInRegion.
                if (this.mCurInRegions[i] != null && this.mCurInRegions[i].RegionPKType == BelraVex.REGION_PKTYPE.TRADE_UNIONS)
                    return true;
            }
        }
        return false;
    }

    //设置场景阴影品质
    public void SetShadowLv(int lv)
    {
        if (mShadowManager != null)
            mShadowManager.SetShadowLv((ShadowManager.ShadowLv)lv);
    }

    #region Debug
    internal string GetScnDataMd5()
    {
        string md5 = string.Empty;
        // Bundle loads read the hash from the scene's debug object, creating it on first use;
        // editor-style loads hash the .bytes files in the scene's data folder under Resources.
        if (BelraVex.BelraVexRoot.LoadFromBundle)
        {
            if (mScene != null && mScene.ScnDataMd5 == null)
            {
                mScene.ScnDataMd5 = new BelraVex.DebugScnDataMd5();
            }
            if (mScene != null && mScene.ScnDataMd5 != null)
            {
                // Until the debug object is initialised a fixed message is returned instead of a
                // hash.
                if (!mScene.ScnDataMd5.IsInit)
                    md5 = "从包中加载的资源需要跳一次图才能显示";
                else
                    md5 = mScene.ScnDataMd5.GetScnDataMd5();
            }
        }
        else
        {
            if (this.mScene == null)
                return md5;
            // The data folder is derived from the scene path with "data" appended, under
            // Application.dataPath plus /Resources/.
            var dataPath2 = Application.dataPath + "/Resources/" + BelraVex.BelraVexFileUtil.GetPathByName(this.mScene.ScenePath, false) + "data";
            System.IO.DirectoryInfo Directory = new System.IO.DirectoryInfo(System.IO.Path.GetFullPath(dataPath2));
            if (Directory.Exists == false)
            {
                md5 = "not find data in " + dataPath2;
            }
            else
            {
                // The result is built per file as the file name, then " md5: " and a newline, then
                // the hash and a newline.
                System.IO.FileInfo[] files = Directory.GetFiles("*.bytes");
                if (files != null)
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        // Attributes are reset to Normal before each file is opened.
                        files[i].Attributes = System.IO.FileAttributes.Normal;
                        md5 += files[i].Name;
                        System.IO.FileStream file = new System.IO.FileStream(files[i].FullName, System.IO.FileMode.Open);
                        if (file != null)
                        {
                            string fileMd5 = BelraVex.UESysUtil.GetMD5Str(file);
                            md5 = md5 + " md5: \n" + fileMd5;
                            file.Close();
                            file = null;
                        }
                        md5 += "\n";
                    }
                }
            }
        }
        
        return md5;
    }
    #endregion
}
