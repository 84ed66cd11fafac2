/*
 * Plays a named character animation as an action-bar step and keeps it in step with the bar's
 * timing. BeginAction starts playback through the actor entity, scaled by the bar's play speed or
 * progress percent. SynchronousMotion re-issues the animation for the time left since the trigger,
 * and OnDestroy asks the bar to stop it. In the editor, assigning Animation looks up the clip's
 * length and loop flag from the bar and can resize the bar to match.
 */
namespace BelraVex
{
    [UEDisplayName("角色动作")]
    [UEActionTypeName(UEActionType.AnimationQueue)]
    public class UEActionAnimation : UEActionComponent
    {
        public const string Format_AnimName = "ActionAnimName: ";
        public const string Format_AnimTime = "ActionAnimTime: ";

        protected string mAnim1 = string.Empty;
        protected float mAnimTime = 0;
        /// <summary>
        /// When true, choosing an animation in the editor also sets the bar's lifetime from the
        /// clip length (see SetAnimName).
        /// </summary>
        protected bool mDynTime = false;
        protected bool mIsLoop = false;

        public UEActionAnimation()
            : base(UEActionType.AnimationQueue)
        {
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEEditorField(UEEditorFieldTypes.ActionAnimation)]
        [UEDisplayName("动作名")]
        public string Animation
        {
            get { return mAnim1; }
            set
            {
                mAnim1 = value;
                SetAnimName();
            }
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("动作资源是否循环")]
        public string IsLoop
        {
            get { return mIsLoop.ToString(); }
            // Exposed as text for the editor; bool.Parse accepts only true or false in any letter
            // case and throws on other text.
            set { mIsLoop = bool.Parse(value); }
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("动作时间")]
        public float AnimTime
        {
            get { return mAnimTime; }
            set { mAnimTime = value; }
        }

        [UEDisplayName("是否同步动作条时间")]
        public bool DynTime
        {
            get { return mDynTime; }
            set { mDynTime = value; }
        }

        internal override bool BeginAction()
        {
            base.BeginAction();

            PlayAnim();

            return true;
        }

        internal bool SynchronousMotion()
        {
            // An empty name and the literal text null both mean no animation; PlayAnim uses the
            // same test.
            if (string.IsNullOrEmpty(Animation) || Animation == "null")
            {
                return false;
            }
            if (!_Triggered)
            {
                return false;
            }
            // Time left on the clip, clamped at zero. Example: AnimTime 2, triggered 0.5 ago,
            // gives 1.5; at 3 seconds elapsed it becomes 0, and a non-looping clip is not
            // replayed.
            float LifeTime = mAnimTime - (LocalTime - TriggerTime);
            if (LifeTime < 0)
            {
                LifeTime = 0;
            }

            if (LifeTime == 0 && !EntityAct.IsLoop)
            {
                return false;
            }

            UEAnimationParam Param = new UEAnimationParam(Animation);
            // An explicit play speed wins; otherwise the remaining time is scaled by the bar's
            // percent, e.g. 1.5 × 0.8 = 1.2 seconds. Looping bars set neither.
            if (EntityAct.Param.playSpeed > 0)
            {
                Param.PlaySpeed = EntityAct.Param.playSpeed;
            }
            else if (EntityAct.Percent > 0 && !EntityAct.IsLoop)
            {
                Param.PlayTime = LifeTime * EntityAct.Percent;
            }
            // Cliptime is the fraction of the clip still to play, e.g. 1.5 / 2 = 0.75; the
            // mAnimTime > 0 test keeps this from dividing by zero.
            if (LifeTime > 0 && mAnimTime > 0 && !EntityAct.IsLoop)
            {
                Param.Cliptime = LifeTime / mAnimTime;
            }
            Param.IsLoop = EntityAct.IsLoop;

            UEEntityAnimationComponent EntityAnim = Entity.GetComponent<UEEntityAnimationComponent>();
            if (EntityAnim == null)
            {
                UELogMan.LogError("cant find animcomp", LoggerFile.LF_DEFAULT);
                return false;
            }

            return EntityAnim.SynchronousMotion(Param);
        }

        private void PlayAnim()
        {
            if (!string.IsNullOrEmpty(Animation) && Animation != "null")
            {
                UEActorEntity ActorEntity = Entity as UEActorEntity;
                if (ActorEntity == null)
                {
                    return;
                }
                UEAnimationParam Param = new UEAnimationParam(Animation);
                // Same precedence as SynchronousMotion, but from the start: AnimTime 2 with
                // percent 0.5 gives PlayTime 1. Here Cliptime comes straight from the bar's
                // parameters.
                if (EntityAct.Param.playSpeed > 0)
                {
                    Param.PlaySpeed = EntityAct.Param.playSpeed;
                }
                else if (EntityAct.Percent > 0)
                {
                    Param.PlayTime = mAnimTime * EntityAct.Percent;
                }
                Param.Cliptime = EntityAct.Param.clipTime;
                Param.IsLoop = EntityAct.IsLoop;
                ActorEntity.PlayActionAnimation(Param);

                // Enable is set only when an animation was started; with no name or a non-actor
                // entity it stays as the base call left it.
                Enable = true;
            }
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();

            EntityAct.StopAnim(mAnim1);
        }

        internal override bool CloneData(UEActionComponent clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }

            Animation = (clone as UEActionAnimation).Animation;
            AnimTime = (clone as UEActionAnimation).AnimTime;

            return true;
        }

        internal override bool HasMissing()
        {
            // Only an empty name counts as missing; the literal text null passes this check.
            return string.IsNullOrEmpty(Animation);
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }

            Animation = EditSLBinary.LoadString(fs);
            // Version 11 stored the time as an Int32 passed through UEMathUtil.ConvertToFloat;
            // other versions hold a plain Single, which is what Save writes.
            if (version == 11)
            {
                AnimTime = UEMathUtil.ConvertToFloat(fs.Reader.ReadInt32());
            }
            else
            {
                AnimTime = fs.Reader.ReadSingle();
            }

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            if (!base.Save(fs))
            {
                return false;
            }

            EditSLBinary.SaveString(fs, Animation);
            fs.Writer.Write(AnimTime);

            return true;
        }

        /// <summary>
        /// Runs from the Animation setter, so in the editor Load and CloneData trigger these
        /// lookups too, and Load then overwrites mAnimTime with the stored value. A clip length is
        /// copied only when positive, the loop flag is refreshed, and with DynTime on the looked-up
        /// length goes to SetLifeTimeByAnimName.
        /// </summary>
        protected void SetAnimName()
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }
            if (string.IsNullOrEmpty(Animation) || Animation == "null")
            {
                return;
            }
            float AnimTime = EntityAct.GetAnimTimeByAnimName(Animation);
            if (AnimTime > 0)
            {
                mAnimTime = AnimTime;
            }
            mIsLoop = EntityAct.IsAnimLoopOfAnimName(Animation);
            if (!mDynTime)
            {
                return;
            }
            EntityAct.SetLifeTimeByAnimName(AnimTime);
        }
    }
}
