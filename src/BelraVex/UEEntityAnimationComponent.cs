/*
 * UEAnimationParam bundles the settings for one clip and applies them to an AnimationState.
 * UEEntityAnimationComponent plays clips on the entity's Unity Animation and keeps mStopList,
 * which maps each clip name to a UEAnimationMotion. An action animation name is looked up in the
 * UEModel's animation data, which can list several clips; these are played in reverse list order
 * through PlayAnimationByParam, and each is registered or reset in mStopList. Stopping goes
 * through StopLoopAnim to the motion's fade. Each Update advances every motion, then stops the
 * clip and removes the entry once the motion is stopped. An editor pause disables the Animation
 * and blocks both playing and fade updates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public struct UEAnimationParam
    {
        public string ClipName;  // 动作的序列帧片段的名字
        public float FadeLength; // 动画淡入的好策
        public float Weight;     // 动作的权重
        public float PlayTime;   // 动作的播放时间
        public float Cliptime;	 // 动作裁剪时间
        public float PlaySpeed;  // 动作的播放速度
        public Boolean IsLoop;   // 是否无线循环播放
        public PlayMode mode;  // 基础动作的播放模式
        public QueueMode queue; // 动作部分的播放模式
        /// <summary>
        /// Defaults are a 0.3 s fade, full weight, speed 1, no clip offset, not looping,
        /// StopSameLayer and PlayNow.
        /// </summary>
        public UEAnimationParam(string clipname)
        {
            this.ClipName = clipname;
            this.FadeLength = 0.3f;
            this.Weight = 1;
            this.PlayTime = 0;
            this.Cliptime = 0;
            this.PlaySpeed = 1;
            this.IsLoop = false;
            this.mode = PlayMode.StopSameLayer;
            this.queue = QueueMode.PlayNow;
        }
        /// <summary>
        /// Puts weight, time and speed back to neutral values, so settings from an earlier play of
        /// the same state do not carry over.
        /// </summary>
        private void ResetState(AnimationState state)
        {
            state.weight = 1f;
            state.normalizedTime = 0;
            state.speed = 1;
        }
        /// <summary>
        /// Weight is applied only when strictly between 0 and 1; otherwise it stays at 1. A
        /// positive Cliptime sets normalizedTime, the fraction into the clip. A PlaySpeed other
        /// than 1 takes precedence. Otherwise a positive PlayTime stretches the clip: length 1.5 s
        /// with PlayTime 0.5 gives speed 3.
        /// </summary>
        public void UpdateAnimState(AnimationState state)
        {
            state.blendMode = AnimationBlendMode.Blend; // Weight参数有效
            ResetState(state);
            if (this.Weight > 0 && this.Weight < 1)
            {
                state.weight = this.Weight;
            }

            if (this.Cliptime > 0)
            {
                state.normalizedTime = this.Cliptime;
            }

            if (this.PlaySpeed != 1)
            {
                state.speed = this.PlaySpeed;
            }
            else if (this.PlayTime > 0)
            {
                state.speed = state.length / this.PlayTime;
            }
        }
    }

    public class UEEntityAnimationComponent : UEEntityComponent
    {
        /// <summary>
        /// Set only through PauseAnimation, which works only in the editor.
        /// </summary>
        private bool mPause;
        /// <summary>
        /// Holds one motion per clip name. Entries are added by PlayAnimationByParam and
        /// CrossFadeQueuedOfTime, and removed by UpdateStopAnim once stopped or by OnDestroy.
        /// </summary>
        private Dictionary<string, UEAnimationMotion> mStopList = new Dictionary<string, UEAnimationMotion>();
        /// <summary>
        /// Reused buffer of keys to remove, because the dictionary cannot be changed while it is
        /// being enumerated.
        /// </summary>
        private List<string> mDelkeys = new List<string>();

        public UEEntityAnimationComponent()
        {
        }

        private Animation EntityAnimation
        {
            get
            {
                if (Entity == null)
                {
                    return null;
                }
                return Entity.Animation;
            }
        }

        /// <summary>
        /// Returns null when there is no Animation or the entity's resources are not OK.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!IsAnimValid())
                {
                    return null;
                }

                return EntityAnimation[name];
            }
        }

        public Dictionary<string, UEAnimationMotion> AnimMotion
        {
            get
            {
                return mStopList;
            }
        }

        /// <summary>
        /// Editor only. Does nothing when the requested state is already set. While paused, Update
        /// skips the fade pass and play calls return false or do nothing.
        /// </summary>
        public void PauseAnimation(Boolean bpause = true)
        {
            if (!BelraVexRoot.IsEditor) return;
            if (bpause == mPause)
            {
                return;
            }

            if (bpause)
            {
                EntityAnimation.enabled = false;
            }
            else
            {
                EntityAnimation.enabled = true;
            }

            mPause = bpause;
        }

        internal override void Update()
        {
            base.Update();

            if (mPause)
            {
                return;
            }

            UpdateStopAnim();
        }

        public override void LateUpdate()
        {
            base.LateUpdate();
        }

        /// <summary>
        /// Runs in two passes. The first updates every motion and collects the stopped ones; the
        /// second stops each such clip on the Animation, releases its motion and removes the entry.
        /// </summary>
        private void UpdateStopAnim()
        {
            if (mStopList.Count <= 0)
            {
                return;
            }

            this.mDelkeys.Clear();

            Dictionary<string, UEAnimationMotion>.Enumerator it = mStopList.GetEnumerator();

            while (it.MoveNext())
            {
                it.Current.Value.Update();
                if (it.Current.Value.IsStoped())
                {
                    this.mDelkeys.Add(it.Current.Key);
                }
            }

            for (Int32 i = 0; i < mDelkeys.Count; i++)
            {
                UEAnimationMotion motion = null;
                if (mStopList.TryGetValue(this.mDelkeys[i], out motion))
                {
                    StopAnimation(this.mDelkeys[i]);
                    motion.Release();
                    mStopList.Remove(this.mDelkeys[i]);
                }
            }
        }

        /// <summary>
        /// Releases and forgets every motion, without stopping the clips on the Animation.
        /// </summary>
        internal override void OnDestroy()
        {
            base.OnDestroy();

            Dictionary<string, UEAnimationMotion>.Enumerator it = mStopList.GetEnumerator();

            while (it.MoveNext())
            {
                it.Current.Value.Release();
            }

            mStopList.Clear();
        }

        /// <summary>
        /// A plain Unity play. It adds no mStopList entry, so the clip gets no fade-out tracking.
        /// </summary>
        public Boolean PlayAnimation(string clipname, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (String.IsNullOrEmpty(clipname))
            {
                return false;
            }

            if (mPause || !IsClipAnimVaild(clipname))
            {
                return false;
            }

            return EntityAnimation.Play(clipname, mode);
        }

        public Boolean StopAnimation(string clipname)
        {
            if (String.IsNullOrEmpty(clipname))
            {
                return false;
            }

            if (!IsClipAnimVaild(clipname))
            {
                return false;
            }

            EntityAnimation.Stop(clipname);
            return true;
        }

        /// <summary>
        /// SetAnimDataState must succeed before anything plays. Clips run from the last list entry
        /// to the first, each with fade and weight taken from the data. The &amp;= plays every clip
        /// and gives false if any one fails.
        /// </summary>
        public Boolean PlayActionAnimation(UEAnimationParam param)
        {
            if (String.IsNullOrEmpty(param.ClipName))
            {
                return false;
            }

            UEModel modelcomp = this.Entity.GetComponent<UEModel>();
            if (modelcomp == null)
            {
                return false;
            }

            UEModelAnimationData anim = modelcomp.GetAnimDataByName(param.ClipName);
            if (anim == null)
            {
                return false;
            }

            if (!anim.SetAnimDataState())
            {
                UELogMan.LogMsg("set anim error: " + param.ClipName);
                return false;
            }

            Boolean bplay = true;

            for (Int32 i = anim.AnimList.Count - 1; i >= 0; i--)
            {
                param.ClipName = anim.AnimList[i].ClipName;
                param.FadeLength = anim.AnimList[i].FadeTime;
                param.Weight = anim.AnimList[i].Weight;

                bplay &= PlayAnimationByParam(param);
            }

            return bplay;
        }

        /// <summary>
        /// Starts a stop on every clip of every data entry whose AnimDataClipName matches. It
        /// returns true even when no entry matched.
        /// </summary>
        public Boolean StopActionAnimation(string clipname)
        {
            if (string.Empty == clipname || Entity == null)
            {
                return false;
            }

            UEModel modelcomp = this.Entity.GetComponent<UEModel>();
            if (modelcomp == null)
            {
                return false;
            }

            UEModelAnimation modelanim = modelcomp.GetUEModelComponent<UEModelAnimation>();
            if (modelanim == null)
            {
                return false;
            }

            for (int i = 0; i < modelanim.ClipData.Count; i++)
            {
                if (!modelanim.ClipData[i].AnimDataClipName.Equals(clipname))
                {
                    continue;
                }

                UEModelAnimationData anim = modelanim.ClipData[i];
                for (int k = 0; k < anim.AnimList.Count; k++)
                {
                    StopLoopAnim(anim.AnimList[k].ClipName);
                }
            }

            return true;
        }

        /// <summary>
        /// Restarts each clip with no fade. A clip whose motion is still playing is left alone and
        /// makes the result false, so true means every clip was restarted.
        /// </summary>
        internal Boolean SynchronousMotion(UEAnimationParam param)
        {
            if (String.IsNullOrEmpty(param.ClipName))
            {
                return false;
            }

            UEModel modelcomp = this.Entity.GetComponent<UEModel>();
            if (modelcomp == null)
            {
                return false;
            }

            UEModelAnimationData anim = modelcomp.GetAnimDataByName(param.ClipName);
            if (anim == null)
            {
                return false;
            }

            Boolean bplay = true;

            UEAnimationMotion motion = null;
            for (Int32 i = anim.AnimList.Count - 1; i >= 0; i--)
            {
                param.ClipName = anim.AnimList[i].ClipName;
                param.FadeLength = 0f;
                param.Weight = anim.AnimList[i].Weight;

                if (this.mStopList.TryGetValue(anim.AnimList[i].ClipName, out motion) && motion.IsPlaying())
                {
                    bplay = false;
                }
                else
                {
                    bplay &= PlayAnimationByParam(param);
                }
            }

            return bplay;
        }

        /// <summary>
        /// Uses the first data entry with a matching name. The speed goes to each clip's motion,
        /// and the result is false if any clip has no motion in mStopList.
        /// </summary>
        public Boolean ResetActionAnimSpeed(string clipname, float speed)
        {
            if (String.IsNullOrEmpty(clipname) || float.IsInfinity(speed))
            {
                return false;
            }

            UEModel modelcomp = this.Entity.GetComponent<UEModel>();
            if (modelcomp == null)
            {
                return false;
            }

            UEModelAnimation modelanim = modelcomp.ModelAnimation;
            if (modelanim == null)
            {
                return false;
            }

            UEModelAnimationData anim = null;
            for (int i = 0; i < modelanim.ClipData.Count; i++)
            {
                if (modelanim.ClipData[i].AnimDataClipName == clipname)
                {
                    anim = modelanim.ClipData[i];
                    break;
                }
            }

            if (anim == null)
            {
                return false;
            }

            Boolean bret = true;
            for (Int32 i = 0; i < anim.AnimList.Count; i++)
            {
                UEAnimationMotion motion = null;
                if (this.mStopList.TryGetValue(anim.AnimList[i].ClipName, out motion))
                {
                    motion.SetSpeed(speed);
                }
                else
                {
                    bret = false;
                }
            }

            return bret;
        }

        /// <summary>
        /// Cross-fades first, then configures the resulting state and registers or resets its
        /// motion. ResetState also zeroes the fade timer. IsLoop, taken from the state's wrapMode,
        /// decides whether a later StopAnimation fades the clip or ends it at once.
        /// </summary>
        private Boolean PlayAnimationByParam(UEAnimationParam param)
        {
            if (!IsClipAnimVaild(param.ClipName))
            {
                return false;
            }

            EntityAnimation.CrossFade(param.ClipName, param.FadeLength, param.mode);
            AnimationState state = EntityAnimation[param.ClipName];
            if (null != state)
            {
                param.UpdateAnimState(state);

                UEAnimationMotion motion = null;
                if (!this.mStopList.TryGetValue(param.ClipName, out motion))
                {
                    motion = new UEAnimationMotion(param.ClipName, state);
                    this.mStopList.Add(param.ClipName, motion);
                }
                else
                {
                    motion.ResetState(state);
                }

                motion.IsLoop = WrapMode.Loop == state.wrapMode;
            }

            return null != state;
        }

        /// <summary>
        /// A clip with no entry in mStopList is left unchanged.
        /// </summary>
        private void StopLoopAnim(string clipname)
        {
            UEAnimationMotion motion = null;
            if (this.mStopList.TryGetValue(clipname, out motion))
            {
                motion.StopAnimation();
            }
        }

        private void CrossFadeOfTime(String name, float fadeLength = 0.3f, float weight = 1f, Int32 time = 0, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (mPause || !IsClipAnimVaild(name))
            {
                return;
            }

            float clipspeed = SetClipSpeed(name, time);

            EntityAnimation.CrossFade(name, fadeLength, mode);

            SetClipSpeed(name, clipspeed);

            return;
        }

        /// <summary>
        /// Weight is accepted in the range (0, 1], and a positive time stretches the clip to last
        /// that many units. Only states whose wrapMode is Loop are added to or reset in mStopList.
        /// </summary>
        private void CrossFadeQueuedOfTime(String name, float fadeLength = 0.3f, float weight = 1f, Int32 time = 0, float cliptime = 0f, QueueMode queue = QueueMode.PlayNow, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (mPause || !IsClipAnimVaild(name))
            {
                return;
            }

            SetClipSpeed(name, time);

            AnimationState state = EntityAnimation.CrossFadeQueued(name, fadeLength, queue, mode);
            if (null != state)
            {
                if (weight > 0 && weight <= 1)
                {
                    state.weight = weight;
                }

                if (time > 0)
                {
                    state.speed = state.length / time;
                }

                if (cliptime > 0)
                {
                    state.normalizedTime = cliptime;
                }

                if (WrapMode.Loop == state.wrapMode)
                {
                    UEAnimationMotion motion = null;
                    if (!this.mStopList.TryGetValue(name, out motion))
                    {
                        motion = new UEAnimationMotion(name, state);
                        this.mStopList.Add(name, motion);
                    }
                    else
                    {
                        motion.ResetState(state);
                    }
                }
            }
        }

        /// <summary>
        /// With the default empty name, reports whether any clip is playing.
        /// </summary>
        public Boolean IsPlaying(string name = "")
        {
            if (!IsAnimValid())
            {
                return false;
            }

            if (name == String.Empty)
            {
                return EntityAnimation.isPlaying;
            }

            return EntityAnimation.IsPlaying(name);
        }

        private Boolean IsClipAnimVaild(string name)
        {
            if (IsAnimValid() && null != EntityAnimation.GetClip(name))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the clip length when a speed was set, otherwise 0. A time of 0 or less leaves
        /// the speed untouched. Example: length 2 with time 4 gives speed 0.5.
        /// </summary>
        private float SetClipSpeed(string name, float time)
        {
            float clipspeed = 0;
            AnimationState state = EntityAnimation[name];
            if (null != state && time > 0)
            {
                clipspeed = state.length;
                state.speed = state.length / time;
            }

            return clipspeed;
        }

        /// <summary>
        /// Requires both an Animation and entity resources in the OK state. Every play, stop and
        /// lookup path checks this first.
        /// </summary>
        private Boolean IsAnimValid()
        {
            if (EntityAnimation == null)
            {
                return false;
            }

            if (this.Entity.ResStatus != ResStatus.OK)
            {
                return false;
            }

            return true;
        }
    }
}
