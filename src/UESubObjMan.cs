/*
 * Tracks sub-objects keyed by Int64 id and ticks them each frame. Tick first removes entries at
 * 500 or more horizontal units from the host, then removes those whose ShouldDisappear is true and
 * ticks the rest. Both passes collect keys in one fixed buffer and release those objects through
 * SubObjLeave after enumeration ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UESubObjMan : UEManager
{
    /// <summary>
    /// At most 128 keys are removed per pass; further matches stay in the dictionary until a later
    /// tick collects them.
    /// </summary>
    private const int SIZE_REMOVETAB = 128;

    private Dictionary<Int64, UESubObj> mDictSubObj = new Dictionary<long, UESubObj>();
    private Int64[] lstRemove = new Int64[SIZE_REMOVETAB];

    public UESubObjMan(UEWorld world)
        : base(world)
    {
        idManger = 3;

        ManObj = UEMonoTools.NewGameObject("SubObjects");
        GameObject.DontDestroyOnLoad(ManObj);
    }

    public Dictionary<Int64, UESubObj> GetSubObjDict()
    {
        return mDictSubObj;
    }

    public override void Tick(uint deltime)
    {
        UpdateSubObjInRange(deltime);

        int nremove = 0;
        var iter = mDictSubObj.GetEnumerator();
        while (iter.MoveNext())
        {
            UESubObj sub = iter.Current.Value;

            if (sub.ShouldDisappear())
            {
                if (nremove < SIZE_REMOVETAB)
                {
                    lstRemove[nremove] = iter.Current.Key;
                    ++nremove;
                }
            }
            else
            {
                sub.Tick(deltime);
            }
        }

        for (int i = 0; i < nremove; i++)
        {
            SubObjLeave(lstRemove[i]);
        }
    }

    public UESubObj GetSubObj(Int64 sid, uint bornStamp = 0)
    {
        UESubObj sub = null;

        mDictSubObj.TryGetValue(sid, out sub);
        if (null == sub) return null;

        if (bornStamp > 0 && bornStamp != sub.BornStamp) return null;

        return sub;
    }

    // 子物体的生成不会跟随父对象的Hide属性
    public bool SubObjEnter(InfoSubObj info, bool born,float startTime)
    {
        UESubObj sub = GetSubObj(info.sid);

        // An existing sid is not recreated; it is revived with SetDead(false), and true is
        // returned.
        if (null == sub)
        {
            sub = CreateSubObj(info, born, startTime);
            // False is returned both when Init fails and when the new object is not visible after
            // Init.
            if (null == sub) return false;

            mDictSubObj.Add(info.sid, sub);
        }
        else sub.SetDead(false);

        return true;
    }

    public UESubObj CreateSubObj(InfoSubObj info, bool born,float startTime)
    {
        UESubObj sub = new UESubObj(this);
        if (null == sub) return null;

        // 建立子物体生成器
        sub.SetParent(ManObj.transform);

        // 记录生成时间
        sub.BornStamp = masterWorld.GetBornStamp();

        // 子物体可能在视界范围外创建
        sub.BornInSight = born;

        if (false == sub.Init(info, startTime))
        {
            UELogMan.LogError("UESubObjMan::CreateSubObj Error! " + info.sid, LoggerFile.LF_DEFAULT);
            return null;
        }

        // An object that is not visible after Init is released and returned as null, so
        // SubObjEnter reports failure.
        if (!sub.Visible)
        {
            sub.Release();
            return null;
        }

        return sub;
    }

    public void SubObjLeave(Int64 sid, bool isDirectLeave = true)
    {
        UESubObj sub = GetSubObj(sid);
        if (null != sub)
        {
            // 非直接离开 标记死亡 稍后销毁
            if (isDirectLeave == false)
            {
                // The object stays in the dictionary marked dead, and Tick removes it once
                // ShouldDisappear returns true.
                sub.SetDead(true);
            }
            // 直接离开 则立刻销毁
            else
            {
                sub.Release();
                sub = null;
                mDictSubObj.Remove(sid);
            }
        }
    }

    private void UpdateSubObjInRange(uint deltime)
    {
        // 批量销毁
        int nremove = 0;
        var iter = mDictSubObj.GetEnumerator();
        while (iter.MoveNext())
        {
            UESubObj sub = iter.Current.Value;

            // The cut here is >= 500, while the NPC and player managers remove only above 500.
            if (sub.DistToHostH >= 500.0f)
            {
                if (nremove < SIZE_REMOVETAB)
                {
                    lstRemove[nremove] = iter.Current.Key;
                    nremove++;
                }
            }
        }

        for (int i = 0; i < nremove; i++)
        {
            SubObjLeave(lstRemove[i]);
        }
    }

    public override bool OnEnterWorld(UEWorld uEWorld)
    {
        base.OnEnterWorld(uEWorld);
        return true;
    }

    public override bool OnLeaveWorld()
    {
        base.OnLeaveWorld();

        // Every sub-object is released and the collections are then nulled, so this instance must
        // not be ticked again.
        var iter = mDictSubObj.GetEnumerator();
        while (iter.MoveNext())
        {
            if (null != iter.Current.Value)
                iter.Current.Value.Release();
        }
        mDictSubObj.Clear();
        mDictSubObj = null;

        lstRemove = null;

        return true;
    }
}
