/*
 * Keeps the client's world matters (items, money, mines, dynamic objects) keyed by id. It creates
 * a matter when the server reports it entering and releases it when it leaves. Each Tick first
 * recomputes visibility and the map list from the distance to the host player. It then ticks live
 * matters, drops those flagged for removal or beyond 500 horizontal units, and finally advances
 * the pick-up fly effects. Matters and the map list are linked through MapIndex, which must equal
 * the matter's slot in mLstMapMatter or be -1.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LANRAREL;
using BelraVex;

public class UEMatterMan : UEManager
{
    // matter dic
    private Dictionary<long, UEMatter> mDictMatter = new Dictionary<long, UEMatter>();

    // map matter
    private List<UEMatter> mLstMapMatter = new List<UEMatter>();

    /// <summary>
    /// Scratch list of ids to drop. It is filled while the dictionary is enumerated and drained
    /// afterwards, because removing from a Dictionary during enumeration throws.
    /// </summary>
    private List<long> mLstRemove = new List<long>();

    // 拾取的飞出特效
    private List<UEMatterPickFly> mLstPickFly = new List<UEMatterPickFly>();

    public UEMatterMan(UEWorld world)
        : base(world)
    {
        // 管理器ID
        idManger = UEManager.MAN_TYPE.MAN_MATTER;

        // Every created matter is parented under this object. DontDestroyOnLoad keeps it alive
        // across scene loads, and the base OnLeaveWorld destroys it.
        ManObj = UEMonoTools.NewGameObject("Matters");
        UnityEngine.Object.DontDestroyOnLoad(ManObj);
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy, so changes made through it act directly on
    /// the manager's data.
    /// </summary>
    public Dictionary<long, UEMatter> GetMatterDict()
    {
        return mDictMatter;
    }

    /// <summary>
    /// Ticks each fly effect. When one reports done, it is released and removed by moving the last
    /// entry into its slot; --i makes the moved entry tick in this same pass. Example: with
    /// [A,B,C], if A finishes the list becomes [C,B] and C is ticked next at index 0. A null entry
    /// ends the pass for this call.
    /// </summary>
    private void TickPickFlyInfo(uint deltime)
    {
        for (int i = 0; i < mLstPickFly.Count; i++)
        {
            if (mLstPickFly[i] == null)
            {
                return;
            }
            if (mLstPickFly[i].Tick(deltime))
            {
                mLstPickFly[i].Release();

                int lastindex = mLstPickFly.Count - 1;
                if (mLstPickFly.Count > 1 && i != lastindex)
                {
                    UEMatterPickFly lastOne = mLstPickFly[lastindex];
                    mLstPickFly[i] = lastOne;
                    mLstPickFly.RemoveAt(lastindex);
                    --i;
                }
                else
                {
                    mLstPickFly.RemoveAt(i);
                }
            }
        }
    }

    // 管理器的逻辑跳动
    public override void Tick(uint deltime)
    {
        // Runs first so MapIndex values are current before MatterLeave calls RemoveMatterFromMap
        // below.
        UpdateMatterInRanges(deltime);

        // remove

        mLstRemove.Clear();

        var it = mDictMatter.GetEnumerator();
        while (it.MoveNext())
        {
            UEMatter one = it.Current.Value;
            if (null == one)
            {
                continue;
            }
            if (one.ShouldRemove)
            {
                mLstRemove.Add(it.Current.Key);
            }
            else
            {
                one.Tick(deltime);
            }

            // Far matters that are not flagged are still ticked before being dropped. A matter
            // that is both flagged and far is queued twice, and the second MatterLeave finds no
            // entry and returns.
            if (one.DistToHostH > 500f)
            {
                // 不在视野范围
                mLstRemove.Add(it.Current.Key);
            }
        }

        for (int i = 0; i < mLstRemove.Count; ++i)
        {
            MatterLeave(mLstRemove[i]);
        }

        mLstRemove.Clear();

        TickPickFlyInfo(deltime);
    }

    private void UpdateMatterInRanges(uint deltime)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEConfig config = UEGlobal.GetConfig();

        // Without a host whose entity resources are ready, or without a config, nothing is
        // updated, and the map list and MapIndex values keep their previous contents.
        if (host == null || !host.IsResReady(UEMODEL_TYPE.ENTITY) || config == null)
        {
            return;
        }

        // The map list is rebuilt from scratch on each call, and every non-null matter gets a
        // fresh MapIndex below.
        mLstMapMatter.Clear();

        //////////////////////////////////////////////////
        //update all matters for display
        var iter = mDictMatter.GetEnumerator();
        while (iter.MoveNext())
        {
            UEMatter it = iter.Current.Value;
            if (null == it)
            {
                continue;
            }

            bool visible = it.DistToHostH <= config.SysSet.MatterViewRadius;
            if (visible && it.IsMine())
            {
                UEMatterMine mine = it as UEMatterMine;
                if (mine != null
                    && mine.MineConf != null
                    && mine.MineConf.hide_when_uncollectable > 0)
                {
                    // A mine configured to hide when uncollectable stays hidden while GatherCheck
                    // returns non-zero, the same result that FindNearestGatherableMine treats as
                    // failing.
                    if (mine.GatherCheck(false, 0x098) != 0)
                    {
                        visible = false;
                    }
                }
            }
            it.Visible = visible;
            // Map membership uses a different radius from visibility and leaves out hidden
            // matters. MapIndex records the slot just appended.
            if (it.DistToHostH <= config.SysSet.SevNPCViewRadius && !it.IsHide())
            {
                it.MapIndex = mLstMapMatter.Count;
                mLstMapMatter.Add(it);
            }
            else
            {
                it.MapIndex = -1;
            }
        }
    }

    // 进入一个场景
    public override bool OnEnterWorld(UEWorld uEWorld)
    {
        base.OnEnterWorld(uEWorld);
        return true;
    }

    // 离开一个场景
    public override bool OnLeaveWorld()
    {
        // The base call destroys the Matters GameObject before the matters themselves are
        // released.
        base.OnLeaveWorld();

        var it = mDictMatter.GetEnumerator();
        while (it.MoveNext())
        {
            if (it.Current.Value != null)
            {
                it.Current.Value.Release();
            }
        }

        for (int i = 0; i < mLstPickFly.Count; i++)
        {
            mLstPickFly[i].Release();
            mLstPickFly[i] = null;
        }

        // 释放内存
        mDictMatter.Clear();
        // The collections are set to null here, so the methods of this instance that read them
        // cannot run afterwards.
        mDictMatter = null;

        mLstMapMatter.Clear();
        mLstMapMatter = null;

        mLstRemove.Clear();
        mLstRemove = null;

        mLstPickFly.Clear();
        mLstPickFly = null;

        return true;
    }

    /// <summary>
    /// A bornStamp of 0 skips the stamp check. A non-zero stamp must equal the matter's BornStamp,
    /// so a lookup with stamp 7 returns null for a stored matter stamped 8.
    /// </summary>
    public UEMatter GetMatter(long mid, uint bornStamp = 0)
    {
        UEMatter matter = null;
        mDictMatter.TryGetValue(mid, out matter);
        if (matter == null)
        {
            return null;
        }
        if (bornStamp > 0 && bornStamp != matter.BornStamp)
        {
            return null;
        }
        return matter;
    }

    public string GetMatterName(long mid)
    {
        // Returns an empty string without reading mid.
        return string.Empty;
    }

    /// <summary>
    /// An id that is already present is reset in place and reported as success; nothing is created
    /// and born is not applied. A new matter is stored only if creation succeeds.
    /// </summary>
    public bool MatterEnter(InfoMatter info, bool born = false)
    {
        UEMatter exist = GetMatter(info.mid);
        if (exist != null)
        {
            exist.Reset();
            return true;
        }

        UEMatter matter = CreateMatter(info, born);
        if (matter == null)
        {
            UELogMan.LogError("UEMatterMan.MatterEnter failed to create Matter:" + info.mid.ToString());
            return false;
        }
        mDictMatter.Add(info.mid, matter);
        return true;
    }

    /// <summary>
    /// Picks the subclass from info.type, then sets the parent, BornStamp and BornInSight before
    /// Init runs. An unknown type or a failed Init logs an error and returns null. Nothing is added
    /// to the dictionary here; MatterEnter does that.
    /// </summary>
    public UEMatter CreateMatter(InfoMatter info, bool born)
    {
        UEMatter matter = null;
        switch (info.type)
        {
            case UEMatter.MATTER_TYPE.ITEM:
                matter = new UEMatterItem(this);
                break;
            case UEMatter.MATTER_TYPE.MONEY:
                matter = new UEMatterMoney(this);
                break;
            case UEMatter.MATTER_TYPE.MINE:
                matter = new UEMatterMine(this);
                break;
            case UEMatter.MATTER_TYPE.DYNAMIC_OBJ:
                matter = new UEMatterDynObj(this);
                break;
            default:
                UELogMan.LogError("Wrong mattet type: " + info.type);
                break;
        }
        if (matter == null)
        {
            return null;
        }
        matter.SetParent(ManObj.transform);
        matter.BornStamp = masterWorld.GetBornStamp();
        matter.BornInSight = born;
        if (false == matter.Init(info))
        {
            UELogMan.LogError("UEMatterMan::CreateMatter Error!");
            return null;
        }
        return matter;
    }

    /// <summary>
    /// Starts a disappear effect but leaves the entry in the dictionary. Mines with a non-empty
    /// mine_action play that action and fade out; every other matter uses the normal disappear.
    /// </summary>
    public void MatterDisappear(long mid)
    {

        UEMatter matter = GetMatter(mid);
        if (null == matter)
        {
            return;
        }
        UEMatterMine mine = matter as UEMatterMine;
        if (mine != null)
        {
            MINE_CONFIG mc = mine.MineConf;
            if (mc != null && mc.mine_action != string.Empty && mc.mine_action != null)
            {
                matter.PlaySkillAction(mc.mine_action, false);
                matter.Disappear(UEMatter.DISAPPEAR_TYPE.FADEOUT);
                return;
            }
        }
        matter.Disappear(UEMatter.DISAPPEAR_TYPE.NORMAL);

    }

    /// <summary>
    /// Removes in this order: out of the map list (which fixes the index of any moved entry),
    /// MapIndex cleared, resources released, then the dictionary entry. Unknown ids are ignored.
    /// </summary>
    public void MatterLeave(long mid)
    {
        UEMatter matter = GetMatter(mid);
        if (null == matter)
        {
            return;
        }

        if (matter != null)
        {
            RemoveMatterFromMap(matter);
            matter.MapIndex = -1;
            matter.Release();
            mDictMatter.Remove(mid);
        }
    }

    /// <summary>
    /// Queues a fly effect toward cid using the matter's effect and hit path, adds the amount for
    /// money drops, then starts the normal disappear.
    /// </summary>
    public void MatterPickup(long mid, long cid)
    {
        UEMatter matter = GetMatter(mid);
        if (null == matter)
        {
            return;
        }


        UEMatterPickFly pickFly = new UEMatterPickFly(cid, matter.PickFlyEffect, matter.PickHitEffectPath);
        if (matter.IsMoney())
        {
            pickFly.MoneyAmount = matter.MatterInfo.money;
        }
        mLstPickFly.Add(pickFly);

        // Cleared once the fly object holds it, so the effect is now reached only through
        // mLstPickFly.
        matter.PickFlyEffect = null;

        matter.Disappear(UEMatter.DISAPPEAR_TYPE.NORMAL);
    }

    /// <summary>
    /// Swap-with-last removal that keeps MapIndex equal to the list slot. Removing A from [A,B,C]
    /// moves C into slot 0 and sets C.MapIndex to 0, giving [C,B]. An index out of range, or one
    /// pointing at a different matter, leaves the list untouched.
    /// </summary>
    private void RemoveMatterFromMap(UEMatter matter)
    {
        if (matter == null)
        {
            return;
        }
        int mapindex = matter.MapIndex;
        if (mapindex < 0 || mapindex >= mLstMapMatter.Count)
        {
            return;
        }
        UEMatter theOne = mLstMapMatter[mapindex];
        if (theOne != matter)
        {
            return;
        }
        int lastindex = mLstMapMatter.Count - 1;
        if (mLstMapMatter.Count > 1 && mapindex != lastindex)
        {
            theOne = mLstMapMatter[lastindex];
            mLstMapMatter[mapindex] = theOne;
            theOne.MapIndex = mapindex;
            mLstMapMatter.RemoveAt(lastindex);
        }
        else
        {
            mLstMapMatter.RemoveAt(mapindex);
        }
    }

    /// <summary>
    /// Scans every mine with no distance limit. Among those whose GatherCheck returns 0, it keeps
    /// the one with the smallest DistToHost, and returns null when none pass.
    /// </summary>
    public UEMatterMine FindNearestGatherableMine(bool keeping, uint checkmask = 0xFFFFFFFF)
    {
        UEMatterMine mine = null;
        var iter = mDictMatter.GetEnumerator();
        while (iter.MoveNext())
        {
            UEMatter it = iter.Current.Value;
            if (it == null)
            {
                continue;
            }
            if (false == it.IsMine())
            {
                continue;
            }

            if (it.GatherCheck(keeping, checkmask) != 0)
            {
                continue;
            }
            if (mine == null || it.DistToHost < mine.DistToHost)
            {
                mine = it as UEMatterMine;
            }
        }
        return mine;
    }

    /// <summary>
    /// Considers only visible mines with this template id, as set by the last range update, and
    /// returns one only if it is closer than 999. With needcangather set, the mine must also pass
    /// GatherCheck with a fixed mask.
    /// </summary>
    public UEMatterMine FindNearestMine(uint tid, bool needcangather = false)
    {
        UEMatterMine mine = null;
        float dist = 999;

        var iter = mDictMatter.GetEnumerator();
        while (iter.MoveNext())
        {
            UEMatter it = iter.Current.Value;
            if (it == null || it.TID != tid || false == it.IsMine() || false == it.Visible)
            {
                continue;
            }

            UEMatterMine tmpMine = it as UEMatterMine;
            if (needcangather)
            {
                if (tmpMine.GatherCheck(false, 0xFFFFFFFE) != 0)
                {
                    continue;
                }
            }


            if (tmpMine.DistToHost < dist)
            {
                mine = tmpMine;
                dist = tmpMine.DistToHost;
            }
        }
        return mine;
    }
}
