/*
 * Runs the actions of one layer for one model: at most one action plays at a time, up to three
 * more wait in a first-in first-out queue, and one action can be parked as CacheAct while the
 * entity is not loaded. UEActionMan creates one channel per layer, calls PlayAction or QueueAction
 * on it, ticks it through Update, and calls StartCacheAction once the entity loads. Stops and
 * finishes in StopAllAction, StopAction and Update are reported back through the parent's
 * OnActionChanged; plays and queue promotions are not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public class UEActionChannel
    {
        /// <summary>
        /// Largest queue length; with three actions waiting, further QueueAction and
        /// CanAddToQueueAction calls return false until one is promoted.
        /// </summary>
        protected const int MaxQueuedNum = 3;
        protected UEACTIONLAYER		mLayer = default(UEACTIONLAYER);
        protected UEEntityAction		mActiveAct = null;
        protected List<UEEntityAction> mQueuedActs = new List<UEEntityAction>();
        protected UEActionMan mParent = null;

        public UEActionChannel(UEACTIONLAYER layer, UEActionMan parent)
        {
            mLayer = layer;
            mParent = parent;
        }

        #region attribute
        /// <summary>
        /// Action held back because the entity was not loaded when PlayAction ran; only one is
        /// kept, and a later PlayAction replaces it.
        /// </summary>
        public UEEntityAction CacheAct { get; set; }

        public UEEntityAction ActiveAct
        {
            get
            {
                return mActiveAct;
            }
            set
            {
                mActiveAct = value;
            }
        }

        public List<UEEntityAction> QueuedActs
        {
            get
            {
                return mQueuedActs;
            }
            set
            {
                mQueuedActs = value;
            }
        }

        public UEACTIONLAYER Layer
        {
            get
            {
                return mLayer;
            }
            set
            {
                mLayer = value;
            }
        }
        #endregion


        /// <summary>
        /// Tears the channel down without notifying the parent: the cached action is stopped, while
        /// the active and queued ones get OnDestroy. PlayAction also calls this, so starting a new
        /// action discards everything else in the channel.
        /// </summary>
        public void OnDestroy()
        {
            if (null != CacheAct)
            {
                CacheAct.StopAction();
                CacheAct = null;
            }
            if (null != mActiveAct)
            {
                mActiveAct.OnDestroy();
                mActiveAct = null;
            }
            RemoveQueuedActs();
        }

        /// <summary>
        /// Unlike OnDestroy, this stops rather than destroys the active action and notifies the
        /// parent after each of the cached and active actions is cleared; queued actions are still
        /// destroyed.
        /// </summary>
        public void StopAllAction()
        {
            if (null != CacheAct)
            {
                CacheAct.StopAction();
                CacheAct = null;
                OnActionChanged();
            }
            if (null != mActiveAct)
            {
                mActiveAct.StopAction();
                mActiveAct = null;          // 强制退出
                OnActionChanged();
            }
            RemoveQueuedActs();
        }

        public bool IsActionPlaying(string actname)
        {
            if (null == mActiveAct)
            {
                return false;
            }
            return mActiveAct.ActName == actname;
        }

        /// <summary>
        /// Compares only with the last queued action, not with the active one: with queue [A, B], A
        /// can still be added, while with [A] a second A is refused.
        /// </summary>
        public bool CanAddToQueueAction(string actname)
        {
            if (mQueuedActs.Count >= MaxQueuedNum)
            {
                return false;
            }

            // 连排的话 相邻的动作不能相同
            UEEntityAction lastAct = mQueuedActs.Count > 0 ? mQueuedActs[mQueuedActs.Count - 1] : null;
            if (null != lastAct && lastAct.ActName.Equals(actname))
            {
                return false;
            }

            return true;
        }

        public bool QueueAction(UEEntityAction act)
        {
            if (null == act)
            {
                return false;
            }

            if (mQueuedActs.Count >= MaxQueuedNum)
            {
                return false;
            }

            // 连排的话 相邻的动作不能相同
            UEEntityAction lastAct = mQueuedActs.Count > 0 ? mQueuedActs[mQueuedActs.Count - 1] : null;
            if (null != lastAct && lastAct.ActName == act.ActName)
            {
                return false;
            }

            mQueuedActs.Add(act);

            return true;
        }

        public bool PlayAction(UEEntityAction act, bool restart = false)
        {
            if (null == act)
            {
                return false;
            }

            // Same name already active and no restart: returns true and leaves the current action
            // running, and act is not stored anywhere.
            if (null != mActiveAct && mActiveAct.ActName == act.ActName && !restart)
            {
                return true;
            }

            // 每个动画层级只播放一个动作
            // 先清除掉之前的动画动作
            OnDestroy();
            
            // Before the entity is loaded the action is only parked; StartCacheAction plays it
            // after the load.
            if (!mParent.IsEntityLoaded())
            {
                if (null != CacheAct && CacheAct.ActName == act.ActName)
                {
                    return true;
                }
                CacheAct = act;
                return true;
            }
            mActiveAct = act;
            mActiveAct.Start();

            return true;
        }

        public bool StopAction(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            // While anything is cached, this returns true after at most clearing the cache, and
            // leaves the active and queued actions untouched.
            if (null != CacheAct)
            {
                if (CacheAct.ActName == name)
                {
                    CacheAct.StopAction();
                    CacheAct = null;
                    OnActionChanged();
                }
                return true;
            }

            if (null != mActiveAct && mActiveAct.ActName == name)
            {
                mActiveAct.StopAction();
                mActiveAct = null;
                OnActionChanged();
            }

            // When the active action was just stopped or was already absent, the head of the queue
            // starts at once, without a parent notification.
            if (null == mActiveAct && mQueuedActs.Count > 0)
            {
                mActiveAct = mQueuedActs[0];
                mActiveAct.Start();
                mQueuedActs.RemoveAt(0);
            }
            return true;
        }

        public void StartCacheAction()
        {
            if (CacheAct != null)
            {
                UEEntityAction action = CacheAct;
                // Cleared before PlayAction because PlayAction's OnDestroy would otherwise stop
                // this same action; if the entity is still not loaded, PlayAction caches it again.
                CacheAct = null;
                PlayAction(action);
            }
        }

        public void RemoveQueuedActs()
        {
            for (int i = 0; i < mQueuedActs.Count; i++)
            {
                mQueuedActs[i].OnDestroy();
            }
            mQueuedActs.Clear();
        }

        /// <summary>
        /// Ticks the active action and destroys it once it reports LifeOver, then starts the next
        /// queued action in the same call, though that action's first Update runs on the next call.
        /// </summary>
        public void Update()
        {
            if (null != mActiveAct)
            {
                mActiveAct.Update();
                if (mActiveAct.LifeOver)
                {
                    mActiveAct.OnDestroy();
                    mActiveAct = null;
                    OnActionChanged();
                }
            }
           
            if (null == mActiveAct && mQueuedActs.Count > 0)
            {
                mActiveAct = mQueuedActs[0];
                mActiveAct.Start();
                mQueuedActs.RemoveAt(0);
            }
        }

        protected void OnActionChanged()
        {
            if (null != mParent)
            {
                mParent.OnActionChanged();
            }
        }
    }
}
