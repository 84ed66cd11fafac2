/*
 * Tracks the NPCs the server reports, keyed by Int64 id, and runs their per-frame life. Each Tick
 * first ranks non-hidden NPCs with a comparer and makes at most a configured number of them
 * visible. It then ticks active NPCs and removes those that should disappear or are over 500
 * horizontal units from the host, and ticks fading NPCs in a second dictionary until they can be
 * released. Last, it resends a periodic query for ids in the unknown-NPC table. Apart from
 * OnLeaveWorld, which releases everything and nulls all collections, only NPCEnter and NPCLeave
 * change the main dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UENPCMan : UEManager
{
    /// <summary>
    /// Capacity of mVisMonsters: at most 256 NPCs are ranked for display in one pass, and any
    /// further non-hidden NPCs are made invisible without ranking.
    /// </summary>
    private const int VIS_MAX_COUNT = 256;

    private UECounter mCntQueryUnknown;

    private Dictionary<Int64, UENPC> mDictNPC = new Dictionary<Int64, UENPC>();
    /// <summary>
    /// Ids here are found only through GetNPCFromAll; Tick keeps ticking each entry until its
    /// ShouldDisappear returns true, then releases and drops it.
    /// </summary>
    private Dictionary<Int64, UENPC> mDictDisappearNPC = new Dictionary<Int64, UENPC>();
    /// <summary>
    /// The values of this table, not its keys, are sent in the periodic query, and NPCEnter drops a
    /// nid once that NPC arrives.
    /// </summary>
    private Dictionary<Int64, Int64> mDictUnknownNPC = new Dictionary<Int64, Int64>();

    /// <summary>
    /// Each listed NPC's MapIndex must equal its position here, or RemoveNPCFromMap will refuse to
    /// remove it.
    /// </summary>
    private List<UENPC> mLstMapNPC = new List<UENPC>();
    private List<Int64> mLstUnknownNPCQuery = new List<Int64>();
    /// <summary>
    /// Reused scratch list of keys, so that removals happen after enumeration ends and the
    /// dictionary is never changed while MoveNext is still running over it.
    /// </summary>
    private List<Int64> mLstRemove = new List<Int64>();

    /// <summary>
    /// Holds UENPC references typed as object for UEObjectUtil.QuickSort; only the first
    /// nOrderCount slots matter on a given pass.
    /// </summary>
    private object[] mVisMonsters = new object[VIS_MAX_COUNT];

    public UENPCMan(UEWorld world)
        : base(world)
    {
        idManger = 1;
        mCntQueryUnknown = new UECounter();
        // UpdateUnknownNPCs checks this counter against RealTickTime, so the unknown-NPC query is
        // sent at most once per period.
        mCntQueryUnknown.period = 10000;

        ManObj = UEMonoTools.NewGameObject("NPCs");
        // Keeps the NPC root, under which CreateNPC places every NPC, alive across Unity scene
        // loads.
        GameObject.DontDestroyOnLoad(ManObj);
    }

    public override void Tick(uint deltime)
    {
        // Visibility is ranked before the removal loop, so NPCs dropped later in this tick can
        // still take part in this pass.
        UpdateNPCInRange(deltime);

        mLstRemove.Clear();
        var iter = mDictNPC.GetEnumerator();
        while (iter.MoveNext())
        {
            UENPC npc = iter.Current.Value;

            if (null == npc) continue;

            // NPC将要消失时 则直接销毁
            if (npc.ShouldDisappear())
            {
                mLstRemove.Add(iter.Current.Key);
                continue;
            }

            // 需要定时轮询的NPC
            npc.Tick(deltime);

            // 离主角500米  销毁
            if (npc.DistToHostH > 500.0f)
                mLstRemove.Add(iter.Current.Key);
        }

        // Passing true also takes each NPC out of the minimap list, and NPCLeave clears the host's
        // selection if it pointed at that NPC.
        for (int i = 0; i < mLstRemove.Count; i++)
            NPCLeave(mLstRemove[i], true);

        // 销毁正在淡出的NPC
        mLstRemove.Clear();
        iter = mDictDisappearNPC.GetEnumerator();
        while (iter.MoveNext())
        {
            UENPC npc = iter.Current.Value;

            if (null == npc) continue;

            // 已经消失了 马上销毁
            if (iter.Current.Value.ShouldDisappear())
            {
                mLstRemove.Add(iter.Current.Key);
                // Released during enumeration; only the dictionary removal is deferred to the loop
                // below.
                npc.Release();
                continue;
            }

            // Tick之后还没有消失 要继续等待
            npc.Tick(deltime);
        }

        for (int i = 0; i < mLstRemove.Count; i++)
            mDictDisappearNPC.Remove(mLstRemove[i]);

        // Called every tick, but it sends the query only when the counter's period has elapsed.
        UpdateUnknownNPCs();
    }

    public override bool OnEnterWorld(UEWorld uEWorld)
    {
        base.OnEnterWorld(uEWorld);
        return true;
    }

    public override bool OnLeaveWorld()
    {
        // 强制销毁所有NPC
        var iter = mDictNPC.GetEnumerator();
        while (iter.MoveNext())
        {
            if (null != iter.Current.Value)
                iter.Current.Value.Release();
        }

        // 销毁正在淡出的NPC
        iter = mDictDisappearNPC.GetEnumerator();
        while (iter.MoveNext())
        {
            if (null != iter.Current.Value)
                iter.Current.Value.Release();
        }

        mDictNPC.Clear();
        // From here on the collections are null, so Tick, the lookups and NPCEnter must not be
        // called on this instance again.
        mDictNPC = null;

        mDictDisappearNPC.Clear();
        mDictDisappearNPC = null;

        mDictUnknownNPC.Clear();
        mDictUnknownNPC = null;

        mLstMapNPC.Clear();
        mLstMapNPC = null;

        mLstUnknownNPCQuery = null;

        mLstRemove = null;

        mVisMonsters = null;

        return base.OnLeaveWorld();
    }

    // 通过TID获取NPC对象
    public UENPC GetNPCByTid(uint tid)
    {
        // Linear scan of active NPCs only; if several share a TID, the first one met in dictionary
        // enumeration order is returned.
        var iter = mDictNPC.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value.TID == tid)
                return iter.Current.Value;
        }

        return null;
    }

    /// <summary>
    /// A bornStamp of 0 skips the stamp check, while a non-zero stamp rejects an NPC object created
    /// at a different BornStamp under the same nid; onlyAlive rejects dead NPCs.
    /// </summary>
    public UENPC GetNPC(Int64 nid, uint bornStamp = 0, bool onlyAlive = false)
    {
        UENPC npc = null;
        mDictNPC.TryGetValue(nid, out npc);
        if (null == npc) return null;

        if (bornStamp > 0 && npc.BornStamp != bornStamp) return null;
        if (onlyAlive && npc.IsDead()) return null;

        return npc;
    }

    /// <summary>
    /// Checks the active dictionary with no filters, then falls back to the fading NPCs, so the
    /// result may be an NPC that is disappearing.
    /// </summary>
    public UENPC GetNPCFromAll(Int64 nid)
    {
        UENPC npc = GetNPC(nid);
        if (null != npc) return npc;
        mDictDisappearNPC.TryGetValue(nid, out npc);

        return npc;
    }

    /// <summary>
    /// Raw lookup in the active dictionary, without GetNPC's stamp or alive filters.
    /// </summary>
    public UENPC SeekOutNPC(Int64 nid)
    {
        UENPC npc = null;
        mDictNPC.TryGetValue(nid, out npc);
        return npc;
    }

    // 取得NPC名字
    public string GetNPCName(Int64 nid)
    {
        return String.Empty;
    }

    public List<UENPC> GetMiniMapNPCList()
    {
        return mLstMapNPC;
    }

    /// <summary>
    /// Re-entry of a known nid replaces the object. The old NPC's visible info and a copy of its
    /// buffs are captured, the old NPC is released, and the new NPC built from info receives them.
    /// If creation fails, the old NPC is already released and removed, and false is returned.
    /// </summary>
    public bool NPCEnter(InfoNPC info, bool born = false, bool infochange = false)
    { 
        UENPC oldnpc = GetNPC(info.nid);
        UEGSS2CNPCInfo0 visiInfo = null;
        List<BuffInfo> buffList = null;

        List<byte> oldStatesParam = null;

        if (oldnpc != null)
        {
            visiInfo = oldnpc.GenNPCInfo0();
            buffList = oldnpc.GetBuffListCopy();

            oldStatesParam = new List<byte>();

            oldnpc.Release();
        }

        // remove old data
        mDictNPC.Remove(info.nid);

        // 从未知NPC列表中移除
        if (mDictUnknownNPC.ContainsKey(info.nid))
            mDictUnknownNPC.Remove(info.nid);

        // add new data
        UENPC npc = CreateNPC(info);
        if (null == npc)
        {
            UELogMan.LogError("UENPCMan.NPCEnter failed to create NPC:" + info.tid, LoggerFile.LF_DEFAULT);
            return false;
        }

        npc.BornInSight = born;
        npc.InfoChange = infochange;

        if (visiInfo != null)
            npc.SetNPCInfo0(visiInfo);

        if (null != buffList)
            npc.SetBuffInfo(buffList);

        if (null != oldStatesParam)
            npc.SetNewBuffVisualStates(oldStatesParam);

        // Cannot throw on a duplicate key, because this nid was removed from mDictNPC earlier in
        // this method.
        mDictNPC.Add(info.nid, npc);
        return true;
    }

    public UENPC CreateNPC(InfoNPC info)
    {
        UENPC npc = null;

        
        // The template id's config data type picks the subclass: monster config gives UENPCMonster
        // and NPC config gives UENPCServer, while any other type logs an error and yields null.
        DATA_TYPE type = UEGlobal.GetDataMan().GetDataType(info.tid, ID_SPACE.ID_SPACE_CONFIG);
        switch (type)
        {
            case DATA_TYPE.DT_MONSTER_CONFIG:
                npc = new UENPCMonster(this);
                break;
            case DATA_TYPE.DT_NPC_CONFIG:
                npc = new UENPCServer(this);
                break;
            default:
                UELogMan.LogError("Wrong npc template id: " + info.tid, LoggerFile.LF_DEFAULT);
                break;
        }

        if (null == npc) return null;

        // 建立NPC生成器
        npc.SetParent(ManObj.transform);

        // 记录生成时间
        npc.BornStamp = masterWorld.GetBornStamp();

        // BornStamp, which GetNPC compares against, is set before Init; if Init fails, null is
        // returned and the caller adds nothing.
        if (!npc.Init(info))
        {
            UELogMan.LogError("UENPCMan::CreateNPC Error!", LoggerFile.LF_DEFAULT);
            return null;
        }

        return npc;
    }

    // 处理NPC消失 随server端而动 只有NPCLeave才能删除NPC
    public void NPCDisappear(Int64 nid, bool insight = false)
    {
        // An NPC in sight and dead gets DISSORVE, and any other case gets FADEOUT; an unknown nid
        // does nothing.
        UENPC npc = GetNPC(nid);
        if (null != npc)
        {
            UENPC.DISAPPEAR_TYPE type = UENPC.DISAPPEAR_TYPE.NORMAL;

            if (insight)
            {
                if (npc.IsDead()) type = UENPC.DISAPPEAR_TYPE.DISSORVE;
                else type = UENPC.DISAPPEAR_TYPE.FADEOUT;
            }
            else
            {
                type = UENPC.DISAPPEAR_TYPE.FADEOUT;
            }
            npc.Disappear(type);
        }
    }

    // NPCLeave不应该受死亡影响
    public void NPCLeave(Int64 nid, bool upMMList = true)
    {
        // Nothing happens if either the NPC or the host player is missing, so no NPC is removed
        // while there is no host.
        UENPC npc = GetNPC(nid);
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (null != npc && host != null)
        {
            // 小地图中删除
            if (upMMList)
                RemoveNPCFromMap(npc);
            // Reset even when upMMList is false, so a later RemoveNPCFromMap call rejects this NPC
            // at the range check.
            npc.MapIndex = -1;

            // 如果正常选中 则丢失目标
            if (npc.NID == host.GetSelTarget())
                host.UNSelectTarget();

            npc.Release();
            mDictNPC.Remove(nid);
        }
    }

    // 拿不到实际Index
    private void RemoveNPCFromMap(UENPC npc)
    {
        if (null == npc) return;

        // 检查是否在地图列表中
        int nIndex = npc.MapIndex;
        // The range and identity checks stop a stale MapIndex from removing another NPC's slot,
        // for example after OnLoadCenterChanged cleared the list.
        if (nIndex < 0 || nIndex >= mLstMapNPC.Count) return;
        UENPC npcVerify = mLstMapNPC[nIndex];
        if (npcVerify != npc) return;

        // 拿不到实际Index
        int nLastIndex = mLstMapNPC.Count - 1;
        // Constant-time swap-remove: the last entry fills the gap and its MapIndex is updated.
        // Example: removing A at index 0 from [A, B, C] moves C to 0, sets C.MapIndex to 0 and
        // drops the tail, leaving [C, B].
        if (mLstMapNPC.Count > 1 && nIndex != nLastIndex)
        {
            npcVerify = mLstMapNPC[nLastIndex];
            mLstMapNPC[nIndex] = npcVerify;
            npcVerify.MapIndex = nIndex;
            mLstMapNPC.RemoveAt(nLastIndex);
        }
        // 最后或唯一的一个 直接删除
        else
        {
            mLstMapNPC.RemoveAt(nIndex);
        }
    }

    // 每Tick都会随着摄像机转动不停刷新NPC的Visible属性 所以显示隐藏NPC是用户可以操作的
    private void UpdateNPCInRange(uint deltime)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEConfig config = UEGlobal.GetConfig();
        // Until the host exists with its entity resource ready and config is loaded, the whole
        // pass is skipped and every NPC keeps its current Visible value.
        if (null == host || !host.IsResReady(UEMODEL_TYPE.ENTITY) || null == config)
            return;

        // 专用于Sort可见数组的变量
        int nOrderCount = 0;
        int nOrderMax = config.SysSet.NPCMaxShowNum;

        // 如果在PVE副本中 则按画质等级调整NPC最大显示数量
        if (UEPlayerUtil.IsHostInPVEInstance())
        {
            UEClientSpecialConf spConf = UEGlobal.GetClientSpecialConf();
            if (null != spConf)
            {
                // A factor applies only when it is positive, and the product is truncated: a limit
                // of 25 with a factor of 0.5 gives 12. Levels other than these three keep the
                // unscaled limit.
                switch (config.SysSet.GeneralLevel)
                {
                    case (int)GENERAL_EFFECT_LEVEL.ACT_LOW: // 低
                        if (spConf.lowLevelPVEDungeonNpcNumFactor > 0)
                            nOrderMax = (int)(nOrderMax * spConf.lowLevelPVEDungeonNpcNumFactor);
                        break;
                    case (int)GENERAL_EFFECT_LEVEL.ACT_MID: // 中
                        if (spConf.middleLevelPVEDungeonNpcNumFactor > 0)
                            nOrderMax = (int)(nOrderMax * spConf.middleLevelPVEDungeonNpcNumFactor);
                        break;
                    case (int)GENERAL_EFFECT_LEVEL.ACT_HIGH: // 高
                        if (spConf.highLevelPVEDungeonNpcNumFactor > 0)
                            nOrderMax = (int)(nOrderMax * spConf.highLevelPVEDungeonNpcNumFactor);
                        break;
                }
            }
        }

        // 刷新当前MiniMap中的NPCList
        mLstMapNPC.Clear();

        // 刷新可见数量
        var iter = mDictNPC.GetEnumerator();
        while (iter.MoveNext())
        {
            UENPC npc = iter.Current.Value;

            if (null == npc) continue;

            // 如果不可见 立刻关显示
            if (npc.IsHide())
            {
                npc.Visible = false;
            }
            // 没到最大数量 则计录它
            else if (nOrderCount < VIS_MAX_COUNT && nOrderMax > 0)
            {
                // A limit of zero or less ranks no NPC, so every non-hidden NPC falls to the else
                // branch and is hidden.
                mVisMonsters[nOrderCount++] = npc;
            }
            // 多余的直接关闭
            else
            {
                npc.Visible = false;
            }
        }

        // 优先显示离主角近的NPC 执行一次排序
        if (nOrderCount > 0)
        {
            // Only the first nOrderCount slots are sorted, and after sorting the first nOrderMax
            // become visible. Example: 30 candidates with a limit of 20 make ranks 0 to 19 visible
            // and ranks 20 to 29 invisible.
            UEObjectUtil.QuickSort(mVisMonsters, UEObjectUtil.npcVisibleComparer, 0, nOrderCount);
            for (int i = 0; i < nOrderCount; i++)
            {
                UENPC npc = mVisMonsters[i] as UENPC;
                if (null == npc) continue;

                if (i < nOrderMax)
                {
                    npc.Visible = true;
                }
                else
                {
                    npc.Visible = false;
                }
            }
        }
    }

    private void UpdateUnknownNPCs()
    {
        UEGame game = UEGlobal.GetGame();
        uint timenow = game.RealTickTime;
        // Returns until the counter reports that its period has passed; Reset then starts the next
        // period.
        if (false == mCntQueryUnknown.IncCounter(timenow)) return;

        // 定时查询未知NPC状态
        mCntQueryUnknown.Reset(false);

        // Ids stay in the table after being sent, so they are queried again every period until
        // NPCEnter removes them.
        if (mDictUnknownNPC.Count <= 0) return;
        mLstUnknownNPCQuery.Clear();
        mLstUnknownNPCQuery.AddRange(mDictUnknownNPC.Values);
        UEC2SCmd.CmdQueryObjectInfo(mLstUnknownNPCQuery.ToArray());
        mLstUnknownNPCQuery.Clear();
    }

    public bool HaveEnemyNPCAround(float radius)
    {
        var iter = mDictNPC.GetEnumerator();
        while (iter.MoveNext())
        {
            // The live NPCs are checked directly.
            UENPC npc = iter.Current.Value;
            // Returns on the first match, so the result tells only whether such an NPC exists, not
            // which one or how many.
            if (null != npc && false == npc.IsDead() && npc.DistToHost <= radius)
                return true;
        }
        return false;
    }

    public override void OnLoadCenterChanged()
    {
        base.OnLoadCenterChanged();
        // Only the list is cleared; NPCs keep their MapIndex values, and RemoveNPCFromMap's checks
        // then reject them.
        mLstMapNPC.Clear();
    }

    // UEObject.RayTrace()返回值意为是否需要继续遍历 but UEManager.RayTrace的返回值代表是否检查到射中
    public override bool RayTrace(UERayTrace trace)
    {
        // Every selectable, non-hidden NPC is traced with no early exit; the result is true if any
        // NPC's RayTrace returned true.
        bool bHitSomeone = false;

        // 遍历搜索
        var iter = mDictNPC.GetEnumerator();
        while (iter.MoveNext())
        {
            UENPC npc = iter.Current.Value;
            if (npc.IsHide()) continue; // 跳过隐藏对象
            if (false == npc.CanSelect()) continue;

            // ！！！ 返回值不代表检查到了击中 起到检查到射线的作用
            if (npc.RayTrace(trace))
                bHitSomeone = true;
        }

        return bHitSomeone;
    }

    public Dictionary<Int64, UENPC> GetNpcDict()
    {
        return mDictNPC;
    }

    public UENPC FindNearestNPC(List<uint> idList, bool needalive = false, bool needmonster = false, bool needserv = false, bool needcansel = false)
    {
       var iter = mDictNPC.GetEnumerator();
       // The starting bound is 3000 * 3000 = 9,000,000 and is compared with DistToHost, so NPCs
       // beyond it are never returned.
       float minDist = 3000 * 3000;
       UENPC ret = null;
       while (iter.MoveNext())
       {
           UENPC npc = iter.Current.Value;
           if (null == npc) continue;
           // idList.Contains is a linear scan, so the cost grows with the id count times the NPC
           // count.
           if (!idList.Contains(npc.TID))
               continue;

           if (needalive && npc.IsDead())
               continue;

           if (needmonster && !npc.IsMonsterNPC())
               continue;

           if (needserv && !npc.IsServerNPC())
               continue;

           if (needcansel && !npc.CanSelectByTab())
               continue;

           // The strict comparison lets a later NPC at an equal distance replace the current one,
           // so a tie goes to the NPC met last in enumeration order.
           if (npc.DistToHost > minDist)
               continue;

           minDist = npc.DistToHost;
           ret = npc;
       }

       return ret;
    }
}
