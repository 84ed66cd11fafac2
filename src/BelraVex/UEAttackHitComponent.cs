/*
 * Plays a hit reaction on the attack's target after an optional delay. It either spawns a scene
 * effect at a world position or, in bind mode, plays a hit action and attaches an effect facing
 * the emitter. It then plays a sound, raises a scene event for objects in range and can flash the
 * target. BeginAction starts it, CheckTrigger fires it once the delay passes, Update ends it after
 * MaxHitTime, and OnFinished stops the sound and drops the effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BelraVex
{
    [UEDisplayName("受击效果")]
    [UEAttackActionTypeName(UEAttackActionType.HitEffect)]
    public class UEAttackHitComponent : UEAttackActionComponent
    {
        public const string Format_EffectName = "EffectName: ";
        public const string Format_TargetUseType = "TargetUseType: ";
        public const string Format_TargetBindPoint = "TargetBindPoint: ";
        public const string Format_AttachToActor = "AttachToActor: ";
        public const string Format_FlyDelayTime = "FlyDelayTime: ";
        public const string Format_MaxHitTime = "MaxHitTime: ";
        public const string Format_ActionName = "ActionName: ";
        public const string Format_ActionRange = "ctionRange: ";
        public const string Format_ActionStrength = "ActionStrength: ";
        public const string Format_MineAttacker = "MineAttacker: ";
        protected string mEffectName = string.Empty;
        protected string mTargetBindPoint = "default";
        protected UEAttackFlyUseType mTargetUseType = UEAttackFlyUseType.UEAttackFlyUseType_Bind;
        protected float mActionStrength = 0;
        protected float mActionRange = 0;
        protected bool mMineAttacker = false;
        protected string mActionName = string.Empty;
        /// <summary>
        /// Seconds the hit stays active once fired; Update compares this with the elapsed RealTime.
        /// </summary>
        protected float mMaxHitTime = 1.0f;
        protected float mFlyDelayTime = 0.0f;

        //[受击闪白相关B
        protected bool mIsHitShader = false;
        protected float mHitShaderTime = 0.2f;
        //[受击闪白相关E

        protected bool mIsFollowBindPoint = true;

        public UEAttackHitComponent()
            : base(UEAttackActionType.HitEffect)
        {

        }

        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEDisplayName("受击特效名字")]
        public string EffectName
        {
            get { return mEffectName; }
            set { mEffectName = value; }
        }

        [UEDisplayName("受击最大持续时间(秒)")]
        public float MaxHitTime
        {
            get { return mMaxHitTime; }
            set { mMaxHitTime = value; }
        }

        [UEDisplayName("受击延迟时间(秒)")]
        public float FlyDelayTime
        {
            get { return mFlyDelayTime; }
            set { mFlyDelayTime = value; }
        }

        [UEEditorField(UEEditorFieldTypes.AttackFlyUseType)]
        [UEDisplayName("受击目标点")]
        public string TargetUseType
        {
            get { return mTargetUseType.ToString(); }
            // Enum.Parse throws for a name that is not a UEAttackFlyUseType member, so the editor
            // and Load must supply a valid member name.
            set { mTargetUseType = (UEAttackFlyUseType)(int)Enum.Parse(typeof(UEAttackFlyUseType), value); }
        }

        [UEDisplayName("受击目标绑点名")]
        [UEEditorField(UEEditorFieldTypes.AttackTargetBindPoint)]
        public string TargetBindPoint
        {
            get { return mTargetBindPoint; }
            set { mTargetBindPoint = value; }
        }

        [UEDisplayName("是否跟随绑点")]
        public bool IsFollowBindPoint
        {
            get { return mIsFollowBindPoint; }
            set { mIsFollowBindPoint = value; }
        }

        [UEDisplayName("受击动作条名字")]
        public string ActionName
        {
            get { return mActionName; }
            set { mActionName = value; }
        }

        [UEDisplayName("是否播放受击闪白效果")]
        public bool IsHitShader
        {
            get { return mIsHitShader; }
            set { mIsHitShader = value; }
        }

        [UEDisplayName("受击闪白效果时间")]
        public float HitShaderTime
        {
            get { return mHitShaderTime; }
            set { mHitShaderTime = value; }
        }

        [UEDisplayName("受击范围(用于草等)")]
        public float ActionRange
        {
            get { return mActionRange; }
            set { mActionRange = value; }
        }

        [UEDisplayName("受击强度(用于草等)")]
        public float ActionStrength
        {
            get { return mActionStrength; }
            set { mActionStrength = value; }
        }

        [UEDisplayName("是否自身周围ture自身，false目标")]
        public bool MineAttacker
        {
            get { return mMineAttacker; }
            set { mMineAttacker = value; }
        }

        internal override void BeginAction()
        {
            // Repeat calls while already playing change nothing.
            if (IsPlaying())
                return;
            // When the attack hides hit effects, the component is never enabled and nothing fires.
            if (Param.hidehiteffect)
                return;
            Enable = true;

            // With a delay, the component waits in the Wait state from this time, and CheckTrigger
            // fires it once RealTime has moved on by FlyDelayTime. A delay of 0.5 started at 10
            // fires at the first check at or after 10.5.
            if (FlyDelayTime > 0.0f)
            {
                mTriggerType = AttackActionTriggerType.Wait;
                mLocalTime = BelraVexRoot.RealTime.RealTime;
            }
            else
            {
                Trigger();
            }
        }

        internal override void Update()
        {
            base.Update();

            if (!Enable) return;

            if (mTriggerType == AttackActionTriggerType.Action)
            {
                // MaxHitTime counts from the trigger, because Trigger resets mLocalTime. A hit
                // fired at 10.5 with MaxHitTime 1 finishes on the first Update at or after 11.5.
                if (BelraVexRoot.RealTime.RealTime - mLocalTime >= MaxHitTime)
                {
                    OnFinished();
                }
            }

        }

        internal override void CheckTrigger()
        {
            // The state test stops this from firing again once the hit is in Action.
            if ((BelraVexRoot.RealTime.RealTime - mLocalTime) >= FlyDelayTime && mTriggerType == AttackActionTriggerType.Wait)
            {
                Trigger();
            }
        }

        internal override void OnTrigger()
        {
            base.OnTrigger();
            UEActorEntity target = TargetEntity as UEActorEntity;
            // Without an actor target there is nothing to place the hit on, so the component
            // finishes at once.
            if (target == null)
            {
                OnFinished();
                return;
            }
            Vector3 in_world_pos = Vector3.zero;

            // Any mode other than bind places a free scene effect at a world position instead of
            // attaching it to the target.
            if (mTargetUseType != UEAttackFlyUseType.UEAttackFlyUseType_Bind)
            {
                if (target != null)
                {
                    in_world_pos = target.Position;
                }

                // UsingBeginTargetPos replaces the live target position with the one recorded when
                // the attack began.
                if (Param.UsingBeginTargetPos)
                {
                    in_world_pos = Param.BeginTargetPos;
                }

                mEffectParam = new EffectParam();
                mEffectParam.Position = in_world_pos;
                mEffectParam.Name = EffectName;
                mEffectParam.EffectLv = Param.EffectLv;
                mEffectParam.StayType = Param.StayType;
                mEffectParam.Priority = Param.Priority;
                mEffectParam.CanRelease = false;
                mEffect = UEScene.AddSceneEffect(mEffectParam);
            }
            else
            {
                // Bind mode needs the target's resources loaded, because it plays an action on the
                // target and attaches to its transforms.
                if (target.ResStatus != ResStatus.OK)
                {
                    OnFinished();
                    return;
                }

                // An empty action name skips the hit action. Otherwise the action restarts on each
                // hit and does not shake the camera.
                if (string.Empty != mActionName)
                {
                    UEActionParam param = new UEActionParam(mActionName);
                    param.targetentityid = target.ID;
                    param.shakecamera = false;
                    param.restart = true;
                    param.effectlv = Param.EffectLv;
                    param.hideroleeffect = Param.HideRoleEffect;
                    target.PlayAction(param);
                }

                if (!Param.HideRoleEffect)
                {
                    // The bind transform falls back to the target's root transform when
                    // GetTransformByID finds nothing. The rotation looks from the bind point
                    // toward the emitter and stays identity when there is no emitter.
                    Transform bindpos = target.transform;
                    Quaternion att_rot = Quaternion.identity;
                    UEEntity att_ent = AttackAction.GetEmitterEntity();
                    if (att_ent != null)
                    {
                        Transform target_tr = UEAttackActionEvent.GetTransformByID(target.ID, att_ent.ID, TargetBindPoint);
                        if (null != target_tr)
                            bindpos = target_tr;
                        if (bindpos != null)
                        {
                            Vector3 vDestPos = att_ent.Position - bindpos.position;
                            // Equal positions give a zero direction, which LookRotation cannot
                            // use, so the identity rotation is kept.
                            if (!vDestPos.Equals(Vector3.zero))
                                att_rot = Quaternion.LookRotation(vDestPos.normalized, Vector3.up);
                        }
                    }

                    mEffectParam = new EffectParam();
                    mEffectParam.Name = EffectName;

                    mEffectParam.FollowBindPoint = IsFollowBindPoint;
                    mEffectParam.BindTransform = bindpos;
                    mEffectParam.Rotation = att_rot;
                    mEffectParam.EffectLv = Param.EffectLv;
                    mEffectParam.StayType = Param.StayType;
                    mEffectParam.Priority = Param.Priority;
                    mEffectParam.CanRelease = false;
                    target.AddEffect(mEffectParam);
                }
            }

            // A failed sound is only logged; the rest of the hit still happens.
            if (!_Sound.PlaySound(target))
            {
                UELogMan.LogError("hit comp play sound error: " + _Sound.SoundPath + " att: " + AttackAction.Param.AttName, LoggerFile.LF_DEFAULT);
            }

            // MineAttacker centres the range event on the emitter. Otherwise the event uses
            // in_world_pos as set above, which bind mode leaves at Vector3.zero.
            if (mMineAttacker)
            {
                in_world_pos = EmitterEntity != null ? EmitterEntity.Position : Vector3.zero;
            }

            // A range of zero raises no scene event. Any other value sends ActionRange,
            // ActionStrength and the chosen point to the scene.
            if (mActionRange != 0)
            {
                UEScnSkillAffectedObjParam afectparam = new UEScnSkillAffectedObjParam(mActionRange, mActionStrength, in_world_pos);
                BelraVexRoot.Scene.OnSkillAffectedEvent(afectparam);
            }

            //[受击闪白效果
            if (IsHitShader)
            {
                // The flash is skipped when role effects are hidden, just like the bind effect.
                if (!Param.HideRoleEffect)
                    target.Highlight(HitShaderTime);
            }
            //[受击闪白效果
        }

        internal override bool CloneData(UEAttackActionComponent comp)
        {
            if (!base.CloneData(comp))
            {
                return false;
            }
            UEAttackHitComponent right = comp as UEAttackHitComponent;
            if (right == null)
                return false;

            // Copying goes through the properties, so TargetUseType is turned into a name and
            // parsed back.
            EffectName = right.EffectName;
            TargetBindPoint = right.TargetBindPoint;
            TargetUseType = right.TargetUseType;
            FlyDelayTime = right.FlyDelayTime;
            MaxHitTime = right.MaxHitTime;
            ActionName = right.ActionName;
            IsHitShader = right.IsHitShader;
            HitShaderTime = right.HitShaderTime;
            ActionRange = right.ActionRange;
            ActionStrength = right.ActionStrength;
            MineAttacker = right.MineAttacker;
            IsFollowBindPoint = right.IsFollowBindPoint;
            return true;
        }

        internal override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }

            // This write order is the file layout and must match Load exactly. IsFollowBindPoint
            // is written last because older files end before it.
            EditSLBinary.SaveString(fs, EffectName);
            EditSLBinary.SaveString(fs, TargetBindPoint);
            EditSLBinary.SaveString(fs, TargetUseType);
            fs.Writer.Write(FlyDelayTime);
            fs.Writer.Write(MaxHitTime);
            EditSLBinary.SaveString(fs, ActionName);
            fs.Writer.Write(IsHitShader);
            fs.Writer.Write(HitShaderTime);
            fs.Writer.Write(ActionRange);
            fs.Writer.Write(ActionStrength);
            fs.Writer.Write(MineAttacker);
            fs.Writer.Write(IsFollowBindPoint);
            return true;
        }

        internal override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }
            EffectName = EditSLBinary.LoadString(fs);
            TargetBindPoint = EditSLBinary.LoadString(fs);
            TargetUseType = EditSLBinary.LoadString(fs);
            FlyDelayTime = fs.Reader.ReadSingle();
            MaxHitTime = fs.Reader.ReadSingle();
            ActionName = EditSLBinary.LoadString(fs);
            IsHitShader = fs.Reader.ReadBoolean();
            HitShaderTime = fs.Reader.ReadSingle();
            ActionRange = fs.Reader.ReadSingle();
            ActionStrength = fs.Reader.ReadSingle();
            MineAttacker = fs.Reader.ReadBoolean();

            // Files of version 1 or lower end before IsFollowBindPoint, so it keeps its current
            // value, which is true on a new instance.
            if (version > 1)
            {
                IsFollowBindPoint = fs.Reader.ReadBoolean();
            }

            return true;
        }

        internal override void PreLoad()
        {
            base.PreLoad();
            // Caches the effect ahead of use with the attack's priority and stay type.
            BelraVexRoot.EffectMan.PreCacheEffect(mEffectName, Param.Priority, Param.StayType);
        }

        internal void Trigger()
        {
            // The state becomes Action before OnTrigger runs, so later checks see the hit as
            // fired. mLocalTime is reset afterwards, so MaxHitTime counts from this moment.
            mTriggerType = AttackActionTriggerType.Action;
            OnTrigger();
            mLocalTime = BelraVexRoot.RealTime.RealTime;
        }

        internal override void OnFinished()
        {
            base.OnFinished();
            // Finishing also runs the destroy path, which stops the sound and drops the effect
            // parameters.
            OnDestroy();
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();

            _Sound.StopSound();

            // mEffectParam is cleared after Destroy, so a second OnDestroy skips it.
            if (mEffectParam != null)
            {
                mEffectParam.Destroy();

                mEffectParam = null;
            }
        }

        internal override void GetResAsset(HashSet<string> setRes)
        {
            if (mEffectName != string.Empty)
            {
                setRes.Add(mEffectName);
            }
        }

        internal override bool HasMissing()
        {
            // A hit without an effect name counts as missing data.
            return string.IsNullOrEmpty(mEffectName);
        }

        private UEEffect mEffect = null;
        private long mEntityEffectID = 0;

        private List<long> mEffectList = new List<long>();
        private EffectParam mEffectParam = null;

    }
}
