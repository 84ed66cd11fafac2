/*
 * Keeps a scene's entities in four stages and moves them along once per Update. AddEntity queues
 * entities in mAddLst, and LoadEntity moves them into mEntityDic and calls Load, letting entities
 * not marked NO_WAITING through only one per delay interval. Removed entities go through mDelLst,
 * from which Update destroys at most one per frame. A separate pre-cache list holds entities that
 * are updated but never enter the dictionary until RemovePreCacheEntity retires them. Lookups see
 * queued and live entities but skip live ones whose LoadType is WAITING_DELETE, and Release tears
 * down every stage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
	public class UEScnEntityMan
	{
        /// <summary>
        /// Default gap in seconds between two delayed entity loads; the constructor uses it unless
        /// the platform reports a positive DelayTimeToCreate.
        /// </summary>
        public static float DELTA_CREATE_TIME = 0.1f;
        private UEScene mScene = null;
        /// <summary>
        /// Real-time stamp of the last delayed load; zero means LoadEntity has not yet started its
        /// timer.
        /// </summary>
        private float mLoadTime;
        private float mDelayTime;
        /// <summary>
        /// Live entities keyed by ID; an entity enters here only from LoadEntity and leaves in
        /// Update's delete pass or in Release.
        /// </summary>
        private Dictionary<long, UEEntity> mEntityDic = new Dictionary<long, UEEntity>();
        private List<UEEntity> mEntityLst = new List<UEEntity>();
        private List<UEEntity> mAddLst = new List<UEEntity>();
        /// <summary>
        /// Entities waiting for destruction; Update marks them DELETE and destroys them one per
        /// frame from the front.
        /// </summary>
        private List<UEEntity> mDelLst = new List<UEEntity>();
        private List<UEEntity> mPreCacheLst = new List<UEEntity>();//由于Get的时候要实例化，放入预创建列表就不会有这部分开销

        //构造函数
        public UEScnEntityMan(UEScene scn)
        {
            mScene = scn;

            mDelayTime = DELTA_CREATE_TIME;
            // A zero or negative platform value keeps the default delay.
            if (UEPlatform.Platform.DelayTimeToCreate > 0)
            {
                mDelayTime = UEPlatform.Platform.DelayTimeToCreate;
            }
        }

        internal bool IsInAddLst(long id)
        {
            // Linear scan by ID, so the cost grows with the number of entities still waiting to
            // load.
            for (int i = 0; i < mAddLst.Count; i++) 
            {
                if (mAddLst[i].ID == id)
                    return true;
            }

            return false;
        }
        internal bool IsInPreCacheLst(long id)
        {
            for (int i = 0; i < mPreCacheLst.Count; i++)
            {
                if (mPreCacheLst[i].ID == id)
                    return true;
            }

            return false;
        }
        internal bool IsEntityInContainer(long id)
        {
            // Queued entities count as present even before loading, while live entries already
            // flagged WAITING_DELETE count as gone; the pre-cache list is not consulted.
            if (IsInAddLst(id))
                return true;

            UEEntity rOb = null;
            mEntityDic.TryGetValue(id, out rOb);
            if (rOb == null)
                return false;

            if (rOb.LoadType == UEENTITY_LOAD_TYPE.WAITING_DELETE)
                return false;

            return true;
        }
        internal void AddEntityToPreCache(UEEntity obj)
        {
            // A null entity or an ID already in the pre-cache list is ignored, so each ID appears
            // there at most once.
            if (obj == null || IsInPreCacheLst(obj.ID))
                return;

            mPreCacheLst.Add(obj);
        }
        internal void AddEntity(UEEntity obj)
        {
            // A null entity or an ID already queued is ignored; only the add queue is checked, not
            // mEntityDic.
            if (obj == null || IsInAddLst(obj.ID))
                return;

            mAddLst.Add(obj);
        }

        //--防止副本频繁创建怪物时引起卡顿
        internal void RemovePreCacheEntity(long id)
        {
            // The first matching entity is detached and hidden at once, then handed to mDelLst so
            // Update destroys it on a later frame instead of here.
            for (int i = 0; i < mPreCacheLst.Count; i++)
            {
                if(mPreCacheLst[i].ID == id)
                {
                    mPreCacheLst[i].Parent = null;
                    mPreCacheLst[i].Visible = false;
                    mDelLst.Add(mPreCacheLst[i]);
                    mPreCacheLst.RemoveAt(i);
                    return;
                }
            }
        }

        internal void RemoveEntity(long id)
        {
            // ID 0 is treated as no entity and never looked up.
            if (id == 0)
                return;

            for (int i = 0; i < mAddLst.Count; i ++)
            {
                if(mAddLst[i].ID == id)
                {
                    // An entity that never loaded skips the dictionary and goes straight to the
                    // delete list.
                    mAddLst[i].SetDestroyState();

                    mDelLst.Add(mAddLst[i]);
                    mAddLst.RemoveAt(i);

                    return;
                }
            }


            if(mEntityDic.ContainsKey(id))
            {
                // A live entity is only flagged here; Update later moves it to mDelLst once its
                // LoadType reads WAITING_DELETE.
                mEntityDic[id].SetDestroyState();
            }
        }
        internal void RemoveEntity(UEEntity entity)
        {
            if (entity == null)
                return;

            RemoveEntity(entity.ID);
        }
        internal UEEntity GetEntityByID(long id)
        {
            // The add queue is searched first, so a queued entity is returned before it has been
            // loaded; live entries waiting for deletion return null.
            for (int i = 0; i < mAddLst.Count; i++)
            {
                if (mAddLst[i].ID == id)
                {
                    return mAddLst[i];
                }
            }

            UEEntity rOb = null;
            mEntityDic.TryGetValue(id, out rOb);
            if (rOb == null)
                return null;

            if (rOb.LoadType == UEENTITY_LOAD_TYPE.WAITING_DELETE)
                return null;

            return rOb;
        }
        internal void Update()
        {
            // With every container empty there is nothing to update or destroy, so the
            // enumerations are skipped.
            if (mPreCacheLst.Count == 0 && mEntityDic.Count == 0 && mAddLst.Count == 0 && mDelLst.Count == 0)
            {
                return;
            }


            for (int i = 0; i < mPreCacheLst.Count; i++)
            {
                mPreCacheLst[i].Update();
            }
            // Entries waiting for deletion are only collected here, because removing from
            // mEntityDic while enumerating it would throw; the removal happens in the pass after
            // LoadEntity.
            Dictionary<long, UEEntity>.Enumerator rIt = mEntityDic.GetEnumerator();
            while(rIt.MoveNext())
            {
                if (rIt.Current.Value.LoadType == UEENTITY_LOAD_TYPE.WAITING_DELETE)
                {
                    mDelLst.Add(rIt.Current.Value);
                    continue;
                }

                rIt.Current.Value.Update();
            }

            // Loading runs after the live update, so an entity loaded this frame gets its first
            // Update on the next frame.
            LoadEntity();

            for (int i = 0; i < mDelLst.Count; i++)
            {
                // The DELETE mark makes this pass handle each entity once even while it sits in
                // the list for several frames; Remove on an ID not in the dictionary, as for
                // pre-cache entities, does nothing.
                if (mDelLst[i].LoadType != UEENTITY_LOAD_TYPE.DELETE)
                {
                    mEntityDic.Remove(mDelLst[i].ID);
                    mDelLst[i].LoadType = UEENTITY_LOAD_TYPE.DELETE;
                }
            }

            //实体销毁
            if (mDelLst.Count > 0)
            {
                // Only the oldest entry is destroyed per frame, spreading the cost: with five
                // entries queued, the list drains over five Update calls.
                UEEntity rOb = mDelLst[0];
                mDelLst.RemoveAt(0);

                rOb.Destroy();
            }
        }
        internal void LateUpdate()
        {
            // Forwards to every dictionary entry, including ones flagged WAITING_DELETE but not
            // yet removed; queued and pre-cached entities get no LateUpdate.
            Dictionary<long, UEEntity>.Enumerator rIt = mEntityDic.GetEnumerator();
            while (rIt.MoveNext())
            {
                rIt.Current.Value.LateUpdate();
            }
        }
        internal void Release()
        {
            // Every stage is destroyed and emptied, so afterwards Update returns early until new
            // entities arrive.
            for (int i = 0; i < mPreCacheLst.Count; i++)
            {
                mPreCacheLst[i].Destroy();
            }
            mPreCacheLst.Clear();

            for (int i = 0; i < mAddLst.Count; i++)
            {
                mAddLst[i].Destroy();
            }
            mAddLst.Clear();

            Dictionary<long, UEEntity>.Enumerator rIt = mEntityDic.GetEnumerator();
            while (rIt.MoveNext())
            {
                rIt.Current.Value.Destroy();
            }
            mEntityDic.Clear();

            for (int i = 0; i < mDelLst.Count; i++)
            {
                mDelLst[i].Destroy();
            }
            mDelLst.Clear();
        }
        internal void ReleaseDelEntity()
        {
            // Only the pre-cache and delete stages are cleared; live and queued entities stay
            // untouched.
            for (int i = 0; i < mPreCacheLst.Count; i++)
            {
                mPreCacheLst[i].Destroy();
            }
            mPreCacheLst.Clear();

            for (int i = 0; i < mDelLst.Count; i++)
            {
                mDelLst[i].Destroy();
            }
            mDelLst.Clear();
        }


        //内部方法
        private void LoadEntity()
        {
            // The first call starts the timer at now, so the first delayed entity waits a full
            // mDelayTime.
            if (mLoadTime == 0f)
            {
                mLoadTime = Time.realtimeSinceStartup;
            }

            float rTime = 0.0f;
            for (int i = 0; i < mAddLst.Count; i++)
            {
                // Entities in the DESTRORY state are left in the queue and not loaded.
                if (mAddLst[i].LoadType == UEENTITY_LOAD_TYPE.DESTRORY)
                    continue;

                // NO_WAITING entities load on the spot, however many are queued.
                if (mAddLst[i].LoadType == UEENTITY_LOAD_TYPE.NO_WAITING)
                {
                    UEEntity rOb = mAddLst[i];
                    mAddLst.RemoveAt(i);

                    mEntityDic.Add(rOb.ID, rOb);
                    rOb.Load();
                }
                else
                {
                    rTime = Time.realtimeSinceStartup - mLoadTime;
                    // Resetting mLoadTime after a delayed load brings the elapsed time back near
                    // zero for the rest of this pass, so with a positive delay at most one delayed
                    // entity loads per call. Example: with a 0.1 s delay and four delayed entities
                    // queued, one loads about every 0.1 s, the last about 0.4 s after the timer
                    // started.
                    if (rTime >= mDelayTime)
                    {
                        UEEntity rOb = mAddLst[i];
                        mAddLst.RemoveAt(i);

                        mEntityDic.Add(rOb.ID, rOb);
                        rOb.Load();

                        mLoadTime = Time.realtimeSinceStartup;
                    }
                }
            }
        }
	}
}
