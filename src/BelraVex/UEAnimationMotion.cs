/*
 * Tracks one Unity AnimationState through play, fade-out and stopped states, so that a looping
 * clip can fade out instead of being cut off. The constructor and ResetState put the motion in
 * ANIM_PLAY. StopAnimation either ends it at once or, for a looping clip, moves it to
 * ANIM_STOPING. Each later Update call then lowers the state's weight over STOP_TIME seconds and
 * finally disables the state. After Release the state reference is null, so the next Update marks
 * the motion stopped.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    public class UEAnimationMotion
    {
        public const float STOP_TIME = 0.2f; // 动画渐变的时间

        protected AnimationState mActiveState;
        protected ANIM_STOP_STATE mState;
        protected float mBeginTime;
        protected String mClipName = String.Empty;

        public UEAnimationMotion(string clipname, AnimationState animstate)
        {
            mClipName = clipname;
            mActiveState = animstate;
            mState = ANIM_STOP_STATE.ANIM_PLAY;
        }

        public Boolean IsLoop
        {
            get;
            set;
        }

        public ANIM_STOP_STATE GetState()
        {
            return mState;
        }

        public AnimationState GetAnimState()
        {
            return mActiveState;
        }

        /// <summary>
        /// Release runs first and zeroes mBeginTime, so a motion reused in the middle of a fade
        /// starts a fresh play with no leftover fade progress.
        /// </summary>
        public void ResetState(AnimationState stat)
        {
            Release();
            mActiveState = stat;
            mState = ANIM_STOP_STATE.ANIM_PLAY;
        }

        public void SetSpeed(float speed)
        {
            if (null != mActiveState)
            {
                mActiveState.speed = speed;
            }
        }

        public Boolean IsPlaying()
        {
            return mState == ANIM_STOP_STATE.ANIM_PLAY;
        }

        public Boolean IsStoped()
        {
            return mState == ANIM_STOP_STATE.ANIM_STOPED;
        }

        /// <summary>
        /// A null state or a clip that does not loop goes straight to ANIM_STOPED. Only a looping
        /// clip gets the timed fade, and resetting mBeginTime makes that fade last the full
        /// STOP_TIME.
        /// </summary>
        public void StopAnimation()
        {
            if (null == mActiveState)
            {
                mState = ANIM_STOP_STATE.ANIM_STOPED;
                return;
            }

            if (!IsLoop)         // 如果播放不是无限循环的动作，停止直接结束
            {
                mState = ANIM_STOP_STATE.ANIM_STOPED;
                return;
            }

            mState = ANIM_STOP_STATE.ANIM_STOPING;
            mBeginTime = 0;
        }

        /// <summary>
        /// The order of the checks matters. A stopped motion does nothing. A state that has
        /// vanished or been disabled elsewhere counts as stopped even if StopAnimation was never
        /// called. A playing motion is left unchanged.
        /// </summary>
        public void Update()
        {
            if (mState == ANIM_STOP_STATE.ANIM_STOPED)
            {
                return;
            }

            if (null == mActiveState || !mActiveState.enabled)
            {
                mState = ANIM_STOP_STATE.ANIM_STOPED;
                return;
            }

            if (mState != ANIM_STOP_STATE.ANIM_STOPING)
            {
                return;
            }

            // With STOP_TIME at 0.2 and 0.05 s elapsed since the stop, the weight becomes 1 - 0.05
            // / 0.2 = 0.75. Once the elapsed time reaches 0.2, the state is disabled instead.
            mBeginTime += BelraVexRoot.RealTime.DeltaTime;

            if (mBeginTime >= STOP_TIME)
            {
                mActiveState.enabled = false;
                mState = ANIM_STOP_STATE.ANIM_STOPED;
            }
            else
            {
                mActiveState.weight = 1f - mBeginTime / STOP_TIME;
            }
        }

        public void Release()
        {
            mState = ANIM_STOP_STATE.ANIM_NONE;
            mActiveState = null;
            mBeginTime = 0;
        }
    }
}
