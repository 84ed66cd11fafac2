/*
 * Runs the logic action bars of one layer for UELogicActionBarMan with the same scheme as the
 * entity action channel: one active bar, a first-in first-out queue of at most three, and one bar
 * parked as CacheAct while the parent reports the entity unloaded. Bars are matched by name
 * through IsActionBar rather than by name equality, and refused queue or play requests are logged
 * as errors. Stops and finishes in StopAllAction, StopAction and Update call the parent's
 * OnActionChanged; plays, cache releases and queue promotions do not.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public class UELogicActionBarChannel
    {
        /// <summary>
        /// Queue limit; once three bars wait, QueueAction returns false until one is promoted.
        /// </summary>
        protected const int MaxQueuedNum = 3;
        protected UEACTIONLAYER		mLayer = default(UEACTIONLAYER);
        protected UELogicActionBar		mActiveAct = null;
        protected List<UELogicActionBar> mQueuedActs = new List<UELogicActionBar>();
        protected UELogicActionBarMan mParent = null;

        public UELogicActionBarChannel(UEACTIONLAYER layer, UELogicActionBarMan parent)
        {
            mLayer = layer;
            mParent = parent;
        }

        #region attribute
        /// <summary>
        /// Bar waiting for the entity to load; StartCacheAction clears it and replays it through
        /// PlayAction.
        /// </summary>
        public UELogicActionBar CacheAct { get; set; }

        public UELogicActionBar ActiveAct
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
        public List<UELogicActionBar> QueuedActs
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
        /// Clears without notifying the parent: the cached bar is stopped, the active and queued
        /// bars are destroyed.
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
        /// Stops rather than destroys the active bar and notifies the parent after each of the
        /// cached and active bars is cleared.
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

        /// <summary>
        /// Leaves the name match to the active bar's IsActionBar; false when nothing is active.
        /// </summary>
        public bool IsActionPlaying(string actname)
        {
            if (null == mActiveAct)
            {
                return false;
            }
            return mActiveAct.IsActionBar(actname);
        }

        public bool CanAddToQueueAction(string actname)
        {
            if (mQueuedActs.Count >= MaxQueuedNum)
            {
                return false;
            }

            // 连排的话 相邻的动作不能相同
            UELogicActionBar lastAct = mQueuedActs.Count > 0 ? mQueuedActs[mQueuedActs.Count - 1] : null;
            // Only the last queued bar is compared, so [A, B] accepts A while [A] refuses a second
            // A and logs the layer.
            if (null != lastAct && lastAct.IsActionBar(actname))
            {
                UELogMan.LogError("Do not queue the same action more than once! channel: " + mLayer, LoggerFile.LF_DEFAULT);
                return false;
            }

            return true;
        }

        public bool QueueAction(UELogicActionBar act)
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
            UELogicActionBar lastAct = mQueuedActs.Count > 0 ? mQueuedActs[mQueuedActs.Count - 1] : null;
            if (null != lastAct && lastAct.IsActionBar(act.ActionData.ActName))
            {
                UELogMan.LogError("Do not queue the same action more than once! channel: " + mLayer, LoggerFile.LF_DEFAULT);
                return false;
            }

            mQueuedActs.Add(act);

            return true;
        }

        public bool PlayAction(UELogicActionBar act, bool restart = false)
        {
            // A bar without ActionData is rejected because the steps below read its ActName.
            if (null == act || null == act.ActionData)
            {
                UELogMan.LogError("play action actionbar is null! channel: " + mLayer, LoggerFile.LF_DEFAULT);
                return false;
            }

            // Same bar already active and no restart: returns true, and the passed bar is not
            // kept.
            if (null != mActiveAct && mActiveAct.IsActionBar(act.ActionData.ActName) && !restart)
            {
                return true;
            }

            // A play that gets past the checks above clears cache, active and queue first, so the
            // layer's queued bars are discarded.
            OnDestroy();
            if (!mParent.IsEntityLoaded())
            {
                if (null != CacheAct && CacheAct.IsActionBar(act.ActionData.ActName))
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

            // Any cached bar makes this return right after the cache check, leaving the active and
            // queued bars as they are.
            if (null != CacheAct)
            {
                if (CacheAct.IsActionBar(name))
                {
                    CacheAct.StopAction();
                    CacheAct = null;
                    OnActionChanged();
                }
                return true;
            }

            if (null != mActiveAct && mActiveAct.IsActionBar(name))
            {
                mActiveAct.StopAction();
                mActiveAct = null;
                OnActionChanged();
            }

            // Promotes the oldest queued bar whenever nothing is active, even when the name
            // matched nothing.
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
                UELogicActionBar action = CacheAct;
                // Cleared first so that PlayAction's OnDestroy does not stop this same bar.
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
        /// Destroys the active bar after an Update that leaves LifeOver true, then starts the next
        /// queued bar in the same call; that bar's first Update comes on the next call.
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
