/*
 * Keeps loaded UEEffect instances for reuse, grouped by effect name. UEEffectMan.LoadEffect first
 * reuses an idle item from the name's UECachedItemMan, then reclaims one from a pending-release
 * list, and only then loads a new effect. CacheEffect hands an effect back by its current use mask
 * and marks it idle. CachedCount is capped by MaxCachCount: when the cache is full,
 * RemoveUnUsedItem moves one releasable item from the least recently touched group to mReleaseLst,
 * and Update destroys that list one item at a time. Effects loaded beyond the cap go to a plain
 * list outside the cache, and OnLeaveScene and CleaningUpMemory prune each group and recount
 * CachedCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Wraps one effect with an in-use flag and a read counter. The owning manager keys it by the
    /// effect's current use mask, so that key changes whenever AddUseMask is called.
    /// </summary>
    public class UECachedItem
    {
        protected UEEffect mData;
        /// <summary>
        /// Counts reads. GetData and the manager's AddItem raise it, ReleaseAccess sets it back to
        /// zero, and SortByNum uses it to choose the eviction order.
        /// </summary>
        protected int mLastAccess = 0;

        public UECachedItem()
        { 
        }

        public string DataName
        {
            get;
            set;
        }

        public bool InUse
        {
            get;
            set;
        }

        public int LastAccess
        {
            get
            {
                return mLastAccess;
            }
            set
            {
                mLastAccess = value;
            }
        }
        
        public UEEffect Effect
        {
            get { return mData; }
        }

        public void ReleaseAccess()
        {
            LastAccess = 0;
        }

        /// <summary>
        /// If T is not a UEEffect, mData becomes null, and every null check below then treats this
        /// as an empty item.
        /// </summary>
        public void SetData<T>(T data)
        {
            mData = data as UEEffect;
        }

        /// <summary>
        /// Each successful read increments mLastAccess. The manager's per-frame Update also calls
        /// this, so every live item's count grows by one each frame.
        /// </summary>
        public UEEffect GetData()
        {
            if (null == mData)
            {
                return null;
            }

            mLastAccess++;
            return mData;
        }

        /// <summary>
        /// Returns -1 for an empty item. The manager removes dictionary entries by this value, so
        /// read it before ReleaseItem clears mData.
        /// </summary>
        internal long GetUseMask()
        {
            if (null == mData)
            {
                return -1;
            }
            return mData.UseMask;
        }

        /// <summary>
        /// Delegates to the effect, and the mask it returns becomes the item's new dictionary key;
        /// callers remove the old key first.
        /// </summary>
        internal long AddUseMask()
        {
            if (null == mData)
            {
                return -1;
            }
            return mData.AddUseMask();
        }

        /// <summary>
        /// An empty item can always be released. Otherwise the item must be idle and its stay type
        /// must not be GAME_LIFE.
        /// </summary>
        internal bool CanRelease()
        {
            if (null == mData)
            {
                return true;
            }
            if (InUse)
            {
                return false;
            }

            if (mData.StayType == ASSET_STAY_TYPE.GAME_LIFE)
            {
                return false;
            }
            return true;
        }

        internal bool IsGameStay()
        {
            if (null == mData)
            {
                return false;
            }
            if (mData.StayType == ASSET_STAY_TYPE.GAME_LIFE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Destroys the effect only when the item is idle and its stay type passes
        /// CanReleaseInLoading. A true result tells the manager to drop its entry.
        /// </summary>
        public bool OnLeaveScene()
        {
            if (InUse)
            {
                return false;
            }
            if (null != mData)
            {
                if (CanReleaseInLoading(mData.StayType))
                {
                    ReleaseItem();
                    return true;
                }
            }
            return false;
        }

        internal void ReleaseItem()
        {
            if (null != mData)
            {
                InUse = false;
                ReleaseAccess();
                mData.Destroy();
                mData = null;
            }
        }

        /// <summary>
        /// Checks GAME_LIFE first, so it is kept even if it sorts below SCENE_LIEF. Past that check
        /// the result depends on enum order: types at or below SCENE_LIEF are released and higher
        /// ones are kept.
        /// </summary>
        private bool CanReleaseInLoading(ASSET_STAY_TYPE staytype)
        {
            if (staytype == ASSET_STAY_TYPE.GAME_LIFE)
            {
                return false;
            }

            if (staytype <= ASSET_STAY_TYPE.SCENE_LIEF)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sorts ascending by LastAccess, so after sorting the least-read items come first.
        /// </summary>
        public static int SortByNum(UECachedItem left, UECachedItem right)
        {
            if (left.LastAccess < right.LastAccess)
            {
                return -1;
            }
            else if (left.LastAccess == right.LastAccess)
            {
                return 0;
            }

            return 1;
        }
    }

    /// <summary>
    /// Holds all cached items for one effect name, both in a dictionary keyed by use mask and in a
    /// list; every removal updates both. AccessTime records the last add or touch, and UEEffectMan
    /// uses it to order eviction between managers.
    /// </summary>
    public class UECachedItemMan
    {
        protected Dictionary<long, UECachedItem> mCachedItemMap = new Dictionary<long, UECachedItem>();
        protected List<UECachedItem> mCachedLst = new List<UECachedItem>();

        public UECachedItemMan(string name)
        {
            DataName = name;
        }

        public float AccessTime
        {
            get;
            set;
        }

        public Dictionary<long, UECachedItem> CachedItemMap
        {
            get
            {
                return mCachedItemMap;
            }
        }

        public string DataName
        {
            get;
            set;
        }

        public List<UECachedItem> CachedLst
        {
            get
            {
                return mCachedLst;
            }
        }

        public int GetCount()
        {
            return mCachedItemMap.Count;
        }

        public void PreCacheItem()
        {

        }

        /// <summary>
        /// Used for items reclaimed from the release list. The item is marked in use and re-keyed
        /// under a fresh use mask; Dictionary.Add throws if that mask is already a key.
        /// </summary>
        public void AddItem(UECachedItem item)
        {
            // Runs before the item joins mCachedLst, so the game-stay check sees only the items
            // that were already there.
            SetSceneStayIfHasGameStay(item);
            item.InUse = true;
            item.LastAccess++;
            long hashid = item.AddUseMask();
            mCachedItemMap.Add(hashid, item);
            mCachedLst.Add(item);
            AccessTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Follows the same steps as the other overload, but first wraps a freshly loaded effect in
        /// a new item.
        /// </summary>
        public void AddItem<T>(string name, T itemdata)
        {
            UECachedItem item = new UECachedItem();
            item.SetData<T>(itemdata);
            item.DataName = name;
            SetSceneStayIfHasGameStay(item);
            item.InUse = true;
            item.LastAccess++;
            long hashid = item.AddUseMask();
            mCachedItemMap.Add(hashid, item);
            mCachedLst.Add(item);
            AccessTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Reads the first list item, which also bumps its LastAccess. Returns null when the list
        /// is empty or that item holds no effect.
        /// </summary>
        public UEEffect GetItemData()
        {
            if (mCachedLst.Count == 0)
            {
                return null;
            }

            return mCachedLst[0].GetData();
        }

        /// <summary>
        /// Hands out the first idle item found in dictionary order. The entry is removed under its
        /// old mask before AddUseMask changes the mask, then added back under the new one, so
        /// CacheEffect can later find it by the mask the caller holds.
        /// </summary>
        public UEEffect TouchItemData()
        {
            UECachedItem item = null;
            Dictionary<long, UECachedItem>.Enumerator em = mCachedItemMap.GetEnumerator();
            while (em.MoveNext())
            {
                if (false == em.Current.Value.InUse)
                {
                    item = em.Current.Value;
                    break;
                }
            }

            if (null != item)
            {
                mCachedItemMap.Remove(item.GetUseMask());
                item.InUse = true;
                long hashid = item.AddUseMask();

                AccessTime = Time.realtimeSinceStartup;
                mCachedItemMap.Add(hashid, item);
                // GetData here also increments LastAccess.
                return item.GetData();
            }
            return null;
        }

        /// <summary>
        /// After sorting by LastAccess, picks the least-read releasable item and detaches it from
        /// both collections without destroying it; the caller owns the item afterwards. Returns
        /// null when no item is both idle and non-GAME_LIFE.
        /// </summary>
        public UECachedItem ReleaseItemData()
        {
            if (mCachedLst.Count == 0)
            {
                return null;
            }
            mCachedLst.Sort(UECachedItem.SortByNum);

            UECachedItem item = null;

            for (int i = 0; i < mCachedLst.Count; i++)
            {
                if (mCachedLst[i].CanRelease())
                {
                    item = mCachedLst[i];
                    mCachedLst.RemoveAt(i);
                    break;
                }
            }

            if (null != item)
            {
                item.ReleaseAccess();
                // GetUseMask still returns the real mask here, because the effect has not been
                // destroyed.
                mCachedItemMap.Remove(item.GetUseMask());
            }
        
            return item;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not skip entries. Items released by their own
        /// OnLeaveScene are dropped. Of the rest, the first MAX_SINGLE_CACHED_COUNT met from the
        /// end are kept, and later ones that CanRelease are destroyed. Example with a limit of 1
        /// and three idle non-GAME_LIFE items whose stay type sorts above SCENE_LIEF: the last item
        /// is kept, the other two are destroyed, and the method returns 1.
        /// </summary>
        public int OnLeaveScene()
        {
            int noreleasecount = 0;
            if (mCachedLst.Count == 0)
            {
                return noreleasecount;
            }
            int cachedcount = 0;
            long hashid = -1;
            for (int i = mCachedLst.Count - 1; i >= 0; i--)
            {
                // Captured before the item's OnLeaveScene runs, because that call nulls the data
                // and would make GetUseMask return -1.
                hashid = mCachedLst[i].GetUseMask();
                if (false == mCachedLst[i].OnLeaveScene())
                {
                    if (cachedcount >= UEEffectMan.MAX_SINGLE_CACHED_COUNT && mCachedLst[i].CanRelease())
                    {
                        hashid = mCachedLst[i].GetUseMask();
                        mCachedLst[i].ReleaseItem();
                        mCachedItemMap.Remove(hashid);
                        mCachedLst.RemoveAt(i);
                    }
                    else
                    {
                        cachedcount++;
                        noreleasecount++;
                    }

                }
                else
                {
                    mCachedItemMap.Remove(hashid);
                    mCachedLst.RemoveAt(i);
                }
            }

            return noreleasecount;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt is safe. In-use items are always kept. CleanAll
        /// destroys every idle item, GAME_LIFE ones included; without it, idle GAME_LIFE items
        /// survive. Returns how many items remain.
        /// </summary>
        public int CleaningUpMemory(bool CleanAll = false)
        {
            int noreleasecount = 0;
            for (int i = mCachedLst.Count - 1; i >= 0; i--)
            {
                if (mCachedLst[i].InUse)
                {
                    noreleasecount++;
                    continue;
                }

                if (CleanAll)
                {
                    long hashid = mCachedLst[i].GetUseMask();
                    mCachedLst[i].ReleaseItem();
                    mCachedItemMap.Remove(hashid);
                    mCachedLst.RemoveAt(i);
                    continue;
                }

                if (mCachedLst[i].CanRelease())
                {
                    long hashid = mCachedLst[i].GetUseMask();
                    mCachedLst[i].ReleaseItem();
                    mCachedItemMap.Remove(hashid);
                    mCachedLst.RemoveAt(i);
                }
                else
                {
                    noreleasecount++;
                }
            
            }

            return noreleasecount;
        }

        public UECachedItem GetCachedItem(long usemask)
        {
            UECachedItem item = null;
            mCachedItemMap.TryGetValue(usemask, out item);
            return item;
        }

        /// <summary>
        /// Ticks every cached effect each frame, whether idle or in use.
        /// </summary>
        public void Update()
        {
            Dictionary<long, UECachedItem>.Enumerator em = mCachedItemMap.GetEnumerator();
            while (em.MoveNext())
            {
                UEEffect data = em.Current.Value.GetData();
                if (null != data)
                {
                    data.Update();
                }
            }
        }

        /// <summary>
        /// When a GAME_LIFE effect arrives while this name already holds a GAME_LIFE item, the
        /// newcomer is demoted to SCENE_LIEF, so it is released on the next scene change.
        /// </summary>
        private void SetSceneStayIfHasGameStay(UECachedItem item)
        {
            if (null == item || null == item.Effect)
            {
                return;
            }
            if (item.Effect.StayType == ASSET_STAY_TYPE.GAME_LIFE)
            {
                if (HasCachedItemInGameStay())
                {
                    item.Effect.StayType = ASSET_STAY_TYPE.SCENE_LIEF;
                }
            }
        }

        private bool HasCachedItemInGameStay()
        {
            for (int i = 0; i < mCachedLst.Count; i++)
            {
                if (mCachedLst[i].IsGameStay())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sorts ascending by AccessTime, putting the manager that was least recently added to or
        /// touched first.
        /// </summary>
        public static int SortByTime(UECachedItemMan left, UECachedItemMan right)
        {
            if (left.AccessTime < right.AccessTime)
            {
                return -1;
            }
            else if (left.AccessTime == right.AccessTime)
            {
                return 0;
            }

            return 1;
        }
    }

    /// <summary>
    /// Entry point for loading and recycling effects. It owns the per-name managers, the
    /// pending-release list and the overflow list of effects loaded while the cache was full.
    /// </summary>
    public class UEEffectMan
    {
        public const int NORMAL_MAX_EFFECT_CACHE_COUNT = 120;
        public const int SLOW_MAX_EFFECT_CACHE_COUNT = 80;

        /// <summary>
        /// How many surviving items per name OnLeaveScene keeps before it destroys further
        /// releasable ones.
        /// </summary>
        public const int MAX_SINGLE_CACHED_COUNT = 1;

        /// <summary>
        /// Timestamp of the last DestroyCachedItem step; 0 means the timer has not started yet.
        /// </summary>
        private float mDestroyTime = 0;
        /// <summary>
        /// Maps each name to its manager. mCachedItemLst holds the same managers so they can be
        /// sorted for eviction, and both are updated together.
        /// </summary>
        protected Dictionary<string, UECachedItemMan> mItemMan = new Dictionary<string, UECachedItemMan>();
        protected List<UECachedItemMan> mCachedItemLst = new List<UECachedItemMan>();
        /// <summary>
        /// Items evicted from the cache. Their effects stay alive, so LoadEffect can reclaim them
        /// by name until DestroyCachedItem destroys them one by one.
        /// </summary>
        protected List<UECachedItem> mReleaseLst = new List<UECachedItem>();
        /// <summary>
        /// Effects handed out while CachedCount was at MaxCachCount. They are tracked only here and
        /// are destroyed when returned or during cleanup.
        /// </summary>
        protected List<UEEffect> mEffectLst = new List<UEEffect>();

        public UEEffectMan()
        {
            MaxCachCount = NORMAL_MAX_EFFECT_CACHE_COUNT;
            ReleaseDelayTime = 0.2f;
            // DontDestroyOnLoad keeps this pool root alive across scene loads; idle effects are
            // reset under it.
            PoolManObj = UEGameObjectUtil.NewGameObject("EffectPool");
            UnityEngine.Object.DontDestroyOnLoad(PoolManObj);
        }

        public GameObject PoolManObj
        {
            get;
            set;
        }

        public int MaxCachCount
        {
            get;
            set;
        }

        /// <summary>
        /// Number of items counted as cached across all managers. It rises on each add, falls on
        /// eviction, and is recomputed by OnLeaveScene and CleaningUpMemory.
        /// </summary>
        public int CachedCount
        {
            get;
            set;
        }

        public float ReleaseDelayTime
        {
            get;
            set;
        }

        /// <summary>
        /// Loads one instance and at once returns it to the cache, hidden and idle, so a later
        /// LoadEffect can reuse it. Skips names whose first cached item still holds an effect.
        /// </summary>
        public void PreCacheEffect(string name, LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            if (IsEffectCached(name))
            {
                return ;
            }

            UEEffect effect = LoadEffect(name, EffectLV.NORMAL, priority, staytype);
            if (null == effect)
            {
                return;
            }
            effect.Visible = false;
            CacheEffect(name, effect.UseMask);
        }

        /// <summary>
        /// Tries, in order, an idle cached item for the name, an evicted item from mReleaseLst, and
        /// then a fresh load. Returns null for an empty name or a failed load.
        /// </summary>
        public UEEffect LoadEffect(string name, EffectLV lv = EffectLV.NORMAL, LOADPRIORITY priority=LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            UEEffect effect = null;
            UECachedItemMan man = GetCachedItemMan(name);
            if (null != man)
            {
                effect = man.TouchItemData();
                if (null != effect)
                {
                    // A reused effect takes the caller's stay type and level; priority is set only
                    // on newly created effects.
                    effect.SetStayType(staytype);
                    effect.EffectLv = lv;
                    effect.Begin();
                    return effect;
                }
            }

            // Frees one slot before a reclaim or a load. RemoveUnUsedItem lowers CachedCount only
            // when it finds a releasable item.
            if (CachedCount >= MaxCachCount)
            {
                RemoveUnUsedItem();
            }

            effect = LoadFromReleaseCache(name, lv, man);

            if (null != effect)
            {
                return effect;
            }

            effect = new UEEffect(name);
            effect.EffectLv = lv;
            effect.Priority = priority;
            effect.StayType = staytype;
            if (false == effect.Load())
            {
                effect.Destroy();
                return null;
            }


            // The cache is still full because nothing could be evicted. The effect goes to the
            // overflow list and never enters a manager.
            if (CachedCount >= MaxCachCount)
            {
                AddEffect(effect);
                return effect;
            }
            
            if (null == man)
            {
                man = new UECachedItemMan(name);
                mItemMan.Add(name, man);
                mCachedItemLst.Add(man);
            }

            man.AddItem(name, effect);

            CachedCount++;

            // Once the cache reaches its cap, managers emptied by earlier evictions are dropped
            // from both collections.
            if (CachedCount >= MaxCachCount)
            {
                RemoveEmptyCache();
            }
            return effect;
        }

        /// <summary>
        /// GetItemData also increments the first item's LastAccess as a side effect.
        /// </summary>
        private bool IsEffectCached(string name)
        {
            UECachedItemMan man = GetCachedItemMan(name);
            if (null != man)
            {
                UEEffect effect = man.GetItemData();
                if (null != effect)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// GetReleaseItem has already taken the item out of mReleaseLst, so an item without an
        /// effect is simply dropped. A reclaimed item rejoins its manager when there is room.
        /// Otherwise its effect goes to the overflow list and the item wrapper is discarded.
        /// </summary>
        private UEEffect LoadFromReleaseCache(string name, EffectLV lv, UECachedItemMan man)
        {
            UEEffect effect = null;
            UECachedItem item = GetReleaseItem(name);
            if (null == item)
            {
                return effect;
            }
            effect = item.GetData();
            if (null == effect)
            {
                return effect;
            }
            effect.EffectLv = lv;
            effect.Begin();
            if (CachedCount < MaxCachCount)
            {
                if (null == man)
                {
                    man = new UECachedItemMan(name);
                    mItemMan.Add(name, man);
                    mCachedItemLst.Add(man);
                }
                man.AddItem(item);
                CachedCount++;
            }
            else
            {
                AddEffect(effect);
            }

            return effect;
        }

        /// <summary>
        /// Returns an effect to the pool by the use mask it currently carries. An in-use cached
        /// item is reset under the pool root and marked idle. Any other mask is looked up in the
        /// overflow list and destroyed there.
        /// </summary>
        public void CacheEffect(string name, long usemask)
        {
            bool bcached = false;
            UECachedItemMan man = GetCachedItemMan(name);
            if (null != man)
            {
                UECachedItem item = man.GetCachedItem(usemask);
                if (null != item && item.InUse)
                {
                    UEEffect effect = item.GetData();
                    if (null != effect)
                    { 
                        Transform trans = null != BelraVexRoot.EffectMan.PoolManObj ? BelraVexRoot.EffectMan.PoolManObj.transform : null;
                        effect.Reset(trans);
                    }
                    item.InUse = false;
                    bcached = true;
                }
                
            }
            if (!bcached)
            {
                DelEffect(usemask);
            }
        }

        /// <summary>
        /// CachedCount becomes the number of items the managers kept.
        /// </summary>
        public void OnLeaveScene()
        {
            int count = 0;
            for (int i = 0; i < mCachedItemLst.Count; i++)
            {
                count += mCachedItemLst[i].OnLeaveScene();
            }

            CachedCount = count;
        }

        /// <summary>
        /// Overflow and pending-release effects are destroyed outright. The managers then prune
        /// their own items and report how many they kept.
        /// </summary>
        public void CleaningUpMemory(bool CleanAll = false)
        {
            for (int i = 0; i < mEffectLst.Count; i++)
            {
                mEffectLst[i].Destroy();
            }
            mEffectLst.Clear();

            for (int i = 0; i < mReleaseLst.Count; i++)
            {
                UEEffect effect = mReleaseLst[i].GetData();
                if (null != effect)
                {
                    effect.Destroy();
                }
            
            }
            mReleaseLst.Clear();

            int count = 0;
            for (int i = 0; i < mCachedItemLst.Count; i++)
            {
                count += mCachedItemLst[i].CleaningUpMemory(CleanAll);
            }

            CachedCount = count;
        }

        public void Destroy()
        {
            Release();
            if (null != PoolManObj)
            {
                if (BelraVexRoot.IsEditor)
                {
                    UEGameObjectUtil.Destroy(PoolManObj);
                }
                else
                { 
                    UEGameObjectUtil.Destroy(PoolManObj);
                }
            }

            PoolManObj = null;
        }

        /// <summary>
        /// Destroys every effect this class knows of, in use or not, and empties all collections;
        /// Destroy also removes the pool root.
        /// </summary>
        public void Release()
        {
            CachedCount = 0;

            for (int i = 0; i < mEffectLst.Count; i++)
            {
                mEffectLst[i].Destroy();
            }
            mEffectLst.Clear();

            for (int i = 0; i < mReleaseLst.Count; i++)
            {
                UEEffect effect = mReleaseLst[i].GetData();
                if (null != effect)
                {
                    effect.Destroy();
                }
            
            }
            mReleaseLst.Clear();
            mCachedItemLst.Clear();

            Dictionary<string, UECachedItemMan>.Enumerator em = mItemMan.GetEnumerator();
            while (em.MoveNext())
            {
                Dictionary<long, UECachedItem> cachemap = em.Current.Value.CachedItemMap;
                Dictionary<long, UECachedItem>.Enumerator tem = cachemap.GetEnumerator();
                while (tem.MoveNext())
                {
                    UEEffect effect = tem.Current.Value.GetData();
                    if (null != effect)
                    { 
                        effect.Destroy();
                    }
                }
                cachemap.Clear();
            }
            mItemMan.Clear();

        }

        /// <summary>
        /// Call once per frame. It ticks all cached effects, then advances the throttled
        /// destruction of mReleaseLst.
        /// </summary>
        public void Update()
        {
            Dictionary<string, UECachedItemMan>.Enumerator em = mItemMan.GetEnumerator();
            while (em.MoveNext())
            {
                em.Current.Value.Update();
            }
            DestroyCachedItem();
        }

        /// <summary>
        /// Takes a fresh use mask before storing, so the effect's mask changes. An argument that is
        /// not a UEEffect is ignored.
        /// </summary>
        public void AddEffect(object res)
        {
            UEEffect item = (res as UEEffect);
            if (null == item)
            {
                return;
            }
            item.AddUseMask();
            if (!mEffectLst.Contains(item))
            {
                mEffectLst.Add(item);
            }
        }

        /// <summary>
        /// Matches on UseMask, so the caller must pass the mask the effect holds now.
        /// </summary>
        public bool DelEffect(long usemask)
        {
            for (int i = mEffectLst.Count - 1; i >= 0; i--)
            {
                if (mEffectLst[i].UseMask == usemask)
                {
                    mEffectLst[i].Destroy();
                    mEffectLst.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sorts managers by AccessTime so the least recently touched one is asked first; the first
        /// manager that yields a releasable item ends the search. The item moves to mReleaseLst
        /// instead of being destroyed.
        /// </summary>
        public bool RemoveUnUsedItem()
        {
            if (mCachedItemLst.Count == 0)
            {
                return false;
            }

            mCachedItemLst.Sort(UECachedItemMan.SortByTime);
            UECachedItem item = null;
            for (int i = 0; i < mCachedItemLst.Count; i++)
            {
                item = mCachedItemLst[i].ReleaseItemData();
                if (null != item)
                { 
                    break;
                }
            }

            if (null != item)
            {
                CachedCount--;
                mReleaseLst.Add(item);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Iterates backwards so that RemoveAt is safe. DataName is the same name the manager was
        /// registered under in mItemMan.
        /// </summary>
        private void RemoveEmptyCache()
        {
            for (int i = mCachedItemLst.Count - 1; i >= 0; i--)
            {
                if (mCachedItemLst[i].GetCount() == 0)
                {
                    mItemMan.Remove(mCachedItemLst[i].DataName);
                    mCachedItemLst.RemoveAt(i);
                }
            }
        
        }

        /// <summary>
        /// Removes and returns the first pending item whose DataName matches, or null if none does.
        /// </summary>
        protected UECachedItem GetReleaseItem(string name)
        {
            UECachedItem item = null;
            for (int i = 0; i < mReleaseLst.Count; i++)
            {
                if (name == mReleaseLst[i].DataName)
                {
                    item = mReleaseLst[i];
                    mReleaseLst.RemoveAt(i);
                    break;
                }
            }
            return item;
        }

        /// <summary>
        /// Destroys at most one pending item per ReleaseDelayTime, and the first call only records
        /// the time. Example with 0.2 seconds and 5 pending items: one item goes roughly every 0.2
        /// seconds, so the list is empty after about one second of frames.
        /// </summary>
        protected void DestroyCachedItem()
        {
            if (mDestroyTime == 0)
            {
                mDestroyTime = Time.realtimeSinceStartup;
            }

            if (Time.realtimeSinceStartup - mDestroyTime < ReleaseDelayTime)
            {
                return;
            }
            mDestroyTime = Time.realtimeSinceStartup;

            if (mReleaseLst.Count == 0)
            {
                return;
            }
            UEEffect effect = mReleaseLst[0].GetData();
            if (null != effect)
            { 
                effect.Destroy();
            }
            mReleaseLst.RemoveAt(0);
        }

        /// <summary>
        /// Counts idle and in-use items in every manager; pending-release and overflow effects are
        /// not included.
        /// </summary>
        public int GetCount()
        {
            int count = 0;
            Dictionary<string, UECachedItemMan>.Enumerator em = mItemMan.GetEnumerator();
            while (em.MoveNext())
            {
                count += em.Current.Value.GetCount();
            }
            return count;
        }

        protected UECachedItemMan GetCachedItemMan(string name)
        {
            UECachedItemMan man = null;
            mItemMan.TryGetValue(name, out man);
            return man;
        }
        /// <summary>
        /// Writes one line per manager: its index and name, then, for each item, its position, its
        /// effect's GUID or null, and its in-use flag.
        /// </summary>
        internal void SaveItem(UETextFile fs)
        {
            if (null == fs)
            {
                return;
            }

            for (int i = 0; i < mCachedItemLst.Count; i++)
            {
                string strline = "id: " + i.ToString() + "---";
                strline += mCachedItemLst[i].DataName;
                for(int j=0; j < mCachedItemLst[i].CachedLst.Count; j++)
                {
                    string usemask = mCachedItemLst[i].CachedLst[j].Effect != null ? mCachedItemLst[i].CachedLst[j].Effect.GUID.ToString() : "null";
                    strline += " "+j.ToString()  + " : "+ usemask + " inuse: "+ mCachedItemLst[i].CachedLst[j].InUse;
                }
                fs.WriteLine(strline);
            }
            
        }
    }
}
