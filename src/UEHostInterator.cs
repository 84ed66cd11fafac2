/*
 * Keeps a set of objects the host is interacting with, each with its own countdown.
 * UEHostInteratorMan keys one UEHostInterator per object id. AddInterator either creates an entry
 * or refreshes the type and timer of an existing one. Tick subtracts the elapsed time from every
 * entry and drops those at or below zero. An entry therefore lasts LIFE_TOTAL_CNT time units after
 * its last AddInterator call unless it is added again.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 主角交互单位
/// </summary>
public class UEHostInterator
{
    /// <summary>
    /// 交互存活时间
    /// </summary>
    const int LIFE_TOTAL_CNT = 20000;

    /// <summary>
    /// 剩余存活计时
    /// </summary>
    int mLeftCnt;    

    /// <summary>
    /// A new entry starts with the full lifetime.
    /// </summary>
    public UEHostInterator(long id, INTERACT_TYPE type)
    {
        InteractType = type;
        ObjID = id;
        mLeftCnt = LIFE_TOTAL_CNT;
    }

    /// <summary>
    /// 交互对象ID
    /// </summary>
    public long ObjID { get; set; }

    /// <summary>
    /// 交互类型
    /// </summary>
    public INTERACT_TYPE InteractType { get; set; }

    /// <summary>
    /// 剩余计时
    /// </summary>
    public int LeftCnt
    {
        get { return mLeftCnt; }
    }

    /// <summary>
    /// 重新计时
    /// </summary>
    public void ResetCnt()
    {
        mLeftCnt = LIFE_TOTAL_CNT;
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <param name="deltime"></param>
    public void Tick(uint deltime)
    {
        // The count can go below zero; the manager removes the entry on the same Tick.
        mLeftCnt -= (int)deltime;
    }

}

/// <summary>
/// 主角交互管理器
/// </summary>
public class UEHostInteratorMan
{
    /// <summary>
    /// One entry per object id; AddInterator never inserts a second entry for an id.
    /// </summary>
    private Dictionary<long, UEHostInterator> mDictInterator = new Dictionary<long, UEHostInterator>();
    /// <summary>
    /// Reused removal buffer, because removing from a Dictionary while enumerating it throws
    /// InvalidOperationException.
    /// </summary>
    private List<long> mLstRemove = new List<long>();

    public UEHostInteratorMan()
    {
    }

    public void Clear()
    {
        mDictInterator.Clear();
    }

    /// <summary>
    /// Returns null when the id has no entry, which IsHostInterator relies on.
    /// </summary>
    public UEHostInterator GetInterator(long id)
    {
        UEHostInterator intreator;
        mDictInterator.TryGetValue(id, out intreator);
        return intreator;
    }

    public void AddInterator(long id, INTERACT_TYPE type)
    {
        // An existing id is refreshed in place, because Dictionary.Add would throw on a duplicate
        // key.
        UEHostInterator hostInteractor = GetInterator(id);
        if (hostInteractor != null)
        {
            hostInteractor.InteractType = type;
            hostInteractor.ResetCnt();
        }
        else
        {
            hostInteractor = new UEHostInterator(id, type);
            mDictInterator.Add(id, hostInteractor);
        }
    }

    public bool IsHostInterator(long id)
    {
        return GetInterator(id) != null;
    }

    /// <summary>
    /// Example with 33 ms frames: after 606 ticks an entry has 2 left, and tick 607 takes it to
    /// -31, so it is removed.
    /// </summary>
    public void Tick(uint deltime)
    {
        mLstRemove.Clear();
        Dictionary<long, UEHostInterator>.Enumerator e = mDictInterator.GetEnumerator();
        while (e.MoveNext())
        {
            if (e.Current.Value != null)
            {
                e.Current.Value.Tick(deltime);

                if (e.Current.Value.LeftCnt <= 0)
                {
                    // AddInterator creates each entry with ObjID equal to its dictionary key, so
                    // the key removed here is the one the entry is stored under.
                    mLstRemove.Add(e.Current.Value.ObjID);
                }
            }
        }
        
        for (int i = 0; i < mLstRemove.Count; i++ )
        {
            mDictInterator.Remove(mLstRemove[i]);
        }

    }
}
