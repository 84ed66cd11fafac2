/*
 * Groups precache lists by an integer key cast from GAME_PRECACHE_DEFINE. PreCache starts every
 * list under one key, Release resets the lists under every key except 1, and Reset drops all
 * entries. The key 1 entry also answers IsMonsterInLst.
 */
using System;
using System.Collections.Generic;

public class UEGamePreCacheMan
{
    public System.Action OnPreCached { set; get; }
    public Dictionary<int, PreCacheInfo> DicCacheInfo { set; get; }

    int Count { set; get; }

    public bool IsMonsterInLst(int tid)
    {
        if (null == DicCacheInfo)
            return false;
        PreCacheInfo ret = null;
        // Only the key 1 entry is searched, so a tid that appears only in other entries gives
        // false.
        if (DicCacheInfo.TryGetValue(1, out ret))
        {
            for (int i = 0, count = ret.LstCache.Count; i < count; ++i)
            {
                if (ret.LstCache[i].IsMonsterInLst(tid))
                    return true;
            }
        }
        return false;
    }

    public void Reset()
    {
        if (null != DicCacheInfo)
        {
            
            // Clear removes the entries without calling Reset on their lists, unlike Release.
            DicCacheInfo.Clear();
        }
        Count = 0;
    }

    public void PreCache(GAME_PRECACHE_DEFINE define)
    {
        Count = 0;
        PreCacheInfo ret = null;
        if (DicCacheInfo.TryGetValue((int)define, out ret))
        {
            for (int i = 0, count = ret.LstCache.Count; i < count; ++i)
            {
                ret.LstCache[i].BeginCache();
            }
        }
    }

    public void Release()
    {
        var etr = DicCacheInfo.GetEnumerator();
        while(etr.MoveNext())
        {
            // Entries under key 1 keep their cached state across Release.
            if (etr.Current.Key == 1)
                continue;
            PreCacheInfo ui_cache_info = etr.Current.Value;
            for (int i = 0; i < ui_cache_info.LstCache.Count; ++i)
            {
                ui_cache_info.LstCache[i].Reset();
            }
        }
    }
}
