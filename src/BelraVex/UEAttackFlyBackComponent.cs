/*
 * Flies one or more copies of an effect between the casting entity and its target, by default from
 * the target back to the caster. OnTrigger calls FlyToTarget once for each of FlyCount. Each call
 * builds a UEAttackActionEvent from this component's settings and the action's Param and appends
 * it to mMoveList. Update then ticks every queued event each frame, and once all report finished
 * it empties the list and calls OnFinished. CloneData, Save and Load carry the same twelve
 * settings, and Save and Load must keep them in one order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BelraVex
{
    [UEAttackActionTypeName(UEAttackActionType.FlyBackEffect)]
    [UEDisplayName("飞行返回效果")]
    public class UEAttackFlyBackComponent : UEAttackActionComponent
    {
        /// <summary>
        /// Label prefixes, one for each of the twelve settings.
        /// </summary>
        public const string Format_EffectName = "EffectName: ";
        public const string Format_EmitterUseType = "EmitterUseType: ";
        public const string Format_EmitterBindPoint = "EmitterBindPoint: ";
        public const string Format_TargetUseType = "TargetUseType: ";
        public const string Format_TargetBindPoint = "TargetBindPoint: ";

        public const string Format_FlyType = "FlyType: ";
        public const string Format_FlyTargetType = "FlyTargetType: ";
        public const string Format_FlyCount = "FlyCount: ";
        public const string Format_FlyDelayTime = "FlyDelayTime: ";
        public const string Format_FlySpeed = "FlySpeed: ";
        public const string Format_FlyAcc = "FlyAcc: ";
        public const string Format_FlyMaxTime = "FlyMaxTime: ";
        
        protected float mFlyDelayTime = 0f;
        protected float mFlyAcc = 0;
        protected string mEffectName = string.Empty;
        /// <summary>
        /// Enum-valued settings are held as enum names, so FlyToTarget compares and parses these
        /// strings. Self means the end point follows an entity by ID.
        /// </summary>
        protected string mEmitterUseType = UEAttackFlyUseType.Self.ToString();
        protected string mEmitterBindPoint = "default";
        protected string mTargetUseType = UEAttackFlyUseType.Self.ToString();
        protected string mTargetBindPoint = "default";

        protected string mFlyType = UEMoveMode.enumLinearMove.ToString();
        /// <summary>
        /// Defaults to TargetToEmitter, so a new component flies from the target to the caster
        /// unless this is changed.
        /// </summary>
        protected string mFlyTargetType = UEAttackFlyTargetType.TargetToEmitter.ToString();
        /// <summary>
        /// Number of flight events queued per trigger. Zero makes OnTrigger finish the action at
        /// once.
        /// </summary>
        protected int mFlyCount = 1;
        protected float mfFlySpeed = 1f;
        /// <summary>
        /// Copied into each event's MaxFlyTime.
        /// </summary>
        protected float mFlyMaxTime = 2f;

        /// <summary>
        /// Passes FlyBackEffect to the base, the same type named in the class attribute.
        /// </summary>
        public UEAttackFlyBackComponent()
            : base(UEAttackActionType.FlyBackEffect)
        {
        }

        [UEDisplayName("特效名字")]
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        public string EffectName
        {
            get { return mEffectName; }
            set { mEffectName = value; }
        }

        [UEDisplayName("飞行数量")]
        public int FlyCount
        {
            get { return mFlyCount; }
            set { mFlyCount = value; }
        }

        [UEDisplayName("延迟时间(多个时用)(秒)")]
        public float FlyDelayTime
        {
            get { return mFlyDelayTime; }
            set { mFlyDelayTime = value; }
        }

        [UEDisplayName("飞行速度（米/秒）")]
        public float FlySpeed
        {
            get { return mfFlySpeed; }
            set { mfFlySpeed = value; }
        }

        [UEDisplayName("最大飞行时间（秒）")]
        public float FlyMaxTime
        {
            get { return mFlyMaxTime; }
            set { mFlyMaxTime = value; }
        }

        [UEEditorField(UEEditorFieldTypes.AttackFlyUseType)]
        [UEDisplayName("自身点")]
        public string EmitterUseType
        {
            get { return mEmitterUseType; }
            set { mEmitterUseType = value; }
        }

        [UEEditorField(UEEditorFieldTypes.AttackEmitterBindPoint)]
        [UEDisplayName("自身骨骼绑点名")]
        public string EmitterBindPoint
        {
            get { return mEmitterBindPoint; }
            set { mEmitterBindPoint = value; }
        }

        [UEEditorField(UEEditorFieldTypes.AttackFlyUseType)]
        [UEDisplayName("目标点")]
        public string TargetUseType
        {
            get { return mTargetUseType; }
            set { mTargetUseType = value; }
        }

        [UEEditorField(UEEditorFieldTypes.AttackTargetBindPoint)]
        [UEDisplayName("目标骨骼绑点名")]
        public string TargetBindPoint
        {
            get { return mTargetBindPoint; }
            set { mTargetBindPoint = value; }
        }

        [UEEditorField(UEEditorFieldTypes.AttackFlyType)]
	    [UEDisplayName("飞行曲线方式")] 
        public string FlyType
        {
            get { return mFlyType; }
            set { mFlyType = value; }
        }

        [UEEditorField(UEEditorFieldTypes.AttackFlyTargetType)]
	    [UEDisplayName("飞行方式")] 
        public string FlyTargetType
        {
            get { return mFlyTargetType; }
            set { mFlyTargetType = value; }
        }

        [UEDisplayName("飞行加速度（米/秒）")] 
        public float FlyAcc
        {
            get { return mFlyAcc; }
            set { mFlyAcc = value; }
        }

        /// <summary>
        /// Advances all queued flights by the real-time frame delta. Every event is ticked even
        /// after an unfinished one is seen, so no flight waits on another.
        /// </summary>
        internal override void Update()
        {
            base.Update();
            if (Enable == false || mMoveList.Count <= 0)
            {
                return;
            }
            bool bfinished = true;
            for (int i = 0; i < mMoveList.Count; i++)
            {
                mMoveList[i].TickMove(BelraVexRoot.RealTime.DeltaTime);
                if (mMoveList[i].IsFinished() == false)
                {
                    bfinished = false;
                }
            }
            // The list is cleared before OnFinished, so later Updates return early and OnFinished
            // runs once for each batch.
            if (bfinished == true)
            {
                mMoveList.Clear();
                OnFinished();
            }
        }

        internal override void OnTrigger()
        {
            base.OnTrigger();

            // With no flights there is nothing to wait for, so the action completes here. Without
            // this, Update would see an empty list and return before reaching OnFinished.
            if (FlyCount == 0)
            {
                OnFinished();
                return;
            }

            ClearEvent();
            for (int i = 0; i < FlyCount; ++i)
            {
                // The loop index becomes the delay multiplier inside FlyToTarget.
                FlyToTarget(i);
            }
        }

        /// <summary>
        /// Copies settings only from another UEAttackFlyBackComponent. It returns false if the base
        /// copy fails or if comp is another type, and in that case these twelve settings stay
        /// unchanged.
        /// </summary>
        internal override bool CloneData(UEAttackActionComponent comp)
        {
            if (base.CloneData(comp) == false)
            {
                return false;
            }
            UEAttackFlyBackComponent flyComp = comp as UEAttackFlyBackComponent;
            if (flyComp == null)
            {
                return false;
            }

            EffectName = flyComp.EffectName;
            EmitterBindPoint = flyComp.EmitterBindPoint;
            EmitterUseType = flyComp.EmitterUseType;
            TargetBindPoint = flyComp.TargetBindPoint;
            TargetUseType = flyComp.TargetUseType;

            FlyType = flyComp.FlyType;
            FlyTargetType = flyComp.FlyTargetType;
            FlyCount = flyComp.FlyCount;
            FlyDelayTime = flyComp.FlyDelayTime;
            FlySpeed = flyComp.FlySpeed;
            FlyAcc = flyComp.FlyAcc;
            FlyMaxTime = flyComp.FlyMaxTime;

            return true;
        }

        /// <summary>
        /// After the base data it writes seven strings, then FlyCount as an int, then four floats.
        /// Load reads the same sequence, so any change here must be mirrored there.
        /// </summary>
        internal override bool Save(UEBinaryFile fs)
        {
            if (base.Save(fs) == false)
            {
                return false;
            }

            EditSLBinary.SaveString(fs, EffectName);
            EditSLBinary.SaveString(fs, EmitterBindPoint);
            EditSLBinary.SaveString(fs, EmitterUseType);
            EditSLBinary.SaveString(fs, TargetBindPoint);
            EditSLBinary.SaveString(fs, TargetUseType);

            EditSLBinary.SaveString(fs, FlyType);
            EditSLBinary.SaveString(fs, FlyTargetType);
            fs.Writer.Write(FlyCount);
            fs.Writer.Write(FlyDelayTime);
            fs.Writer.Write(FlySpeed);
            fs.Writer.Write(FlyAcc);
            fs.Writer.Write(FlyMaxTime);

            return true;
        }

        /// <summary>
        /// Reads the fields in exactly Save's order. The version only reaches the base, so this
        /// part of the layout is the same for every version.
        /// </summary>
        internal override bool Load(UEBinaryFile fs, uint version)
        {
            if (base.Load(fs, version) == false)
            {
                return false;
            }

            EffectName = EditSLBinary.LoadString(fs);
            EmitterBindPoint = EditSLBinary.LoadString(fs);
            EmitterUseType = EditSLBinary.LoadString(fs);
            TargetBindPoint = EditSLBinary.LoadString(fs);
            TargetUseType = EditSLBinary.LoadString(fs);

            FlyType = EditSLBinary.LoadString(fs);
            FlyTargetType = EditSLBinary.LoadString(fs);
            FlyCount = fs.Reader.ReadInt32();
            FlyDelayTime = fs.Reader.ReadSingle();
            FlySpeed = fs.Reader.ReadSingle();
            FlyAcc = fs.Reader.ReadSingle();
            FlyMaxTime = fs.Reader.ReadSingle();

            return true;
        }

        internal override void PreLoad()
        {
            base.PreLoad();

            // Caches the effect ahead of triggering, using the action's priority and stay type.
            BelraVexRoot.EffectMan.PreCacheEffect(mEffectName, Param.Priority, Param.StayType);
        }

        internal override void GetResAsset(HashSet<string> setRes)
        {
            // An empty name is skipped so that the resource set gains no blank entry.
            if (mEffectName != string.Empty)
            {
                setRes.Add(mEffectName);
            }
        }

        internal override bool HasMissing()
        {
            // Reports a missing resource when no effect name is set.
            return string.IsNullOrEmpty(mEffectName);
        }


        /// <summary>
        /// Builds one flight event for the given index and appends it to mMoveList. Nothing is
        /// queued when AttackAction is null.
        /// </summary>
        protected void FlyToTarget(int index)
        {
            long casterEntityID = 0;
            long targetEntityID = 0;

            if (AttackAction == null)
            {
                return;
            }

            // Enum.Parse throws if mFlyType is not a UEMoveMode name, so FlyType must hold one of
            // those names.
            UEMoveMode mode = (UEMoveMode)System.Enum.Parse(typeof(UEMoveMode), mFlyType);
            UEAttackActionEvent moveEvent = new UEAttackActionEvent(this, mode);

            string casterUseType = EmitterUseType;
            string targetUseType = TargetUseType;
            
            // Only an exact EmitterToTarget name keeps the roles as configured. Any other value,
            // including TargetToEmitter, swaps the entity IDs, use types and bind points. The
            // effect then starts at the target entity with TargetBindPoint and ends at the caster
            // with EmitterBindPoint.
            if (mFlyTargetType == System.Enum.GetName(typeof(UEAttackFlyTargetType), UEAttackFlyTargetType.EmitterToTarget))
            {
                casterEntityID = Param.CastEntityID;
                targetEntityID = Param.TargetEntityID;
                moveEvent.CasterBindPoint = EmitterBindPoint;
                moveEvent.TargetBindPoint = TargetBindPoint;
            }
            else
            {
                targetEntityID = Param.CastEntityID;
                casterEntityID = Param.TargetEntityID;
                casterUseType = TargetUseType;
                targetUseType = EmitterUseType;
                moveEvent.CasterBindPoint = TargetBindPoint;
                moveEvent.TargetBindPoint = EmitterBindPoint;
            }         

            moveEvent.Priority = Param.Priority;
            moveEvent.StayType = Param.StayType;
            moveEvent.EffectName = EffectName;

            // Self attaches the start to the entity by ID. Otherwise the start is a fixed point,
            // read once from the entity's default bind point, and CasterPos stays unset if that
            // lookup fails.
            if (casterUseType == UEAttackFlyUseType.Self.ToString())
            {
                moveEvent.CasterID = casterEntityID;
            }
            else
            {
                Vector3 casterPos = Vector3.zero;
                if (UEAttackActionEvent.GetPositionByID(casterEntityID, ref casterPos, Vector3.zero, "default"))
                {
                    moveEvent.CasterPos = casterPos;
                }
            }
            
            // A non-Self end uses Param.TargetPos in either direction, not the position of the
            // swapped entity.
            if (targetUseType == UEAttackFlyUseType.Self.ToString())
            {
                moveEvent.TargetID = targetEntityID;
            }
            else
            {
                moveEvent.TargetPos = this.Param.TargetPos;
            }

            // Staggers the flights. With FlyCount 3 and FlyDelayTime 0.2, the delays are 0, 0.2
            // and 0.4 seconds.
            moveEvent.DelayTime =index*FlyDelayTime;
            moveEvent.SetFlySpeed(FlySpeed, FlyAcc);
            moveEvent.MaxFlyTime = FlyMaxTime;
       
            moveEvent.EffectLv = Param.EffectLv;
            mMoveList.Add(moveEvent);
        }
    }
}
