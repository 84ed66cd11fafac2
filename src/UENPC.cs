/*
 * Represents one server-driven NPC or monster on the client. It keeps the values the server sends
 * (ids, HP/MP/BP, a 64-bit state mask, combat flag, buffs), loads a visual model for the NPC, and
 * turns network commands into movement, animation, effects and floating text. Command handlers and
 * Set* methods update fields and raise events on the UENPCFSM this class owns. Tick advances that
 * FSM and the disappear, strong-factor, buff and boss-break counters every frame. When the NPC is
 * configured as a player shadow and has a portrait role id, a UEDemoPlayer model replaces the NPC
 * entity, and GetActiveEntity sends actions and effects to that model instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class UENPC : UEObject {
    /// <summary>
    /// Chooses how the model leaves the scene after death; Disappear uses it to decide which visual
    /// effect Tick fires once the corpse has persisted long enough.
    /// </summary>
    public enum DISAPPEAR_TYPE {
        NORMAL,
        DISSORVE,
        FADEOUT,
    }

    public enum NPC_EQUIP
    {
        LEFTWEAPON = 0,
        RIGHTWEAPON,
        WING,
        NUM,
    }

    /// <summary>
    /// Owning manager, set once by the constructor; Tick uses its world to register nearby visible
    /// NPCs as shadow casters.
    /// </summary>
    public UENPCMan NPCMan{private set; get;}
    public UENPCFSM FSM {private set; get;}
    
    public long NID {set; get;}
    public uint TID {set; get;}
    public uint SourceTID {set; get;}
    public int MapIndex {set; get;}
    public bool KnockBack { set; get; }
    public int Level { set; get; }
    public int CurHP {set; get;}
    public int CurMP {set; get;}
    public int MaxHP {set; get;}
    public int MaxMP {set; get;}
    public int CurBP { set; get; }
    public int MaxBP { set; get; }

    /// <summary>
    /// Bit mask of server states, tested bit by bit through DoHaveState; Init and OnNPCInfoChange
    /// replace it whole, and Killed ORs in the dead bit.
    /// </summary>
    public ulong States { set; get; }
    /// <summary>
    /// True when any bit of objState is also set in States, so a mask with several bits matches if
    /// just one of them is present.
    /// </summary>
    public bool DoHaveState(ulong objState)
    {
        return ((States & objState) != 0);
    }

    public bool Aggreessive { set; get; }
    public long AttackTargetID { set; get; }
    public long CurSkillTargetID { set; get; }
    public MONSTER_CONFIG MonDataConf { set; get; }
    public bool VisualBan { set; get; }
    public bool Combatted {  set; get; }
    public string Name {set; get;}
    public string NamePrefix {set; get;}
    public string NamePostfix{set; get;}
    public uint CampMask {set; get;}
    public bool Fighting {set; get;}
    public bool ResReady { protected set; get; }

    /// <summary>
    /// Main model for the NPC; it is null for player shadows, whose model lives in demoPlayer.
    /// </summary>
    public BelraVex.UEActorEntity NPCEntity {set; get;}
    /// <summary>
    /// Alternate model; when it is set, UpdateShowEntity hides NPCEntity and PlayAction drives this
    /// model instead.
    /// </summary>
    public BelraVex.UEActorEntity ChangedEntity {set; get;}

    /// <summary>
    /// Buff visual ids currently applied or waiting to be applied; SetNewBuffVisualStates diffs
    /// incoming lists against this one.
    /// </summary>
    public List<byte> BuffVisualStates { set; get; }
    /// <summary>
    /// Maps a buff visual id to the effect handle and entity it was spawned on, so the effect and
    /// its action can be removed later.
    /// </summary>
    public Dictionary<int, BuffVisualGFX> buffVisualDic{set; get;}

    public ushort MoveFlags { set; get; }

    public UEDemoPlayer demoPlayer { set; get; }

    public float playerScale { set; get; }

    /// <summary>
    /// Portrait role id from the server; a value above zero together with the player-shadow flag
    /// makes the NPC use a demo player model.
    /// </summary>
    private long mIDPlayer;
    /// <summary>
    /// Reused by MoveStep for every ground move query, which avoids allocating one per call.
    /// </summary>
    private ObjectMoveCD mMoveCD;
    /// <summary>
    /// Disappear timer; a counter of zero means the NPC is not disappearing, and Tick only advances
    /// it once Disappear moves it off zero.
    /// </summary>
    private UECounter mCntDisappear;
    private DISAPPEAR_TYPE mDisappearType;
    /// <summary>
    /// Counter value at which Tick starts the dissolve effect, set by Disappear.
    /// </summary>
    private uint mCntTrigDissolve;
    /// <summary>
    /// Counter value at which Tick starts the fade out, set by Disappear.
    /// </summary>
    private uint mCntTrigFadeOut;

    protected Transform _modelTransform;
    protected List<BuffInfo> mBuffInfo;
    protected UECounter mCntBossBreak;
    protected UISprite mQuestSprite;
    /// <summary>
    /// Set when the skin and attachments were skipped or removed; Tick loads the default skin and
    /// attacher later and then clears the flag.
    /// </summary>
    protected bool mLaterLoadSkin;

    //For NPC Master
    public long MasterID { set; get; }
    public long TeamMasterID { set; get; }
    public long LeagueMasterID { set; get; }
    public uint SummonPackTID { set; get; }

    public bool SkipBornAct { set; get; }

    /// <summary>
    /// Builds the FSM and all timers before any server data arrives; the disappear counter is
    /// created with a 2000 ms period but is left at zero, so it stays inactive until Disappear
    /// runs.
    /// </summary>
    public UENPC(UENPCMan manager) {
        NPCMan = manager;
        mMoveCD = new ObjectMoveCD();
        
        FSM = new UENPCFSM(this);
        
        MapIndex = -1;
        mCntDisappear = new UECounter();
        mCntDisappear.period = 2000;

        buffVisualDic = new Dictionary<int, BuffVisualGFX>();
        BuffVisualStates = new List<byte>();

        mBuffInfo = new List<BuffInfo>();
        mIsBreak = false;
        mCntBossBreak = new UECounter();
        // Paused until SetBossBreak enters a break phase.
        mCntBossBreak.pause = true;
        DieInSight = false;
        VisualBan = true;    //在建的时候就默认为AI。真正的状态由工占来控制

        mStrongFactor = 1.0f;
        mStartStrongFactor = 1.0f;
        mEndStrongFactor = 1.0f;
        mCntStrongFactor = new UECounter();
        mCntStrongFactor.period = 2000;
        // Strong-factor interpolation timer; it only runs while mChangingStrongFactor is set.
        mCntStrongFactor.Reset(false);

        checkCnt = new UECounter();
        // Gates the quest-marker check in TickPateText to about once every 500 ms.
        checkCnt.period = 500;
        checkCnt.Reset(false);
    }

    /// <summary>
    /// The lowest state bit marks death; Killed sets it locally without waiting for the server.
    /// </summary>
    public override bool IsDead()  {
        return DoHaveState(1ul);
    }
    
    public bool IsMonster() {
        return ClassID == OBJECT_CLASS.OCID_MONSTERNPC;
    }

    public bool IsSevNPC() {
        return ClassID == OBJECT_CLASS.OCID_SERVNPC;
    }

    //whether this npc is a player shadow
    public bool IsPlayerShadow() {
        // A missing monster config means the NPC is never treated as a player shadow.
        return MonDataConf != null && MonDataConf.is_player_shadow != 0;
    }

    /// <summary>
    /// Copies spawn data from the server and puts the FSM into its starting state. It always
    /// returns true.
    /// </summary>
    public virtual bool Init(InfoNPC info) {
        NID = info.nid;
        TID = info.tid;
        SourceTID = info.sourceTid;
        States = info.state;
        SetServerPos(info.pos);

        mIDPlayer = info.portrait_roleId;
        Aggreessive = info.isAggressive;

        // The strong factor is applied at once (time 0), so a freshly spawned NPC does not grow
        // from its previous size.
        mStrongFactor = info.strong_factor;     //服务器上点的强壮度是最终效果
        SetDestStrongFactor(mStrongFactor, 0);

        Fighting = info.incombat > 0;

        CampMask = info.faction;

        MasterID = info.idSummonedMaster;
        TeamMasterID = info.idSummonedTeam;
        LeagueMasterID = info.idSummonedLeague;
        SummonPackTID = info.tidSummonPack;

        Name = info.name;
        // An empty or null name is replaced so the name plate and object naming always have text.
        if (string.IsNullOrEmpty(Name)) {
            Name = "Unknown";
        }

        UseGroundNormal = false;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        // Distances are measured from the server position because the local position is only set
        // further down.
        if(null != hostPlayer) {
            DistToHost = BelraVex.UEMathUtil.Magnitude(GetServerPos() - hostPlayer.GetPos());
            DistToHostH = BelraVex.UEMathUtil.MagnitudeH(GetServerPos() - hostPlayer.GetPos());
        }

        // A new FSM replaces the one from the constructor, so no state left from an earlier Init
        // carries over.
        FSM = new UENPCFSM(this);
        //check alive
        if (IsDead()) {
            DieInSight = false;
            FSM.ChangeCurState(STATE_ID.STATE_DEAD, EVENT_ID.EVENT_DEAD);
        } else if((info.state & 549755813888ul)==0) {
            FSM.Param.Stand.revive = false;
            FSM.OnEvent(EVENT_ID.EVENT_STAND);
        }
        SetPos(info.pos);   //确保Stand/Move逻辑正确运行后，再设位置，便于根据逻辑结果计算
        SetDir(BelraVex.UEMathUtil.DecompressDirH(info.dir));
        CalculateDist();
        return true;
    }

    /// <summary>
    /// Player shadows with a portrait id ask the server for appearance data and skip the NPC model;
    /// other NPCs create their entity once and reuse it on later calls. Without withskin, skin and
    /// attachment parts are skipped now and loaded later by Tick. The entity stays hidden until a
    /// load callback fades it in or shows it.
    /// </summary>
    public void LoadNPCModel(string name, BelraVex.LOADPRIORITY priority = BelraVex.LOADPRIORITY.HIGH, bool withskin = false) {
        if(IsPlayerShadow() && mIDPlayer > 0) {
            QueryPlayerShadowInfo();
        } else {
            if (NPCEntity == null) {
                NPCEntity = BelraVex.BelraVexRoot.Scene.AddActor(name);
            }
            NPCEntity.Priority = priority;
            NPCEntity.StayType = BelraVex.ASSET_STAY_TYPE.SCENE_LIEF;
            NPCEntity.OnLoadResource = OnNPCModelLoaded;
            LoadTime = Time.realtimeSinceStartup;

            if (!withskin) {
                NPCEntity.AddModelSkipFlag(BelraVex.UEMODEL_TYPE.SKIN);
                NPCEntity.AddModelSkipFlag(BelraVex.UEMODEL_TYPE.ATTACH);
                mLaterLoadSkin = true;
            }
            NPCEntity.Visible = false;
            NPCEntity.Load();
        }
    }

    /// <summary>
    /// Load callback for the player-shadow model. It only reacts to the ENTITY part, and it marks
    /// the NPC ready as soon as every part of the demo player has loaded.
    /// </summary>
    protected void OnDemoplayerModelLoaded(BelraVex.UEEntityMessageParam param) {
        if (demoPlayer == null || demoPlayer.PlayerEntity == null || param.LoadType != BelraVex.UEMODEL_TYPE.ENTITY)
            return;
        ResReady = param.IsAllLoaded;
        BelraVex.UEPerformance.GetInstance().AddLoadNpcTime(Name, Time.realtimeSinceStartup - LoadTime);

        if (MonDataConf != null) {
            // The model fades in over 2000 ms unless this is an info change and the NPC was born
            // in sight, in which case it appears at once; config fade_in_out forces the fade even
            // when born in sight.
            if (!InfoChange && (!BornInSight || MonDataConf.fade_in_out>0))
            {
                demoPlayer.PlayerEntity.Fade(2000, true);
            }
            else
            {
                demoPlayer.PlayerEntity.Visible = true;
            }
        }
        FSM.OnModelLoaded();

        Transform nameTransform = demoPlayer.PlayerEntity.GetModelTransform("NAME");
        CreateTextMan(nameTransform);

        if (IsMonster()) {
            ObjTransform.gameObject.name = new StringBuilder().Append("MONSTER_DEMO_").Append(Name).Append('_').Append(TID).Append('_').Append(NID).ToString();
        } else if (IsSevNPC()) {
            ObjTransform.gameObject.name = "SEVNPC_" + Name + '_' + TID + '_' + NID;
        }

        if (DoHaveState(8ul))
        {
            SetSneak(true);
        }

        // Buff visuals that arrived before the model was ready are re-applied now on the loaded
        // model.
        RefreshBuffVisual();
    }

    /// <summary>
    /// Called once per loaded model part. Each call records that part, and nothing else happens
    /// until the ENTITY part is in. If the model has a default skin, ResReady also waits for the
    /// SKIN part, so several calls may run before the NPC counts as ready.
    /// </summary>
    protected void OnNPCModelLoaded(BelraVex.UEEntityMessageParam param) {
        SetResReadyFlag(param.LoadType);
        if (NPCEntity == null || !IsResReady(BelraVex.UEMODEL_TYPE.ENTITY)) return;
        if (NPCEntity.HasDefaultSkinInModel()) {
            ResReady = IsResReady(BelraVex.UEMODEL_TYPE.SKIN);
        } else {
            ResReady = true;
        }

        // Parents the model under the object's transform so it follows the object's position.
        NPCEntity.Parent = ObjTransform;

        BelraVex.UEPerformance.GetInstance().AddLoadNpcTime(Name, Time.realtimeSinceStartup - LoadTime);

        // Scaling, fading, naming and sneak setup run only on the ENTITY callback so they happen
        // once and not again for each skin or attachment part.
        if (param.LoadType == BelraVex.UEMODEL_TYPE.ENTITY) {
            if (mStrongFactor > 0f) {
                // Multiplies the model's own x scale by the strong factor; for example, a model
                // scale of 1.2 with a factor of 1.5 gives a uniform scale of 1.8.
                NPCEntity.Scale = mStrongFactor * NPCEntity.Scale.x * Vector3.one;
            }

            if (MonDataConf != null) {
                if (!InfoChange && (!BornInSight || MonDataConf.fade_in_out>0))
                {
                    NPCEntity.Fade(2000, true);
                }
                else
                {
                    NPCEntity.Visible = true;
                }
            }

            Transform nameTransform = NPCEntity.GetModelTransform("NAME");
            CreateTextMan(nameTransform);

            if (IsMonster()) {
                ObjTransform.gameObject.name = new StringBuilder().Append("MONSTER_").Append(Name).Append('_').Append(TID).Append('_').Append(NID).ToString();
            } else if (IsSevNPC()) {
                ObjTransform.gameObject.name = "SEVNPC_" + Name + '_' + TID + '_' + NID;
            }

            // When the state bit tested here is set, the model is switched to sneak display right
            // after loading.
            if (DoHaveState(8ul))
            {
                SetSneak(true);
            }
        }

        // Rank visuals need the full model, so they wait for ResReady; server NPCs get none.
        if (MonDataConf != null && ResReady && !IsServerNPC()) {
            if (MonDataConf.rank == MONSTER_CONFIG.MonsterRank.SILVER) {
                NPCEntity.MonsterRankChange(true);
            }
            else if (MonDataConf.rank == MONSTER_CONFIG.MonsterRank.GOLD) {
                NPCEntity.MonsterRankChange(false, false);
            }
        }

        RefreshBuffVisual();


        UpdateShowEntity();
        // The FSM hears about the model only once everything it needs is loaded. If just the
        // entity is in, the NPC was born in sight and it is still not visible, SkipBornAct is set
        // for the FSM to read.
        if (ResReady)
        {
            FSM.OnModelLoaded();
        }
        else if (BornInSight && IsResReady(BelraVex.UEMODEL_TYPE.ENTITY) && !this.Visible)
        {
            SkipBornAct = true;
        }
    }

    /// <summary>
    /// Clears to an empty list and then restores the saved list, so that SetNewBuffVisualStates
    /// sees each saved id as removed and then added again. For example, saved ids [3, 7] are torn
    /// down and spawned anew on the now-loaded model. The copy is needed because the first call
    /// replaces BuffVisualStates.
    /// </summary>
    private void RefreshBuffVisual() {
        if (BuffVisualStates.Count > 0) {
            List<byte> tmpStates = new List<byte>(BuffVisualStates);
            SetNewBuffVisualStates(new List<byte>());
            SetNewBuffVisualStates(tmpStates);
        }
    }

    protected void OnChangedModelLoaded(BelraVex.UEEntityMessageParam param) {
    }

    /// <summary>
    /// Deletes both models from the scene and drops the references only when a scene exists; the
    /// demo player model is released either way before the base cleanup.
    /// </summary>
    public override void Release() {
        if (BelraVex.BelraVexRoot.Scene != null)
        {
            BelraVex.BelraVexRoot.Scene.DelEntity(NPCEntity);
            BelraVex.BelraVexRoot.Scene.DelEntity(ChangedEntity);
            NPCEntity = null;
            ChangedEntity = null;
        }

        ReleasePlayerShadowModel();

        base.Release();
    }

    // 描述：Tick 类型的接口函数
    public override void Tick(uint deltime) {
        base.Tick(deltime);
        CalculateDist();

        if (mLaterLoadSkin) {
            // The deferred skin loads once the entity is loaded and the NPC is visible. When the
            // simplify switch is off, the visibility condition is dropped.
            if (NPCEntity != null && IsResReady(BelraVex.UEMODEL_TYPE.ENTITY) && (Visible || !UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_SIMPLIFY_SKEME_1))) {
                NPCEntity.SetDefaultSkin();
                NPCEntity.SetDefaultAttacher();
                mLaterLoadSkin = false;
            }
        }

        UpdateStrongFactor(deltime);
        FSM.Tick(deltime);

        // While disappearing, the counter advances every tick. The dissolve or fade fires once
        // when the counter passes its trigger value, and the type drops to NORMAL so it is not
        // started again. ShouldDisappear then reports when the counter fills.
        if (mCntDisappear.counter > 0) {
            mCntDisappear.IncCounter(deltime);
            if (mDisappearType == DISAPPEAR_TYPE.DISSORVE) {
                if (mCntDisappear.counter >= mCntTrigDissolve) {
                    mDisappearType = DISAPPEAR_TYPE.NORMAL;
                    BelraVex.UEActorEntity actorEntity = GetActiveEntity();
                    if(actorEntity!=null)
                        actorEntity.Dissolve(BelraVex.DissolveType.Diffuse, Color.red, 2000, false);
                }
            }
            else if (mDisappearType == DISAPPEAR_TYPE.FADEOUT) {
                if (mCntDisappear.counter >= mCntTrigFadeOut) {
                    mDisappearType = DISAPPEAR_TYPE.NORMAL;
                    BelraVex.UEActorEntity actorEntity = GetActiveEntity();
                    if (actorEntity != null)
                        actorEntity.Fade(2000, false);
                }
            }
        }

        TickBuff(deltime);
        if (!mCntBossBreak.pause) {
            mCntBossBreak.DecCounter(deltime);
        }

        // Only visible NPCs within 20 units of the host player are registered as shadow casters.
        if(DistToHost <= 20.0f && Visible && NPCMan != null) {
            NPCMan.masterWorld.AddShadowCaster(this);
        }

        if(IsPlayerShadow() && mIDPlayer > 0 && demoPlayer!=null) {
            demoPlayer.Tick(deltime);
        }
    }

    /// <summary>
    /// If ChangedEntity is set, it takes the object's visibility and NPCEntity is hidden; otherwise
    /// NPCEntity follows Visible.
    /// </summary>
    protected override void UpdateShowEntity() {
        base.UpdateShowEntity();
        bool bVisible = true;

        if (ChangedEntity != null) {
            ChangedEntity.Visible = Visible;
            bVisible = false;
        }
        bVisible = bVisible && Visible;

        if (NPCEntity != null) {
            NPCEntity.Visible = bVisible;
        }
    }

    // 描述：死亡接口
    public void Killed(long idKiller, bool bDelay,bool bKnockBack) {
        KnockBack = bKnockBack;

        States |= 1ul;
        DieInSight = true;
        if (UEGlobal.GetHostPlayer().GetSelTarget() == NID) {
            UEGlobal.GetHostPlayer().UNSelectTarget();
        }

        if (bDelay==false) {
            Disappear(DISAPPEAR_TYPE.DISSORVE);
        }
        if (FSM != null)
            FSM.OnEvent(EVENT_ID.EVENT_DEAD);

        CurHP = 0;

        UseGroundNormal = true;
        ClearBuffEffect();
    }

    public bool ShouldDisappear() {
        return mCntDisappear.IsFull();
    }

    /// <summary>
    /// Rebuilds the disappear timeline from the monster's disappear_time. For DISSORVE with
    /// disappear_time 3000, the dissolve triggers at counter 3000 and the timer fills at 5000,
    /// which leaves 2000 ms for the effect. NORMAL has no effect, and its period is just
    /// disappear_time.
    /// </summary>
    public void Disappear(DISAPPEAR_TYPE distype) {
        mCntDisappear.Reset(false);
        mCntDisappear.period = 0;       //persist time
        if(MonDataConf != null) {
            mCntDisappear.period += MonDataConf.disappear_time;
        }
        mDisappearType = distype;
        if (mDisappearType == DISAPPEAR_TYPE.DISSORVE) {
            mCntTrigDissolve = mCntDisappear.period;
            mCntDisappear.period += 2000;
        } else if(mDisappearType==DISAPPEAR_TYPE.FADEOUT) {
            mCntTrigFadeOut = mCntDisappear.period;
            mCntDisappear.period += 2000;
        }
        // Moves the counter off zero so Tick's counter > 0 check starts advancing it.
        mCntDisappear.IncCounter(1);
    }

    #region GPMM INFO
    public UEGSS2CNPCInfo0 GenNPCInfo0()
    {
        // Command id 28 creates the S2C NPC info object; the cast assumes that id maps to
        // UEGSS2CNPCInfo0.
        UEGSS2CNPCInfo0 info = (UEGSS2CNPCInfo0)UEGSCmd.CreateS2CCmd(28);
        info.hp = CurHP;
        info.maxHp = MaxHP;
        info.mp = CurMP;
        info.maxMp = MaxMP;
        info.target = GetSelTarget();
        return info;
    }

    /// <summary>
    /// Applies a server snapshot of pools and target; a null snapshot is ignored.
    /// </summary>
    public void SetNPCInfo0(UEGSS2CNPCInfo0 info0) {
        if (info0 == null) return;
        CurHP = info0.hp;
        MaxHP = info0.maxHp;
        CurMP = info0.mp;
        MaxMP = info0.maxMp;
        CurBP = info0.bp;
        MaxBP = info0.maxBp;
        SetSelTarget(info0.target);
    }
    #endregion

    /// <summary>
    /// A negative speed reverses the direction to get a positive speed.
    /// </summary>
    public Vector3 MoveStep(Vector3 dir, float speed, float time, bool tracegnd= true) {
        Vector3 movedir = dir;
        if (speed < 0) {
            movedir = -dir;
            speed = -speed;
        }
        // The ground move starts from the current local position. The query writes the resulting
        // position and the ground normal back into mMoveCD; GroundNormal is updated as a side
        // effect.
        mMoveCD.Pos = GetPos();
        mMoveCD.Dir = movedir;
        mMoveCD.Velocity = speed;
        mMoveCD.TimeSec = time;
        mMoveCD.TraceGnd = tracegnd;
        UECollision.ObjectGroundMove(mMoveCD);

        Vector3 newpos = mMoveCD.Pos;
        GroundNormal = mMoveCD.Normal;
        return newpos;
    }

    /// <summary>
    /// Server move command. The server position and direction are stored at once, and the FSM's
    /// move parameters get the target, time and speed, so the move state can interpolate there.
    /// Face locking is released first for non-shadow NPCs, even when cmd is null. The result is
    /// always 0.
    /// </summary>
    public int On_GSCmd_OBJECT_MOVE(UEGSS2CObjectMove cmd) {
        if (!IsPlayerShadow()) {
            LockFaceTo(0);
        }

        if (cmd == null) return 0;
        Vector3 destDir = BelraVex.UEMathUtil.DecompressDir(cmd.face_dir);
        SetServerPos(cmd.pos);
        SetServerDir(destDir);
        MoveFlags = cmd.flags;

        FSM.Param.ServMove.DestPos = cmd.pos;
        FSM.Param.ServMove.DestDir = BelraVex.UEMathUtil.DecompressDirH(cmd.face_dir);
        FSM.Param.ServMove.TimeCnt = cmd.use_time;
        // Speed arrives in fixed-point form and is converted to a float before the FSM uses it.
        FSM.Param.ServMove.MoveSpeed = BelraVex.UEMathUtil.Fix8ToFloat(cmd.speed);

        FSM.OnEvent(EVENT_ID.EVENT_MOVE);

        return 0;
    }

    /// <summary>
    /// Tests the ray only against a fully loaded model, and records the hit only if it is nearer
    /// than the best hit already in traceInfo, so the nearest object wins across several objects.
    /// </summary>
    public override bool RayTrace(BelraVex.UERayTrace traceInfo) {
        bool isHit = false;
        BelraVex.UEActorEntity entity = GetActiveEntity();
        if(entity==null || entity.ResStatus!=BelraVex.ResStatus.OK)
            return isHit;
        float hitDist = 0;
        if (entity.IntersectRay(traceInfo, out hitDist)) {
            if (hitDist < traceInfo.traceRt.hitDist) {
                traceInfo.traceRt.objectID = NID;
                traceInfo.traceRt.hitEntity = 4u;
                traceInfo.traceRt.hitDist = hitDist;
                isHit = true;
            }
        }

        return isHit;
    }

    /// <summary>
    /// Uses the active model's world bounds; with no model or camera the NPC counts as not in view.
    /// </summary>
    public override bool IsInViewFrustum() {
        BelraVex.UEActorEntity entity = GetActiveEntity();
        if (entity == null)
            return false;
        
        BelraVex.UECamera camera = BelraVex.BelraVexRoot.UECamera;
        if (camera == null)
            return false;

        return camera.IsAABBVisible(entity.GetAABBInWorld());
    }

    /// <summary>
    /// Plays a server-forced skill displacement from the current position to cmd.pos. A positive
    /// height makes it a jump arc, otherwise a linear slide. The server position is set first, so
    /// logic already sees the end position while the visual catches up.
    /// </summary>
    public void OnCmdSkillMoveNotify(UEGSS2CSkillMoveNotify cmd) {
        SetServerPos(cmd.pos);

        UESkillVisual.MoveParam mp = new UESkillVisual.MoveParam();
        mp.moveSrcType = UESkillVisual.MoveSourceType.CONTROLLED;
        if (cmd.type == 0) {
            mp.moveDir = UESkillVisual.MoveDir.backward;
        } else {
            mp.moveDir = UESkillVisual.MoveDir.forward;
        }
        if (cmd.height > 0) {
            mp.moveType = UESkillVisual.MoveType.JUMP;
        } else {
            mp.moveType = UESkillVisual.MoveType.LINEAR;
        }
        mp.moveCnt.period = (uint)cmd.duration;
        // With a duration of 1000 ms, moveTime is 1.0 s and downTime is 0.8 s; speedH is then the
        // horizontal distance covered per second.
        float moveTime = cmd.duration * 0.001f;
        mp.downTime = Mathf.Max(0, cmd.duration * 0.001f - 0.2f);    //extra 0.2 for visual preparation 
        mp.fromPos = GetPos();
        mp.toPos = cmd.pos;
        mp.lastRealPos = mp.fromPos;
        mp.moveDirH = mp.toPos - mp.fromPos;
        mp.moveDirH.y = 0;
        mp.speedH = mp.moveDirH.magnitude / moveTime;
        mp.moveDirH.Normalize();
        // For the jump, the rise takes 40% of downTime and the fall phase uses the same span. With
        // downTime 0.8 s and height 2, upTime is 0.32 s and gravityUp is 2*2/0.1024 ≈ 39.1, which
        // gives a launch speed of ≈ 12.5. gravityDown matches gravityUp, and the stored floatTime
        // is 0.8 - 0.32 = 0.48 s.
        if (mp.moveType == UESkillVisual.MoveType.JUMP) {
            mp.upTime = mp.downTime * 0.4f;
            float floatTime = mp.downTime * 0.4f;
            mp.maxHeight = cmd.height;
            mp.gravityUp = mp.maxHeight * 2 / (mp.upTime * mp.upTime);
            mp.speedVStart = mp.gravityUp * mp.upTime;
            mp.gravityDown = mp.maxHeight * 2 / (floatTime * floatTime);
            mp.floatTime = mp.downTime - floatTime;
        }
        FSM.skillVisual.PlayMoveParam(mp);
    }

    //NPC和Player使用相同事件定义，可使用相同接口处理
    public void PlayAction(UENPCDef.NPC_ACTION act, bool queue = false, bool restart = false, float clipsec = 0, float speedratio = 1.0f) {
        // A loaded ChangedEntity takes priority and always uses the NPC action names. If the
        // action is already playing and restart is false, only its speed is updated, so the clip
        // is not restarted.
        if(ChangedEntity!=null && ChangedEntity.IsLoaded()) {
            UEActionNames names = UEGlobal.GetActionNames();
            UENPCDef.NPC_ACTION toplay = act;
            string actionname = names.GetNPCActionName(toplay);
            if(!string.IsNullOrEmpty(actionname)) {
                if (!restart && ChangedEntity.IsActionPlaying(actionname))
                    ChangedEntity.ResetActionAnimSpeed(actionname, speedratio);
                else {
                    BelraVex.UEActionParam aparam = new BelraVex.UEActionParam(actionname);
                    aparam.playTime = 0;
                    aparam.restart = restart;
                    aparam.clipTime = clipsec;
                    aparam.playSpeed = speedratio;
                    UEObjectUtil.EntityPlayQueueAction(ChangedEntity, aparam, queue);
                }
            }
            return;
        }

        BelraVex.UEActorEntity entity = GetActiveEntity();
        if (entity == null || !entity.IsLoaded())
            return;

        string name = null;
        // Player shadows use a player model, so the NPC action is mapped to the matching player
        // action name.
        if (IsPlayerShadow()) {
            UEActionNames names = UEGlobal.GetActionNames();
            UEPlayerDef.PLAYER_ACTION toplay = names.GetNPCToPlayerAction(act);
            name = names.GetPlayerNormalActName(toplay);
        }
        else {
            UEActionNames names = UEGlobal.GetActionNames();
            name = names.GetNPCActionName(act);
        }
        
        if(!string.IsNullOrEmpty(name)) {
            if (!restart && entity.IsActionPlaying(name))
                entity.ResetActionAnimSpeed(name, speedratio);
            else {
                BelraVex.UEActionParam aparam = new BelraVex.UEActionParam(name);
                aparam.playTime = 0;
                aparam.restart = restart;
                aparam.clipTime = clipsec;
                aparam.playSpeed = speedratio;
                UEObjectUtil.EntityPlayQueueAction(entity, aparam, queue);
            }
        }
    }

    /// <summary>
    /// Plays a named action on the active model with target data taken from att, which may be null.
    /// Effect level and effect visibility follow the device and config rules below.
    /// </summary>
    public override void PlaySkillAction(string actname, bool restart = false, int time = 0, SkillATTParam att = null) {
        BelraVex.UEActorEntity entity = GetActiveEntity();
        if (entity == null) return;
        BelraVex.UEActionParam param = new BelraVex.UEActionParam(actname);
        param.playTime = time;
        param.restart = restart;
        param.targetentityid = att != null ? att.GetTargetID() : 0;
        param.targetPos = att != null ? att.targetPos : Vector3.zero;
        param.shakecamera = true;
        param.effectlv = GetEffectLvl();
        param.showeffect = CanShowSkillEffect();
        param.hidehiteffect = !CanShowHitEffect();
        entity.PlayAction(param);
    }

    /// <summary>
    /// Normal effect quality is reserved for bosses and player shadows at mid or high general
    /// settings; everything else, including a missing config, gets reduced effects.
    /// </summary>
    private BelraVex.EffectLV GetEffectLvl() {
        UEConfig config = UEGlobal.GetConfig();
        if (config == null) return BelraVex.EffectLV.LESS;
        if(IsBoss() || IsPlayerShadow()) {
            switch(config.SysSet.GeneralLevel) {
                case (int)GENERAL_EFFECT_LEVEL.ACT_LOW:
                return BelraVex.EffectLV.LESS;
                case (int)GENERAL_EFFECT_LEVEL.ACT_MID:
                case (int)GENERAL_EFFECT_LEVEL.ACT_HIGH:
                return BelraVex.EffectLV.NORMAL;
            }
        }
        return BelraVex.EffectLV.LESS;
    }

    /// <summary>
    /// Hit effects are hidden when the NPC is invisible, in fast mode, or when the NPC is not
    /// targeting the host player and the general level is below high.
    /// </summary>
    private bool CanShowHitEffect() {
        if (!Visible) return false;
        UEConfig config = UEGlobal.GetConfig();
        if (config == null) return false;
        if (config.SysSet.FastMode) return false;
        if (UEGlobal.GetHostPlayerID() != this.GetSelTarget() && config.SysSet.GeneralLevel < (int)GENERAL_EFFECT_LEVEL.ACT_HIGH) return false;   //低配只显示硬直
        return true;
    }

    /// <summary>
    /// On low-level devices only bosses and player shadows show skill effects.
    /// </summary>
    private bool CanShowSkillEffect() {
        if (!Visible) return false;
        if(!IsPlayerShadow()) {
            //hide non-boss skill effects on low level device
            if (UEGlobal.IsLowLevelDevice() && !IsBoss()) return false;
        }
        return true;
    }

    // 描述：用于NPC Skill应用播放 ，不同layer播放动画
    public override void StopLayerAction(BelraVex.UEACTIONLAYER layer) {
        BelraVex.UEActorEntity entity = GetActiveEntity();
        if (entity == null)
            return;

        entity.StopChannelAction(layer);
    }

    public override void StopAllLayerAction() {
        BelraVex.UEActorEntity entity = GetActiveEntity();
        if (entity == null)
            return;

        entity.StopAllChannelAction();
    }

    public override void StopActionExceptDeath() {
        BelraVex.UEActorEntity entity = GetActiveEntity();
        if (entity == null)
            return;

        entity.StopChannelExceptDeath();
    }

    public void StopActionByName(string actName) {
        BelraVex.UEActorEntity entity = GetActiveEntity();
        if (entity == null)
            return;

        entity.StopActionByName(actName);
    }

    /// <summary>
    /// Applies damage locally and clamps HP at 0. Damage numbers and the host-interaction record
    /// appear only when the attacker is the host player or a sub-object the host owns. The
    /// attacker's hit animation is then played against this NPC's model, whatever kind of object
    /// the attacker is.
    /// </summary>
    public void OnCmd_ObjectBeAttacked(UEGSS2CObjBeAttacked cmd) {
        BelraVex.UEActorEntity entity = GetActiveEntity();
        if (entity != null)
            entity.ShakeEntity();

        CurHP -= cmd.damage;
        if (CurHP <= 0)
            CurHP = 0;

        long hostPlayerId = UEGlobal.GetHostPlayerID();
        if (UENetDef.IsSubObjID(cmd.attacker))
        {
            UESubObj subObj = UEGlobal.GetSubObj(cmd.attacker);
            if (subObj != null && subObj.ObjInfo.ownerID == hostPlayerId)
            {
                UEObjectUtil.ShowDamageInfo(cmd.attacker, NID, cmd.damage, cmd.flags);
                if (UEGlobal.GetHostInteratorMan() != null)
                    UEGlobal.GetHostInteratorMan().AddInterator(NID, INTERACT_TYPE.HOST_ATTACK);
            }
        }
        else if (hostPlayerId == cmd.attacker)
        {
            UEObjectUtil.ShowDamageInfo(cmd.attacker,NID,cmd.damage, cmd.flags);
            if (UEGlobal.GetHostInteratorMan() != null)
                UEGlobal.GetHostInteratorMan().AddInterator(NID, INTERACT_TYPE.HOST_ATTACK);
        }
        UESkill skill = UESkill.CreateSkill(cmd.skill);
        if (skill != null) {
            skill.SetParam(cmd.actAni);
            skill.SetCurrProcessIndex(cmd.attack_stage);
            if (UENetDef.IsPlayerID(cmd.attacker)) {
                UEPlayer attackPlayer = UEGlobal.GetPlayerMan().GetPlayer(cmd.attacker);
                if(attackPlayer!=null) {
                    attackPlayer.PlayAtt(skill.GetVictimActName(), GetActiveEntity());
                }
            } else if (UENetDef.IsNPCID(cmd.attacker)) {
                UENPC attackNPC = UEGlobal.GetNPC(cmd.attacker);
                if (attackNPC!=null) {
                    attackNPC.PlayAtt(skill.GetVictimActName(), GetActiveEntity());
                }
            } else if(UENetDef.IsSubObjID(cmd.attacker)) {
                UESubObj attackSubObj = UEGlobal.GetSubObj(cmd.attacker);
                if(attackSubObj!=null) {
                    attackSubObj.PlayAtt(skill.GetVictimActName(), GetActiveEntity());
                }
            }
        }
        // During a host QTE, the damage is also sent to the QTE display.
        if (cmd.attacker == UEGlobal.GetHostPlayerID()) {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (host!=null && host.InQTEState) {
                host.QTEMan.ShowSkillDamageInQTE(cmd.skill, cmd.damage);
            }
        }
    }

    /// <summary>
    /// Ignored for dead NPCs and for unknown skills or stages. The perform and move positions stay
    /// INVALID_POS unless the command says they were sent.
    /// </summary>
    public void OnCmd_ObjectPerformSkill(UEGSS2CObjPerformSkill cmd) {
        if (cmd == null || IsDead()) return;

        UEGSS2CObjPerformSkill msg = cmd;
        SetSelTarget(cmd.target);
        UESkill skill = UESkill.CreateSkill(cmd.skill);
        if (skill == null) return;
        SkillExpTypes.SKILL_PROCESS processObj = skill.GetProcessByIndex(msg.stage);
        if (processObj == null) return;

        skill.SetParam(cmd.actParam);
        skill.SetCurrProcessIndex(cmd.stage);

        Vector3 pos = UEGlobal.INVALID_POS;
        if (msg.has_performpos != 0) pos = msg.perform_pos;
        Vector3 movepos = UEGlobal.INVALID_POS;
        if (msg.self_pos_change != 0) movepos = msg.self_pos;

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();

        // A cast bar is shown above the NPC and in the target window only when the host has this
        // NPC selected and the skill is at stage 0. pray_time is in milliseconds, so 1500 becomes
        // a 1.5 s bar that fills up or drains depending on the display type.
        if (hostPlayer.GetSelTarget() == NID && HeadDlgMan != null) {
            UEHeadDlgSkill text = null;
            SkillExpTypes.SKILL_ESSENCE skillEssence = skill.GetEssence();
            DlgTarget targetUI = UEGlobal.GetCurTargetUI();
            if ( skill.GetEssence().time_display_type == (int)SkillExpTypes.DISPLAY_TIME_TYPE.DTT_BAR_PRO_CREASE && cmd.stage == 0 )
            {
                text = HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Skill) as UEHeadDlgSkill;
                text.Init(true, skillEssence.pray_time / 1000.0f, 0.0f);
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Skill, true);
                if (targetUI != null && targetUI.IsShow())
                {
                    targetUI.ShowSkillProgress(true, skillEssence.pray_time / 1000.0f, 0.0f, UEGlobal.GetDataMan().GetSkillTextByID(skillEssence.display_name));
                }
            }
            else if ( skill.GetEssence().time_display_type == (int)SkillExpTypes.DISPLAY_TIME_TYPE.DTT_BAR_PRO_REDUCE && cmd.stage == 0 )
            {
                text = HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Skill) as UEHeadDlgSkill;
                text.Init(false, skillEssence.pray_time / 1000.0f, 0.0f);
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Skill, true);
                if (targetUI != null && targetUI.IsShow())
                {
                    targetUI.ShowSkillProgress(false, skillEssence.pray_time / 1000.0f, 0.0f, UEGlobal.GetDataMan().GetSkillTextByID(skillEssence.display_name));
                }
            }
        }

        PERFORM_PARAM performParam = new PERFORM_PARAM();
        performParam.skill = skill;
        performParam.iSklLvl = msg.level;
        performParam.nPerform = msg.stage;
        performParam.nPerfCycleCount = msg.cycle_count;
        performParam.iPerfTime = msg.perform_time;
        performParam.wChargeTime = msg.charge_time;
        performParam.wChargeMax = msg.charge_time_max;
        performParam.target = msg.target;
        DoPerformStateTrans(performParam, performParam.target, pos, movepos);
    }

    /// <summary>
    /// Instant skills play their action directly against the resolved target entity and skip the
    /// FSM. Other skills load the FSM's shared perform parameter, pull the NPC toward its server
    /// position over 100, show skill visuals, and enter the perform state.
    /// </summary>
    private bool DoPerformStateTrans(PERFORM_PARAM param, long idTarget, Vector3 pvCastPos, Vector3 pvMovePos) {
        if (UESkill.IsInstant(param.skill.GetEssence())) {
            BelraVex.UEEntity target = null;
            if (param.target > 0) {
                if (UENetDef.IsNPCID(param.target)) {
                    UENPC npc = UEGlobal.GetNPC(param.target);
                    if (npc != null)
                        target = npc.GetActiveEntity();
                }
                else if (UENetDef.IsPlayerID(param.target)) {
                    UEPlayer player = UEGlobal.GetPlayer(param.target);
                    if (player != null)
                        target = player.GetActiveEntity();
                }
            }
            SkillATTParam att = new SkillATTParam(target, pvCastPos);
            PlaySkillAction(param.skill.GetActName(), true, param.skill.GetActTime(), att);
        }
        else {
            EventParamPerform performParam = FSM.Param.Perform;
            performParam.SetParam(idTarget, pvCastPos, param.iSklLvl, param.nPerform, param.iPerfTime, param.wChargeTime, param.wChargeMax, param.nPerfCycleCount, pvMovePos, param.skill);

            if (performParam == null) {
                return false;
            }

            SetDestPos(GetServerPos(), 100);
            FSM.skillVisual.ShowSkillVisual(performParam);
            FSM.OnEvent(EVENT_ID.EVENT_PERFORM);
        }
        return true;
    }

    /// <summary>
    /// The interrupt event goes to the FSM first; the cast bar UIs are updated only when the host
    /// is targeting this NPC.
    /// </summary>
    public void OnCmd_InterruptSkill(UEGSS2CInterruptSkill cmd) {
        FSM.OnEvent(EVENT_ID.EVENT_INTERRUPT_SKILL);
        if (UEGlobal.GetHostPlayer().GetSelTarget() == NID && HeadDlgMan != null) {
            UEHeadDlgSkill text = HeadDlgMan.TryGet3DTextInstance(UEHeadDlgMan.HeadDlgType.Skill) as UEHeadDlgSkill;
            if (text != null)
                text.Interrput();
            DlgTarget targetUI = UEGlobal.GetCurTargetUI();
            if(targetUI!=null) {
                targetUI.InterruptSkill();
            }
        }
    }

    /// <summary>
    /// Diffs the new id list against the current one: ids only in the new list are added, and ids
    /// only in the old list are removed. Ids with no visual config are skipped. Before the model is
    /// ready, nothing is applied and the list is only stored; RefreshBuffVisual applies it after
    /// loading. The given list becomes the stored list itself.
    /// </summary>
    public void SetNewBuffVisualStates(List<byte> newState) {
        if (newState == null) return;
        if (ResReady) {
            for (int ix = 0; ix < newState.Count; ix ++ ) {
                if(!BuffVisualStates.Contains(newState[ix])) {
                    UEBuffVisual visual = UEBuffVisualConfig.GetBuffVisualById(newState[ix]);
                    if (visual == null) continue;
                    HandleBuffVisualChange(visual, true);
                }
            }
            for (int ix = 0; ix < BuffVisualStates.Count; ix++) {
                if (!newState.Contains(BuffVisualStates[ix])) {
                    UEBuffVisual visual = UEBuffVisualConfig.GetBuffVisualById(BuffVisualStates[ix]);
                    if (visual == null) continue;
                    HandleBuffVisualChange(visual, false);
                }
            }

            UEObjectUtil.SetMatEffect(newState, this);
        }
        BuffVisualStates = newState;
    }

    /// <summary>
    /// When adding, any older effect stored for the same id is removed and replaced, so one visual
    /// id keeps at most one entry. Action-only visuals get an entry with effect handle 0, so
    /// removal can still stop their action. A scale other than 1 blends the object scale over 500
    /// ms, and removal blends it back to 1.
    /// </summary>
    private void HandleBuffVisualChange(UEBuffVisual buffVisual, bool isAdd) {
        if (buffVisual == null) {
            return;
        }
        if(isAdd) {
            BelraVex.UEActorEntity entity = GetActiveEntity();
            if (entity == null) return;
            if (!(string.IsNullOrEmpty(buffVisual.effectName))) {
                BelraVex.EffectParam eParam = new BelraVex.EffectParam();
                eParam.Name = buffVisual.effectName;
                eParam.BindPoint = buffVisual.bindPoint;
                eParam.FollowBindPoint = buffVisual.isFollow;
                long gfxID = UEGlobal.AddEntityEffect(entity, eParam);
                BuffVisualGFX gfxVal=null;
                if(buffVisualDic.TryGetValue(buffVisual.id, out gfxVal)) {
                    if(gfxVal.entity!=null) gfxVal.entity.RemoveEffect(gfxVal.gfxID);
                    if(!string.IsNullOrEmpty(buffVisual.actName) && gfxVal.entity!=null) {
                        gfxVal.entity.StopActionByName(buffVisual.actName);
                    }
                    buffVisualDic.Remove(buffVisual.id);
                }
                BuffVisualGFX gfx = new BuffVisualGFX();
                gfx.entity = entity;
                gfx.gfxID = gfxID;
                buffVisualDic.Add(buffVisual.id, gfx);
            }

            if (!string.IsNullOrEmpty(buffVisual.actName)) {
                PlaySkillAction(buffVisual.actName, true, buffVisual.actDuration);
                if(!buffVisualDic.ContainsKey(buffVisual.id)) {
                    BuffVisualGFX gfx = new BuffVisualGFX();
                    gfx.entity = entity;
                    gfx.gfxID = 0;
                    buffVisualDic.Add(buffVisual.id, gfx);
                }
            }
            if(buffVisual.setScale!=1.0f) {
                SetDestObjScale(buffVisual.setScale, 500);
            }
        } else {
            BuffVisualGFX gfxVal = null;
            if (buffVisualDic.TryGetValue(buffVisual.id, out gfxVal)) {
                if (gfxVal.entity != null) gfxVal.entity.RemoveEffect(gfxVal.gfxID);
                if (!string.IsNullOrEmpty(buffVisual.actName) && gfxVal.entity!=null) {
                    gfxVal.entity.StopActionByName(buffVisual.actName);
                }
                buffVisualDic.Remove(buffVisual.id);
            }
            if(buffVisual.setScale!=1.0f) {
                SetDestObjScale(1.0f, 500);
            }
        }
    }

    // 描述：被选择接口
    public override void OnSelected() {
        if (HeadDlgMan == null)
            return;
        if (IsMonster()) {
            UEHeadDlgHp text = HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Hp) as UEHeadDlgHp;
            HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Hp, true);
            text.SetSelect(true);
        }
    }

    // 描述：被解除选择接口
    public override void OnUnSelected() {
        if (HeadDlgMan == null)
            return;
        if (IsMonster()) {
            UEHeadDlgHp text = HeadDlgMan.TryGet3DTextInstance(UEHeadDlgMan.HeadDlgType.Hp) as UEHeadDlgHp;
            HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Hp, false);
            if (text != null)
                text.SetSelect(false);
        }
    }

    /// <summary>
    /// Flags of 0 mean a plain skill hit; each other flag adds its own bubble style. Crit together
    /// with pierce, for example, shows both styles on one number.
    /// </summary>
    public void Damaged(long idFrom, int nDamage, UENetDef.GP_DAMAGE_FLAG flags) {
        UEBubbleDecalList.BUBBLE_TYPE bubbleType = UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_UNKNOWN;
        if (flags == 0) {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_SKILL_DAMAGE;
        }
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_CRIT) != 0) {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_CRITICAL_STRIKE;
        }
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_MISS) != 0) {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_HITMISSED;
        }
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_IMMUNE) != 0) {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_IMMUNE;
        }
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_INVINCIBLE) != 0) {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_INVINCIBLE;
        }
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_PIERCE) != 0) {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_PIERCE;
        }
        AddBubbleText(bubbleType, nDamage.ToString(), idFrom);
    }

    /// <summary>
    /// With no source (idFrom below 0), the bubble appears at the model's NAME node. With a source,
    /// it appears at the hang point nearest the attacker. Either way it falls back to the object
    /// position when no node is found or the attacker is unknown.
    /// </summary>
    public void AddBubbleText(UEBubbleDecalList.BUBBLE_TYPE bubbleType, string content,long idFrom=-1, int debuff = -1) {
        Vector3 bubblePos = GetPos();
        BelraVex.UEActorEntity entity = GetActiveEntity();
        if (idFrom < 0) {
            if (entity != null) {
                Transform bodyNode = entity.GetModelTransform("NAME");
                if (bodyNode != null) {
                    bubblePos = bodyNode.position;
                }
            }
        } else {
            UEObject attacker = UEGlobal.GetObj(idFrom);
            if (attacker != null) {
                Transform nearPoint = entity != null ? entity.GetNearestBJHangPoint(attacker.GetPos()) : null;
                bubblePos = nearPoint != null ? nearPoint.position : GetPos();
            }
        }
        UEBubbleDecalList.BubbleArg bubblePara = new UEBubbleDecalList.BubbleArg();
        bubblePara._type = bubbleType;
        bubblePara._content = content;
        bubblePara._col = Color.white;
        bubblePara._pos = bubblePos;
        bubblePara._scale = 0.5f;
        bubblePara._idFrom = idFrom;
        bubblePara.debuff = debuff;
        UEBubbleDecalMan.GetInstance().ShowBubbleDecal(bubblePara);
    }

    // 描述：是否可被选择
    public override bool CanSelect() {
        if (MonDataConf == null) return false;
        return (MonDataConf.can_selected > 0) && !DoHaveState(2251799813685248ul) && !DoHaveState(17179869184ul);
    }

    public bool CanBeAttacked() {
        return MonDataConf != null && (MonDataConf.can_be_attack > 0) && !DoHaveState(2251799813685248ul);
    }

    // 描述：是否可以tab选中
    public virtual bool CanSelectByTab() {
        if (!CanSelect())
            return false;
        if (IsHide())
            return false;
        if (!VisualBan) {
            return false;
        }
        return true;
    }

    public override bool IsDying() {
        return DoHaveState(4294967296ul);
    }

    /// <summary>
    /// Player shadows with a portrait id use the demo player's model, which is null until
    /// SetPlayerShadowInfo creates it; all other NPCs use NPCEntity.
    /// </summary>
    public override BelraVex.UEActorEntity GetActiveEntity(bool noride = false) {
        if (IsPlayerShadow() && mIDPlayer > 0) {
            return demoPlayer != null ? demoPlayer.PlayerEntity : null;
        }
        return NPCEntity;
    }

    /// <summary>
    /// Applies a partial server update. Leaving combat clears the target. On a change of combat
    /// state, entering combat plays the fight-start action, and in either direction a stand state
    /// is notified. A new portrait id queries the appearance again or releases the shadow model.
    /// </summary>
    public void OnNPCInfoChange(NPCInfoChange2 info) {
        NID = info.nid;
        States = info.state;
        bool bLastFighting = Fighting;
        Fighting = !(info.incombat == 0);

        //If not fighting, reset target
        if (!Fighting) {
            SetSelTarget(0);
        }

        if(bLastFighting != Fighting) {
            if (Fighting == true) {
                PlayAction(UENPCDef.NPC_ACTION.ACT_BEGIN_FIGHT);
            }

            var curState = FSM.GetCurStateAs_Stand();
            if (curState != null) {
                curState.OnFighingStateChanged();
            }
        }

        if(mIDPlayer!=info.portrait_roleId) {
            mIDPlayer = info.portrait_roleId;
            QueryPlayerShadowInfo();
        }
    }

    /// <summary>
    /// Plays an attack action that this NPC emits toward target and returns its id, or -1 when the
    /// model, target or path is missing; SetBuff stores the id so the action can be removed later.
    /// </summary>
    public int PlayAtt(string attPath, BelraVex.UEEntity target) {
        BelraVex.UEActorEntity entity = GetActiveEntity();
        if (entity == null || target == null || string.IsNullOrEmpty(attPath)) return -1;

        BelraVex.UEActionParam param = new BelraVex.UEActionParam(attPath);
        param.playTime = 0;
        param.restart = true;
        param.targetentityid = target.ID;
        param.shakecamera = false;
        param.effectlv = GetEffectLvl();
        param.showeffect = CanShowSkillEffect();
        param.hidehiteffect = !CanShowHitEffect();
        return entity.PlayAttackActionByName(param);
    }

    public bool IsBoss() {
        return MonDataConf.boss_type != 0;
    }

    /// <summary>
    /// Counts down each buff's remaining-time counter; buffs without an end time have no counter.
    /// </summary>
    private void TickBuff(uint deltime) {
        for (int ix = 0; ix < mBuffInfo.Count; ix++)
        {
            BuffInfo buff = mBuffInfo[ix];
            if(buff.buffCounter != null && !buff.buffCounter.pause)
            {
                buff.buffCounter.DecCounter(deltime);                
            }
        }
    }
    /// <summary>
    /// Clears buff visuals and attack actions before dropping the buff list, so no effect outlives
    /// its record.
    /// </summary>
    public void ClearBuffEffect() {
        SetNewBuffVisualStates(new List<byte>());
        for (int i = 0; i < mBuffInfo.Count; ++i) {
            BuffInfo buff = mBuffInfo[i];
            BelraVex.BelraVexRoot.UEAttackActionMan.RemoveAttackAction(buff.playedAttID);
        }
        mBuffInfo.Clear();
    }

    /// <summary>
    /// Rebuilds the buff list from a full server snapshot. A buff with the same id and end time as
    /// a known one counts as already applied and keeps its attack action. A changed end time
    /// replays the action but still marks the buff as not new. Old entries absent from the snapshot
    /// get their attack action removed.
    /// </summary>
    public void SetBuff(UEGSS2CObjectBuffNotify cmd) {
        bool buffed =false;
        List<BuffInfo> tmpBuff = new List<BuffInfo>();
        BelraVex.UEActorEntity entity = GetActiveEntity();
        for (int ix = 0; ix < cmd.count; ix++) {
            UEGSS2CObjectBuffNotify.Buff_T buffTmp = cmd.buffList[ix];
            BuffInfo buff = new BuffInfo();
            buff.id = buffTmp.buff;
            buff.level = buffTmp.level;
            buff.endTime = buffTmp.buffEndTime;
            buff.persistTime = buffTmp.persistTime;
            buff.sender = buffTmp.sender;
            if(buff.endTime>0) {
                buff.buffCounter = new UECounter();
                // persistTime is in seconds, so 5 gives a 5000 ms counter.
                buff.buffCounter.period = (uint)(buff.persistTime * 1000);
                buff.buffCounter.Reset(true);
                buff.buffCounter.pause = false;
            }
            buffed = false;
            bool isNew = true;
            for (int jx = 0; jx < mBuffInfo.Count; jx++) {
                if (mBuffInfo[jx].id == buffTmp.buff) {
                    isNew = false;
                }
                if (mBuffInfo[jx].id == buffTmp.buff && mBuffInfo[jx].endTime == buffTmp.buffEndTime) {
                    buffed = true;
                    buff.playedAttID = mBuffInfo[jx].playedAttID;
                    break;
                }
            }
            buff.IsNew = isNew;
            SkillExpTypes.SKILL_BUFF buffExp = UEBuff.GetBuffById(buff.id);
            if (buffExp != null) {
                buff.icon_id = buffExp.icon;
                buff.BuffType = (BuffInfo.BUFF_TYPE)buffExp.debuff;
                buff.Desc = UEBuff.GetBuffDesById(buff.id);
                if (!buffed) {
                    string attName = buffExp.GetAttName();
                    if (!string.IsNullOrEmpty(attName)) {
                        if (UENetDef.IsPlayerID(buffTmp.sender)) {
                            UEPlayer senderPlayer = UEGlobal.GetPlayerMan().GetPlayer(buffTmp.sender);
                            if (senderPlayer != null) {
                                buff.playedAttID = senderPlayer.PlayAtt(attName, entity);
                            }
                        } else if (UENetDef.IsNPCID(buffTmp.sender)) {
                            UENPC senderNpc = UEGlobal.GetNPC(buffTmp.sender);
                            if (senderNpc != null) {
                                buff.playedAttID = senderNpc.PlayAtt(attName, entity); 
                            }
                        }
                    }
                }
            }
            tmpBuff.Add(buff);
        }
        for(int ix = 0; ix < mBuffInfo.Count; ++ix) {
            BuffInfo oldBuff = mBuffInfo[ix];
            bool found = false;
            for(int jx = 0; jx < tmpBuff.Count; ++jx) {
                if(oldBuff.id == tmpBuff[jx].id && oldBuff.endTime == tmpBuff[jx].endTime) {
                    found = true;
                    break;          //already recived this buff
                }
            }
            if(!found) {
                //have removed time...clear its ATT action
                BelraVex.BelraVexRoot.UEAttackActionMan.RemoveAttackAction(oldBuff.playedAttID);
            }
        }
        // The buff window is updated only when the host is targeting this NPC.
        DlgElsePlayerBuff playerBuff = UEGlobal.GetUIMan().GetDialog<DlgElsePlayerBuff>();
        if(playerBuff!=null) {
            if(UEGlobal.GetHostPlayer().GetSelTarget() == NID) {
                playerBuff.SetBuffInfo(tmpBuff);
            }
        }
        mBuffInfo = tmpBuff;
    }

    public void OnBuffTakeEffect(ushort buffId) {
        string strtips = UEBuff.GetBuffTakeEffectDesById(buffId);
        SkillExpTypes.SKILL_BUFF buff = UEBuff.GetBuffById(buffId);
        if (!string.IsNullOrEmpty(strtips) && buff!=null) {
            AddBubbleText(UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_BUFF, strtips, -1, buff.debuff);
        }
    }

    /// <summary>
    /// Shows a bubble with no number for immune, invincible or miss results; invincibility also
    /// plays a short 0.3 s flash on the model.
    /// </summary>
    public void OnFightBubbleNotify(UENetDef.GP_DAMAGE_FLAG flags) {
        UEBubbleDecalList.BUBBLE_TYPE bubbleType = UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_UNKNOWN;
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_IMMUNE) != 0) {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_IMMUNE;
        }
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_INVINCIBLE) != 0) {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_INVINCIBLE;
            var entity = GetActiveEntity();
            if (entity != null) {
                entity.Invincible(0.3f);
            }
        }
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_MISS) != 0) {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_HITMISSED;
        }
        AddBubbleText(bubbleType, String.Empty);
    }

    /// <summary>
    /// Returns fresh BuffInfo copies so callers cannot change this NPC's list.
    /// </summary>
    public List<BuffInfo> GetBuffListCopy()
    {
        List<BuffInfo> copy = new List<BuffInfo>();
        if (mBuffInfo != null) {
            for (int ix = 0; ix < mBuffInfo.Count; ix++) {
                BuffInfo buff = new BuffInfo();
                buff.CopyBuffInfo(mBuffInfo[ix]);
                copy.Add(buff);
            }
        }
        return copy;
    }

    /// <summary>
    /// Stores the caller's list itself, not a copy; a null list leaves the current buffs in place.
    /// </summary>
    public void SetBuffInfo(List<BuffInfo> newBuffInfo) {
        if (newBuffInfo == null) {
            return;
        }

        mBuffInfo = newBuffInfo;
    }

    private bool mIsBreak = false;
    /// <summary>
    /// Entering a break phase starts the countdown for dur_sec seconds (5 gives 5000 ms); leaving
    /// it only pauses the counter, whatever value it still holds.
    /// </summary>
    public void SetBossBreak(UEGSS2CBossBreakNotify cmd) {
        mIsBreak = cmd.isEnter;
        CurBP = cmd.bp;
        if (mIsBreak) {
            mCntBossBreak.period = (uint)cmd.dur_sec * 1000;
            mCntBossBreak.pause = false;
        } else {
            mCntBossBreak.pause = true;
        }
    }

    /// <summary>
    /// The result is flattened to the horizontal plane and not normalized, so its length is the
    /// horizontal distance; dir is left unchanged when the target is unknown.
    /// </summary>
    public override void GetHDirToSelTarget(ref Vector3 dir) {
        UEObject target = UEGlobal.GetObject(GetSelTarget());
        if (target != null) {
            Vector3 vDir = target.GetPos() - GetPos();
            vDir.y = 0;
            dir = vDir;
        }
    }

    public int GetHpBarNum() {
        if (MonDataConf != null) return (int)MonDataConf.show_extra_hp_bar;
        return 0;
    }

    /// <summary>
    /// The model scale is recomputed as object scale times strong factor, so both sources combine;
    /// for example, 1.2 × 1.5 gives 1.8.
    /// </summary>
    protected override void OnObjScaleChanged() {
        base.OnObjScaleChanged();
        BelraVex.UEActorEntity entity = GetActiveEntity();
        if(entity!=null) {
            entity.Scale = GetObjScale() * mStrongFactor * Vector3.one;
        }
    }

    /// <summary>
    /// Summoned NPCs whose pack config allows it show their owner's name. A league owner, checked
    /// last, overrides the player-owner format.
    /// </summary>
    public string GetShowName() {
        string name = Name;
        if (SummonPackTID > 0) {
            DATA_TYPE type;
            SUMMON_MONSTER_NPC_PACK_CONFIG config = UEGlobal.GetDataMan().GetData(SummonPackTID, ID_SPACE.ID_SPACE_CONFIG, out type) as SUMMON_MONSTER_NPC_PACK_CONFIG;
            if (config!=null && config.is_show_master_name>0) {
                if (MasterID > 0)
                {
                    if (TeamMasterID > 0)
                    {
                        name = string.Format(UEGlobal.GetString("WHOS_TEAMS_WHOM"), UEGlobal.GetPlayerName(MasterID), Name);
                    }
                    else
                    {
                        name = string.Format(UEGlobal.GetString("WHOS_WHOM"), UEGlobal.GetPlayerName(MasterID), Name);
                    }
                }
                if (LeagueMasterID > 0 && UEGlobal.GetLeagueMan() != null)
                {
                    name = string.Format(UEGlobal.GetString("WHOS_LEAGUE_WHOM"), UEGlobal.GetLeagueMan().GetLeagueName(LeagueMasterID), Name);
                }
            }
        }
        return name;
    }

    protected UECounter checkCnt;
    /// <summary>
    /// Refreshes the name plate texts each time it runs. The quest-marker check is throttled
    /// through checkCnt using frame time in milliseconds, so the marker is added or removed about
    /// twice a second as the host's tasks change.
    /// </summary>
    protected override void TickPateText() {
        base.TickPateText();
        if (HeadDlgMan !=null) {
            HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.Postfix, NamePostfix);
            HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.Name, GetShowName());
            HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Name, !string.IsNullOrEmpty(Name));
            HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.Prefix, NamePrefix);
            HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Prefix, !string.IsNullOrEmpty(NamePrefix));
            if (UEGlobal.GetConfig().DebugSet.showID) {
                HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.ID, "ID:" + NID + ", tid:" + TID);
            }

            if(UEGlobal.GetConfig().DebugSet.showState) {
                HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.State, FSM.curState.idState.ToString());
            }

            if(checkCnt != null) {
                if(checkCnt.IncCounter((uint)(Time.deltaTime * 1000))) {
                    checkCnt.Reset(false);

                    if(IsMonster() && MonDataConf!=null) {
                        bool isMonTask = false;
                        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
                        if (hostTask != null) { 
                            isMonTask = hostTask.IsTaskMonster(MonDataConf.id);
                        }
                        if (isMonTask) {
                            if (mQuestSprite == null) {
                                mQuestSprite = AddHeadSP("head3d_taskmonster_ico");
                            }
                        }
                        else {
                            if (mQuestSprite != null) {
                                DeleteHeadSp(mQuestSprite);
                                mQuestSprite = null;
                            }
                        }
                    }
                }
            }
        }
    }

    protected override void UpdatePateName() {
        base.UpdatePateName();
        bool bHeadDlgVisiable = HeadDlgMan != null ? HeadDlgMan.gameObject.activeInHierarchy : false;
        if (!bHeadDlgVisiable) return;
        HeadDlgMan.SetColor(UEHeadDlgMan.HeadDlgType.Name, GetNameColor());
    }

    #region Strong factor
    /// <summary>
    /// Scale multiplier from the server, applied on top of the object scale in OnObjScaleChanged.
    /// </summary>
    protected float mStrongFactor;

    protected float mStartStrongFactor;
    protected float mEndStrongFactor;
    protected UECounter mCntStrongFactor;
    protected bool mChangingStrongFactor;

    /// <summary>
    /// A time of 0 applies the factor at once, and the scale is refreshed only if it changed.
    /// Otherwise the factor is blended from its current value over timecnt milliseconds by
    /// UpdateStrongFactor.
    /// </summary>
    public void SetDestStrongFactor(float factor, uint timecnt) {
        if (timecnt == 0) {
            if (mStrongFactor != factor) {
                mStrongFactor = factor;
                OnObjScaleChanged();
            }
            mChangingStrongFactor = false;
            return;
        }

        mStartStrongFactor = mStrongFactor;
        mEndStrongFactor = factor;
        mCntStrongFactor.period = timecnt;
        mCntStrongFactor.Reset(false);
        mChangingStrongFactor = true;
    }

    /// <summary>
    /// Linear blend: going from 1.0 to 1.5 over 2000 ms, a counter of 500 gives progress 0.25 and a
    /// factor of 1.125. The end value is set exactly when the counter fills.
    /// </summary>
    protected void UpdateStrongFactor(uint deltime) {
        if (mChangingStrongFactor) {
            mCntStrongFactor.IncCounter(deltime);
            if (mCntStrongFactor.IsFull()) {
                mStrongFactor = mEndStrongFactor;
                mChangingStrongFactor = false;
            } else {
                float progress = (float)mCntStrongFactor.counter / mCntStrongFactor.period;
                mStrongFactor = mStartStrongFactor + (mEndStrongFactor - mStartStrongFactor) * progress;
            }
            OnObjScaleChanged();
        }
    }
    #endregion
    #region Play Action

    /// <summary>
    /// When the born action plays, the stand action is queued behind it so it does not cut the born
    /// action off.
    /// </summary>
    public void PlayStandAction(bool playBornAct = false) {
        bool hasPlayed = false;
        if(playBornAct) {
            SkillATTParam att = new SkillATTParam(GetActiveEntity(), GetPos());
            PlaySkillAction(UEGlobal.GetActionNames().GetNPCActionName(UENPCDef.NPC_ACTION.ACT_BORN), false, 0, att);
            hasPlayed = true;
        }
        UENPCDef.NPC_ACTION action = this.Fighting? UENPCDef.NPC_ACTION.ACT_FIGHT_STAND : UENPCDef.NPC_ACTION.ACT_STAND;
        PlayAction(action, hasPlayed);
    }

    /// <summary>
    /// In combat with a locked facing, the clip follows the angle between facing and move
    /// direction. Under 30° plays forward, over 150° plays backward, and anything between uses the
    /// right vector to pick a side; at 90° to the right, for example, FIGHT_RUN_R plays. Without a
    /// locked facing, a fighting NPC runs forward.
    /// </summary>
    public void PlayMoveAction(Vector3 movedir, float playspd)
    {
        //新动作是NPC专用动作
        UENPCDef.NPC_ACTION action = UENPCDef.NPC_ACTION.ACT_RUN;
        if (Fighting)
        {
            if (LockingFace)
            {
                float fAngle = Vector3.Angle(GetDir(), movedir);
                if (fAngle < 30)
                {
                    action = UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_F;
                }
                else if (fAngle > 150)
                {
                    action = UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_B;
                }
                else if (Vector3.Dot(GetRight(), movedir) > 0)
                {
                    action = UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_R;
                }
                else
                {
                    action = UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_L;
                }
            }
            else
            {
                action = UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_F;
            }
        }
        
        PlayAction(action, false,false,0,playspd);
    }

    #endregion

    public override void SetGrayEffect(bool flag)
    {
        BelraVex.UEActorEntity entity = GetActiveEntity();
        if (entity != null)
        {
            entity.ChangeToGray(flag);
        }
    }

    /// <summary>
    /// Stops the skill visuals, then hides the cast bars only if the host has this NPC selected.
    /// </summary>
    public void OnGSCmdStopSkill(UEGSS2CStopSkill cmd) {
        FSM.skillVisual.StopSkill(true);
        if(UEGlobal.GetHostPlayer().GetSelTarget()==NID)
            if(HeadDlgMan!=null) {
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Skill, false);
                DlgTarget targetUI = UEGlobal.GetCurTargetUI();
                if(targetUI!=null) {
                    targetUI.HideSkillProgress();
                }
            }
    }

    /// <summary>
    /// Task NPC status follows the quest marker set in TickPateText.
    /// </summary>
    public bool IsTaskNpc() {
        return mQuestSprite != null;
    }

    /// <summary>
    /// Spinning in place, while not moving, plays a left or right turn clip once the speed reaches
    /// 10. Playback speed is speed / 90 with a floor of 1.0, so 180 plays at 2.0 and 45 plays at
    /// 1.0. When not spinning, both turn clips are stopped.
    /// </summary>
    public void PlaySpinningAct() {
        if (IsPlayerShadow()) return;
        UEObject.SpinningDir spinningdir = UEObject.SpinningDir.SPINNING_LEFT;
        float spinningSpeed = 0;
        if (IsSpinning(ref spinningdir, ref spinningSpeed) && null == FSM.GetCurStateAs_Move()) {
            if (spinningSpeed >= 10) {
                UENPCDef.NPC_ACTION actType;
                if (spinningdir == SpinningDir.SPINNING_LEFT) {
                    actType = UENPCDef.NPC_ACTION.ACT_SPINNING_LEFT;
                } else {
                    actType = UENPCDef.NPC_ACTION.ACT_SPINNING_RIGHT;
                }
                PlayAction(actType, false, false, 0, Mathf.Max(1.0f, spinningSpeed / 90.0f));
            }
        } else {
            StopActionByName(UEGlobal.GetActionNames().GetNPCActionName(UENPCDef.NPC_ACTION.ACT_SPINNING_LEFT));
            StopActionByName(UEGlobal.GetActionNames().GetNPCActionName(UENPCDef.NPC_ACTION.ACT_SPINNING_RIGHT));
        }
    }
    #region PlayerShadow Only
    /// <summary>
    /// Asks the server for portrait data when the NPC still qualifies as a shadow, otherwise frees
    /// any demo model.
    /// </summary>
    private void QueryPlayerShadowInfo() {
        if (IsPlayerShadow() && mIDPlayer > 0) {
            UEC2SCmd.CmdQueryPortraitInfo(NID);
        } else {
            ReleasePlayerShadowModel();
        }
    }

    private void ReleasePlayerShadowModel() {
        if(demoPlayer!=null) {
            demoPlayer.Release();
            demoPlayer = null;
        }
    }

    /// <summary>
    /// Builds a new demo player under this object from the portrait data, replacing any earlier
    /// one. A negative weapon id becomes 0, and OnDemoplayerModelLoaded finishes setup when the
    /// model arrives.
    /// </summary>
    public void SetPlayerShadowInfo(UEGSS2CPlayerPortraitInfo cmd) {
        if (!IsPlayerShadow()) return;
        ReleasePlayerShadowModel();
        LoadTime = UnityEngine.Time.realtimeSinceStartup;

        demoPlayer = new UEDemoPlayer(null);
        demoPlayer.ObjTransform.parent = ObjTransform;
        demoPlayer.ObjTransform.name = "DemoPlayer";
        demoPlayer.ObjTransform.localPosition = Vector3.zero;
        demoPlayer.ObjTransform.localScale = Vector3.one;
        demoPlayer.ObjTransform.localRotation = Quaternion.identity;
        DemoPlayerInfo info2Load = new DemoPlayerInfo();
        info2Load.profession = cmd.prof;
        info2Load.gender = cmd.gender;
        info2Load.skinId = cmd.skin_id;
        info2Load.weaponId = (uint)(cmd.weapon_tid < 0 ? 0 : cmd.weapon_tid);
        info2Load.loadedCallBack = OnDemoplayerModelLoaded;
        playerScale = cmd.scale;
        demoPlayer.Init(info2Load, true);
    }
    #endregion

    public override bool IsHide() {
        return base.IsHide();
    }

    /// <summary>
    /// True from the Disappear call onward, since Tick only ever advances the counter once it is
    /// nonzero.
    /// </summary>
    public bool IsDiappearing() {
        return mCntDisappear.counter != 0;
    }

    /// <summary>
    /// When the hidden timer fills and the second simplify switch is on, the default skin and
    /// attachments are unloaded to save resources. ResReady is cleared and mLaterLoadSkin is set so
    /// that Tick reloads them once the NPC is visible again.
    /// </summary>
    protected override void OnHideCounterFull() {
        base.OnHideCounterFull();
        if (NPCEntity == null) return;
        if (!ResReady) return;
        if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_SIMPLIFY_SKEME_2)) return;
        if (NPCEntity.HasDefaultSkinInModel()) {
            NPCEntity.RemoveDefaultSkin();
            NPCEntity.RemoveDefaultAttacher();
            RemoveResReadyFlag(BelraVex.UEMODEL_TYPE.SKIN);
            ResReady = false;
            mLaterLoadSkin = true;
        }
    }
}
