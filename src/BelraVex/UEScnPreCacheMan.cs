/*
 * Preloads a list of scene assets and reports when the blocking ones are ready. UEScnPreCacheMan
 * copies the given items, starts each one in PreCache and counts those still loading. Each
 * UEPreCacheItem loads a .mod path through its own UEModelData and any other path through the
 * resource manager's preload. When a BLOCK item's load callback arrives, it calls DecCount on its
 * parent. The OnPreCached action fires once the count drops to zero, or at once if nothing was
 * pending.
 */
namespace BelraVex
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class UEPreCacheItem
    {
        private UEModelData mModelData;

        public UEPreCacheItem(string pathname, PRECACHETYPE ctype, ASSET_STAY_TYPE stype, LOADPRIORITY priority)
        {
            PreCacheType = ctype;
            PathName = pathname;
            StayType = stype;
            Priority = priority;
            State = PRE_CACHE_STATE.INIT_DATA;

            mModelData = new UEModelData();
            mModelData.LoadPriority = priority;
            mModelData.StayType = stype;
            // The model callback is wired once here and reused by every BeginCache on this item.
            mModelData.OnFinishedCallBack = OnModelFinished;
        }

        public UEScnPreCacheMan ScnParent { get; set; }
        public PRECACHETYPE PreCacheType { get; set; }
        public string PathName { get; set; }
        public ASSET_STAY_TYPE StayType { get; set; }
        public LOADPRIORITY Priority { get; set; }

        public List<int> NpcTid { get; set; }
        public PRE_CACHE_STATE State { get; set; }
        // this was just for precache monster,
        //in case the player eluded the monster that will not enter into the scene,
        //so we mark this as cached and jump over the other precache job's complation check.
        public bool Cached { get; set; }

        public bool IsMonsterInLst(int tid)
        {
            if (NpcTid == null)
            {
                return false;
            }

            return NpcTid.Contains(tid);
        }

        public bool IsLoaded()
        {
            return State == PRE_CACHE_STATE.LOADED;
        }

        public void Reset()
        {
            Cached = false;
            OnLeaveScene();
        }

        /// <summary>
        /// begin cache.
        /// </summary>
        /// <returns>if had cached, return true; else false.</returns>
        public bool BeginCache()
        {
            // An empty path is treated as done: the item is FAILED but Cached, so completion
            // checks do not wait for it.
            if (string.IsNullOrEmpty(PathName))
            {
                State = PRE_CACHE_STATE.FAILED;
                Cached = true;
                return true;
            }

            // Reset unregisters any earlier preload callback and releases earlier model data
            // before a new load starts.
            Reset();

            bool ret = true;
            if (PathName.EndsWith(".mod"))
            {
                ret = mModelData.LoadModel(PathName);
            }
            else
            {
                ret = BelraVexRoot.ResMgrImp.PreloadAsset(PathName, OnCacheLoaded, Priority, StayType);
            }

            // UNBLOCK items are reported loaded right away, whether or not the load started, so
            // they never hold up the parent.
            if (PreCacheType == PRECACHETYPE.UNBLOCK)
            {
                State = PRE_CACHE_STATE.LOADED;
                Cached = true;
                return true;
            }

            State = PRE_CACHE_STATE.LOADING;
            // Returns false only when the load call reported success, which PreCache counts as one
            // more pending item. A failed start returns true and is not waited for.
            return (!ret);
        }

        private void OnModelFinished()
        {
            State = PRE_CACHE_STATE.LOADED;
            Cached = true;
            if (PreCacheType == PRECACHETYPE.BLOCK && ScnParent != null)
            {
                ScnParent.DecCount();
            }
        }

        private void OnCacheLoaded(string name, object obj)
        {
            State = PRE_CACHE_STATE.LOADED;
            Cached = true;
            // The asset reference is released right after the preload finishes, so the item keeps
            // no object.
            BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);

            // Only BLOCK items decrease the parent's pending count.
            if (PreCacheType == PRECACHETYPE.BLOCK && ScnParent != null)
            {
                ScnParent.DecCount();
            }
        }

        public void OnLeaveScene()
        {
            if (PathName != null && !PathName.EndsWith(".mod"))
            {
                // Relies on the numeric order of PRE_CACHE_STATE: only states at or after LOADING
                // can have a registered callback to remove.
                if (State >= PRE_CACHE_STATE.LOADING)
                {
                    BelraVexRoot.ResMgrImp.ReleaseAssetCallback(PathName, OnCacheLoaded);
                }
            }
            
            if (mModelData != null)
            {
                mModelData.Release();
            }
        }
    }

    public class UEScnPreCacheMan
    {
        public UEScnPreCacheMan(Action OnLoaded)
        {
            LstCacheItem = new List<UEPreCacheItem>();
            OnPreCached = OnLoaded;
        }

        public static bool NeedCache = false;
        public Action OnPreCached { get; set; }
        public List<UEPreCacheItem> LstCacheItem { get; set; }
        private int Count { get; set; }
        private List<UEActorEntity> mLstEntity = new List<UEActorEntity>();

        public void Reset()
        {
            for (int i = 0; i < LstCacheItem.Count; ++i)
            {
                LstCacheItem[i].Reset();
            }
            LstCacheItem.Clear();
            Count = 0;
        }

        public void SetLstItem(List<UEPreCacheItem> lst)
        {
            Reset();
            if (lst == null)
            {
                return;
            }

            for (int i = 0; i < lst.Count; i++)
            {
                // New items are built rather than reusing the given ones, so each gets this
                // manager as ScnParent and fresh load state.
                var itm = new UEPreCacheItem(lst[i].PathName, lst[i].PreCacheType, lst[i].StayType,lst[i].Priority);
                itm.ScnParent = this;
                LstCacheItem.Add(itm);
            }
        }

        public void PreCache()
        {
            // Example: two BLOCK items that start loading and one UNBLOCK item give Count 2. The
            // second BLOCK callback brings the count to 0 through DecCount and fires OnPreCached.
            Count = 0;
            for (int i = 0; i < LstCacheItem.Count; i++)
            {
                if (!LstCacheItem[i].BeginCache())
                {
                    ++Count;
                }
            }

            if (Count == 0 && OnPreCached != null)
            {
                //完全cache成功
                OnPreCached();
            }
        }

        public void DecCount()
        {
            --Count;
            // The action runs whenever the count is at or below zero after decrementing.
            if (0 >= Count && OnPreCached != null)
            {
                OnPreCached();
            }
        }
    }
}
