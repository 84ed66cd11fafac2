/*
 * Plays the animation named in the action's animation data on the bar's actor when the action
 * triggers, and can later resync that animation to the time already elapsed. Speed comes from the
 * bar's explicit play speed when it is positive; otherwise the bar's percent scales the play time.
 * In the editor, SetAnimName copies the clip length and loop flag from the bar back into the data.
 * On destroy, the named animation is stopped through the bar.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEAnimationAction : UEActionBase
    {
        public UEAnimationAction()
            : base(UEActionType.AnimationQueue)
        {
        }

        internal override bool BeginAction()
        {
            // The base playability result is ignored; the animation is attempted and true is
            // returned in every case.
            base.BeginAction();
            PlayAnim();
            return true;
        }
        //return false时表示程序不能同步，用以区分未初始化和同步结束的情况
        internal bool SynchronousMotion()
        {
            UEActionAnimationData actionData = GetData<UEActionAnimationData>();
            // False covers a missing name, the literal text "null" and an action that has not
            // triggered yet.
            if (actionData == null || string.IsNullOrEmpty(actionData.Animation) || actionData.Animation == "null" || !mTriggered)
                return false;

            // Time left in the clip after what has elapsed since triggering: AnimTime 2, LocalTime
            // 1.5 and PlayTriggerTime 0.5 give 1. The value is clamped at 0.
            float remainTime = actionData.AnimTime - (LocalTime - PlayTriggerTime);
            if (remainTime < 0)
            {
                remainTime = 0;
            }
            // A finished clip that does not loop cannot be resynced, so return false to mark the
            // end.
            if (remainTime == 0 && !ActionBar.IsLoop())
            {
                return false;
            }
            UEAnimationParam param = new UEAnimationParam(actionData.Animation);
            if (ActionBar.Param.playSpeed > 0)
            {
                param.PlaySpeed = ActionBar.Param.playSpeed;
            }
            else if (ActionBar.Percent > 0 && !ActionBar.IsLoop())//需要根据释放距离调整播放速度
            {
                param.PlayTime = remainTime * ActionBar.Percent;
            }
            // Start the clip part-way: with 1 second left of 2, Cliptime is 0.5. With a Percent of
            // 0.8 and no play speed, the remaining 1 second is set to play in 0.8.
            if (remainTime > 0 && actionData.AnimTime > 0 && !ActionBar.IsLoop())
            {
                param.Cliptime = remainTime / actionData.AnimTime;//调整剪裁时间
            }
            param.IsLoop = ActionBar.IsLoop();
            UEEntityAnimationComponent animationCom = Entity.GetComponent<UEEntityAnimationComponent>();
            if (animationCom == null)
            {
                UELogMan.LogError("cant find animcomp", LoggerFile.LF_DEFAULT);
                return false;
            }
            return animationCom.SynchronousMotion(param);
        }

        private void PlayAnim()
        {
            UEActionAnimationData actionData = GetData<UEActionAnimationData>();
            if (actionData == null)
                return;
            if (!string.IsNullOrEmpty(actionData.Animation) && actionData.Animation != "null")
            {
                UEActorEntity actor = Entity as UEActorEntity;
                if (actor == null)
                    return;

                UEAnimationParam param = new UEAnimationParam(actionData.Animation);
                if (ActionBar.Param.playSpeed > 0)
                {
                    param.PlaySpeed = ActionBar.Param.playSpeed;
                }
                else if (ActionBar.Percent > 0)
                {
                    param.PlayTime = actionData.AnimTime * ActionBar.Percent;
                }
                param.Cliptime = ActionBar.Param.clipTime;
                param.IsLoop = ActionBar.IsLoop();

                actor.PlayActionAnimation(param);
                // Enable is set here only when an animation was actually handed to the actor.
                Enable = true;
            }
        }
        /// <summary>
        /// The data and the bar are read before base cleanup, which nulls ActionData and the bar.
        /// </summary>
        internal override void OnDestroy()
        {
            UEActionAnimationData actionData = GetData<UEActionAnimationData>();
            UELogicActionBar bar = ActionBar;
            base.OnDestroy();
            if (actionData == null)
                return;
            bar.StopAnim(actionData.Animation);
        }

        internal override bool HasMissing()
        {
            UEActionAnimationData actionData = GetData<UEActionAnimationData>();
            if (actionData == null)
                return false;
            return string.IsNullOrEmpty(actionData.Animation);
        }

        protected void SetAnimName()
        {
            if (!BelraVexRoot.IsEditor)
                return;

            UEActionAnimationData actionData = GetData<UEActionAnimationData>();
            if (actionData == null)
                return;

            if (string.IsNullOrEmpty(actionData.Animation) || actionData.Animation == "null")
                return;
            // Editor only: a positive looked-up length replaces AnimTime. With DynTime, the bar's
            // life time is set from the looked-up value even when that value is not positive.
            float time = ActionBar.GetAnimTimeByAnimName(actionData.Animation);
            if (time > 0)
            {
                actionData.AnimTime = time;
            }
            actionData.IsLoop = ActionBar.IsAnimLoopOfAnimName(actionData.Animation).ToString();
            if (!actionData.DynTime)
                return;
            ActionBar.SetLifeTimeByAnimName(time);
        }

    }
}
