/*
 * Tracks the other players the server reports, keyed by character id, and updates them each frame.
 * Tick ranks non-hidden players within 500 horizontal units for display and adds them to the
 * minimap list. It then rebuilds a nearest-first list, sends a periodic query for unknown ids,
 * ticks the players and removes those beyond 500 units through ElsePlayerLeave. ElsePlayerEnter
 * adds or re-initialises a player and ElsePlayerLeave releases one. OnLeaveWorld destroys the
 * remaining players and the two extra root objects, then nulls all collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UEPlayerMan : UEManager
{
    /// <summary>
    /// Capacity of mVisPlayers: beyond 256 eligible players, the rest are made invisible without
    /// ranking.
    /// </summary>
    private const int VIS_MAX_COUNT = 256;

    private UECounter mCntQueryUnknown;

    private Dictionary<Int64, UEElsePlayer> mDictPlayers = new Dictionary<Int64, UEElsePlayer>();
	/// <summary>
	/// UpdateUnknownElsePlayers sends the values, not the keys, and ElsePlayerEnter removes a cid
	/// when that player arrives.
	/// </summary>
	private Dictionary<Int64,long> mDictUKPlayers= new Dictionary<Int64, long>();

    public GameObject ServantParent { get; private set; }
    public GameObject FollowingParent { get; private set; }

    private List<UEElsePlayer> mLstMapPlayers = new List<UEElsePlayer>();
    /// <summary>
    /// Nearest-first copy of all players, rebuilt each Tick by UpdateDistancePlayerMap and read by
    /// GetCanCureFriendPlayer.
    /// </summary>
    private List<UEElsePlayer> mLstIncreaseDisPlayers = new List<UEElsePlayer>();
    private List<Int64> mLstUnknownPlayerQuery = new List<Int64>();
    private List<Int64> mLstRemove = new List<long>();

    private UEElsePlayer[] mVisPlayers = new UEElsePlayer[VIS_MAX_COUNT];

    public UEPlayerMan(UEWorld world)
        : base(world)
    {
        idManger = 0;

        mCntQueryUnknown = new UECounter();
        // The unknown-player query fires at most once per counter period, measured against
        // RealTickTime.
        mCntQueryUnknown.period = 10000;

        ManObj = UEMonoTools.NewGameObject("ElsePlayers");
        ServantParent = UEMonoTools.NewGameObject("Servants");
        FollowingParent = UEMonoTools.NewGameObject("Followings");
		// All three roots survive Unity scene loads, and OnLeaveWorld destroys the servant and
		// following roots explicitly.
		GameObject.DontDestroyOnLoad(ManObj);
		GameObject.DontDestroyOnLoad(ServantParent);
        GameObject.DontDestroyOnLoad(FollowingParent);
    }

    public override void Tick(uint deltime)
    {
        // The nearest-first list is built before the removal loop below, so until the next Tick it
        // can still hold players removed in this one.
        UpdatePlayerInRange(deltime);
        UpdateDistancePlayerMap();
        UpdateUnknownElsePlayers();   

        mLstRemove.Clear();
        var iter = mDictPlayers.GetEnumerator();
        while (iter.MoveNext())
        {
            UEElsePlayer ePlayer = iter.Current.Value;

            if (null == ePlayer) continue;

            // Removal uses the player's own CID. ElsePlayerLeave is then called with exit false,
            // so no leave effect plays, and with the minimap update on.
            if (ePlayer.DistToHostH > 500.0f)
            {
                mLstRemove.Add(ePlayer.CID);
                continue;
            }
            // 需要定时轮询的玩家
            ePlayer.Tick(deltime);
        }

        for(int i = 0; i < mLstRemove.Count; i++)
            ElsePlayerLeave(mLstRemove[i], false, true);

        mLstRemove.Clear();
    }

    public override bool OnEnterWorld(UEWorld uEWorld)
    {
        base.OnEnterWorld(uEWorld);

        return true;
    }

    public override bool OnLeaveWorld()
    {
        // The base is left first, before the extra roots and the players are destroyed.
        base.OnLeaveWorld();

        if (null != ServantParent)
        {
            // InGame 可能也是false
            UEMonoTools.Destroy(ServantParent, false);
            ServantParent = null;
        }

        if (null != FollowingParent)
        {
            // InGame 可能也是false
            UEMonoTools.Destroy(FollowingParent, false);
            FollowingParent = null;
        }

        // Destroying players walks a copy of the keys, so no enumerator over mDictPlayers is open
        // while each player is destroyed.
        List<Int64> lstCID = new List<long>(mDictPlayers.Keys);
        for (int i = 0; i < lstCID.Count; i++)
        {
            UEElsePlayer player = null;
            mDictPlayers.TryGetValue(lstCID[i],out player);
            if(null != player)
                player.Destroy();
        }

        mDictUKPlayers.Clear();
        mDictUKPlayers = null;

        mLstMapPlayers.Clear();
        mLstMapPlayers = null;

        mLstIncreaseDisPlayers.Clear();
        mLstIncreaseDisPlayers = null;

        mLstUnknownPlayerQuery = null;

        mLstRemove = null;

        mDictPlayers.Clear();
        mDictPlayers = null;

        lstCID.Clear();
        lstCID = null;

        // From here on the collections are null, so this instance must not be ticked or queried
        // again.
        mVisPlayers = null;

        return true;
    }

    public UEElsePlayer GetElsePlayer(Int64 cid, uint bornStamp = 0, bool onlyAlive = false)
    {
        UEElsePlayer ePlayer = null;
        mDictPlayers.TryGetValue(cid, out ePlayer);
        if (null == ePlayer) return null;

        // A bornStamp of 0 disables the stamp check; onlyAlive rejects dead players.
        if (bornStamp > 0 && ePlayer.BornStamp != bornStamp) return null;
        if (onlyAlive && ePlayer.IsDead()) return null;

        return ePlayer;
    }

    public UEPlayer GetPlayer(Int64 cid, uint bornStamp = 0, bool onlyAlive = false)
    {
        // 判断主角
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // The host is matched first and no bornStamp check applies to it; every other cid goes to
        // GetElsePlayer.
        if (null != host && host.CID == cid)
        {
            if (onlyAlive && host.IsDead()) return null;

            return host;
        }

        // 其他玩家
        return GetElsePlayer(cid, bornStamp, onlyAlive);
    }

    public UEElsePlayer ElsePlayerEnter(InfoPlayer info, bool born)
    {
		//防止查询查到出现的玩家
		if(mDictUKPlayers.ContainsKey(info.cid))
			mDictUKPlayers.Remove(info.cid);

        // A cid already present is re-initialised in place, with the third Init argument true, and
        // the same object is returned; only a new cid creates an object and adds it.
        UEElsePlayer ePlayer = GetElsePlayer(info.cid);

        if (ePlayer != null)
        {
            ePlayer.Init(info, born, true);
            return ePlayer;
        }

        ePlayer = CreateElsePlayer(info, born);
        if (null == ePlayer)
        {
            UELogMan.LogError("UEPlayerMan.ElsePlayerEnter failed to create player:" + info.cid, LoggerFile.LF_DEFAULT);
            return null;
        }
        mDictPlayers.Add(info.cid, ePlayer);

        return ePlayer;
    }

    public UEElsePlayer CreateElsePlayer(InfoPlayer info, bool born)
    {
        UEElsePlayer ePlayer = new UEElsePlayer(this);
        if (null == ePlayer) return null;

        ePlayer.SetParent(ManObj.transform);

        // 记录生成时间
        ePlayer.BornStamp = masterWorld.GetBornStamp();

        // BornStamp is set before Init; if Init fails, null is returned and ElsePlayerEnter logs
        // the failure and adds nothing.
        if (false == ePlayer.Init(info, born, false))
        {
            UELogMan.LogError("UEPlayerMan::CreateElsePlayer Error!", LoggerFile.LF_DEFAULT);
            return null;
        }

        return ePlayer;
    }

    public UEElsePlayer SeekOutElsePlayer(Int64 cid)
    {
        // The host's own id always yields null.
        if (cid == UEGlobal.GetHostPlayerID())
            return null;

        UEElsePlayer seekplayer = null;
        mDictPlayers.TryGetValue(cid, out seekplayer);
        return seekplayer;
    }

    public void ElsePlayerDisappear(Int64 cid)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // If the host had this player selected, SetInvisibleTarget gets the cid before
        // ElsePlayerLeave releases the player.
        if (null != host && cid == host.GetSelTarget())
            host.SetInvisibleTarget(cid);

        ElsePlayerLeave(cid, false, true);
    }

    public void ElsePlayerLeave(Int64 cid, bool exit, bool updatemaplist = true)
    {
        // 如果是主角 则不使用这里的销毁接口
        UEElsePlayer player = GetElsePlayer(cid);
        UEHostPlayer host = UEGlobal.GetHostPlayer();

        // An unknown cid does nothing. A missing host skips only the deselection and still lets
        // the removal go ahead.
        if (null != player)
        {
            // 取消选中对象
            if (null != host && player.CID == host.GetSelTarget())
                host.UNSelectTarget();

            // 小地图中删除
            if (updatemaplist)
                RemovePlayerFromMap(player);
            // Reset even when the minimap list is not updated, so a stale index cannot match later
            // in RemovePlayerFromMap.
            player.MapIndex = -1;

            // 离开世界时播放特效
            if (exit)
                player.PlayLeaveWorldEffect();

            // 立刻销毁
            player.Release();
            mDictPlayers.Remove(cid);
        }
    }

    // UEObject.RayTrace()返回值意为是否需要继续遍历 but UEManager.RayTrace的返回值代表是否检查到射中
    public override bool RayTrace(UERayTrace pTraceInfo)
    {
        // Every selectable, non-hidden player is traced without stopping early; true means at
        // least one player's RayTrace returned true.
        bool bispickedsomeone = false;

        // 遍历搜索
        var iter = mDictPlayers.GetEnumerator();
        while (iter.MoveNext())
        {
            UEElsePlayer ePlayer = iter.Current.Value;
            if (ePlayer.IsHide()) continue; // 跳过隐藏对象
            if (false == ePlayer.CanSelect()) continue;

            // ！！！ 返回值不代表检查到了击中 起到检查到射线穿过的作用
            if (ePlayer.RayTrace(pTraceInfo))
                bispickedsomeone = true;
        }

        return bispickedsomeone;
    }

    private void RemovePlayerFromMap(UEElsePlayer player)
    {
        if (null == player) return;

        // 检查是否在地图列表中
        int nIndex = player.MapIndex;
        // The range and identity checks stop a stale MapIndex from removing another player's slot,
        // for example after OnLoadCenterChanged cleared the list.
        if (nIndex < 0 || nIndex >= mLstMapPlayers.Count) return;
        UEElsePlayer eplayerVerify = mLstMapPlayers[nIndex];
        if (eplayerVerify != player) return;

        // 拿不到实际Index
        int nLastIndex = mLstMapPlayers.Count - 1;
        // Constant-time swap-remove: the last player takes the freed index and its MapIndex is
        // updated, which keeps each MapIndex equal to its list position.
        if (mLstMapPlayers.Count > 1 && nIndex != nLastIndex)
        {
            eplayerVerify = mLstMapPlayers[nLastIndex];
            mLstMapPlayers[nIndex] = eplayerVerify;
            eplayerVerify.MapIndex = nIndex;
            mLstMapPlayers.RemoveAt(nLastIndex);
        }
        // 最后或唯一的一个 直接删除
        else
        {
            mLstMapPlayers.RemoveAt(nIndex);
        }
    }

    // 每Tick都会随着摄像机转动不停刷新Player的Visible属性 所以显示隐藏UEPlayer是用户可以操作的
    private void UpdatePlayerInRange(uint deltime)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEConfig config = UEGlobal.GetConfig();

        // Until the host's entity resource is ready and config exists, no visibility or minimap
        // update happens this tick.
        if (null == host || false == host.IsResReady(UEMODEL_TYPE.ENTITY) || null == config)
            return;

        // 专用于Sort可见数组的变量
        int nOrderCount = 0;
        int nOrderMax = UEGlobal.GetConfig().SysSet.PlayerMaxShowNum;

        // 刷新可见数量
        var iter = mDictPlayers.GetEnumerator();
        while (iter.MoveNext())
        {
            UEElsePlayer eplayer = iter.Current.Value;

            if (null == eplayer)
                continue;

            // 判断玩家是否离主角超过500米
            if (eplayer.DistToHostH > 500.0f)
            {
                // Players beyond 500 horizontal units are hidden here and removed later in the
                // same Tick.
                eplayer.Visible = false;
            }
            // 如果不可见
            else if (eplayer.IsHide())
            {
                eplayer.Visible = false;
            }
            else
            {
                // 范围内 加入小地图列表
                if (AddToMapList(eplayer))
                    eplayer.MapIndex = mLstMapPlayers.Count - 1;

                // 计录它
                if (nOrderCount < VIS_MAX_COUNT && nOrderMax > 0)
                {
                    // MapIndex is set only when AddToMapList actually appended, so Count - 1 is
                    // that player's slot. A limit of zero or less ranks no one and hides every
                    // eligible player.
                    mVisPlayers[nOrderCount++] = eplayer;
                }
                // 多余的直接关闭
                else
                {
                    eplayer.Visible = false;
                }
            }
        }

        // 执行一次排序
        if (nOrderCount > 0)
        {
            // After the first nOrderCount slots are sorted, ranks below nOrderMax become visible:
            // 15 eligible players with a limit of 10 show ranks 0 to 9 and hide ranks 10 to 14.
            UEObjectUtil.QuickSort(mVisPlayers, UEObjectUtil.playerVisibleComparer, 0, nOrderCount);
            for (int i = 0; i < nOrderCount; i++)
            {
                UEElsePlayer eplayer = mVisPlayers[i];
                if (null != eplayer)
                    eplayer.Visible = (i < nOrderMax);
            }
        }
    }

    /// <summary>
    /// A player already listed keeps its slot and gets false; true means the player is now the last
    /// element, which the caller relies on to set MapIndex.
    /// </summary>
    private bool AddToMapList(UEElsePlayer player)
    {
        // 防止重复添加
        for (int i = 0; i < mLstMapPlayers.Count; i++)
        {
            if (mLstMapPlayers[i] == player)
                return false;
        }

        mLstMapPlayers.Add(player);

        return true;
    }

    public override void OnLoadCenterChanged()
    {
        base.OnLoadCenterChanged();
        // Only the list is cleared; players keep their MapIndex values, which
        // RemovePlayerFromMap's checks then reject.
        mLstMapPlayers.Clear();
    }

    private void UpdateUnknownElsePlayers()
    {
        UEGame game = UEGlobal.GetGame();
        uint timenow = game.RealTickTime;
        if (false == mCntQueryUnknown.IncCounter(timenow)) return;

        // 定时查询未知玩家信息
        mCntQueryUnknown.Reset(false);

        // The table is emptied after the query, so each unknown cid is asked for once unless it is
        // added again.
        if (mDictUKPlayers.Count <= 0) return;
        mLstUnknownPlayerQuery.Clear();
        mLstUnknownPlayerQuery.AddRange(mDictUKPlayers.Values);
        UEC2SCmd.CmdQueryObjectInfo(mLstUnknownPlayerQuery.ToArray());
        mDictUKPlayers.Clear();
    }

    private void UpdateDistancePlayerMap()
    {
        //首先列出所有玩家 再按照距离由近到远排序
        mLstIncreaseDisPlayers.Clear();
        var iter = mDictPlayers.GetEnumerator();
        while (iter.MoveNext())
            mLstIncreaseDisPlayers.Add(iter.Current.Value);

        // 遍历整个列表进行排序
        for (int i = 0; i < mLstIncreaseDisPlayers.Count - 1; i++)
        {
            // Bubble sort ascending by DistToHostH, quadratic in the player count; the strict
            // comparison keeps equal distances in enumeration order. Example: distances 8, 3, 5
            // end as 3, 5, 8.
            for (int j = 0; j < mLstIncreaseDisPlayers.Count - 1 - i; j++)
            {
                //前面的大于后面的 调换位置
                if (mLstIncreaseDisPlayers[j].DistToHostH > mLstIncreaseDisPlayers[j + 1].DistToHostH)
                {
                    UEElsePlayer tempObj = mLstIncreaseDisPlayers[j];
                    mLstIncreaseDisPlayers[j] = mLstIncreaseDisPlayers[j + 1];
                    mLstIncreaseDisPlayers[j + 1] = tempObj;
                }
            }
        }
    }

    public UEElsePlayer GetCanCureFriendPlayer()
    {
        if (mLstIncreaseDisPlayers.Count <= 0)
            return null;

        for (int i = 0; i < mLstIncreaseDisPlayers.Count; i++)
        {
            UEElsePlayer player = mLstIncreaseDisPlayers[i];
            if (null == player) continue;
            // Returns the nearest player who is dying, not dead, not being cured and within 2.0
            // horizontal units, using the order from the last UpdateDistancePlayerMap run.
            if (player.IsDying() 
                && false == player.CureParam.isBeingCured
                && false == player.IsDead()
                && player.DistToHostH <= 2.0f)
                return player;
        }
        return null;
    }

    public Dictionary<Int64, UEElsePlayer> GetPlayerDict()
    {
        return mDictPlayers;
    }

    public List<UEElsePlayer> GetMapPlayer()
    {
        return mLstMapPlayers;
    }
}
