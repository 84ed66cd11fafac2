/*
 * Flies one or more copies of an effect between the casting entity and its target, by default from
 * the caster to the target, and the direction can be changed. OnTrigger queues FlyCount
 * UEAttackActionEvent objects through FlyToTarget. Each event carries this component's settings,
 * the action's Param and the component's sound. Update ticks the events every frame and calls
 * OnFinished once all of them are done. The static dictionaries map the enum names stored in the
 * string settings to their display labels. CloneData, Save and Load handle the same twelve
 * settings in matching order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
	/// <summary>
	/// 飞行组件
	/// </summary>
    [UEDisplayName("飞行效果")]
    [UEAttackActionTypeName(UEAttackActionType.FlyEffect)]
    public class UEAttackFlyComponent : UEAttackActionComponent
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

        //飞行曲线方式
        static public Dictionary<string, string> AttackFlyTypeDic = new Dictionary<string, string>
        {
            { UEMoveMode.enumLinearMove.ToString(), "直线飞行" },
            { UEMoveMode.enumAccMove.ToString(),"加速飞行"},
            { UEMoveMode.enumCustomMeteoricMove.ToString(),"流星雨飞行"},
        };

        /// <summary>
        /// Keys are enum names, matching what mFlyTargetType stores. FlyToTarget treats only the
        /// EmitterToTarget key as the unswapped direction.
        /// </summary>
        static public Dictionary<string, string> AttackFlyTargetTypeDic = new Dictionary<string, string>
        {
            { UEAttackFlyTargetType.EmitterToTarget.ToString(),"自身到目标"},
            { UEAttackFlyTargetType.TargetToEmitter.ToString(),"目标到自身"}
        };

        //飞行使用点什么类型方式 例如自身点或场景点
        static public Dictionary<string, string> AttackFlyUseTypeDic = new Dictionary<string, string>
        {
            { UEAttackFlyUseType.Self.ToString(), "自身点"},
            { UEAttackFlyUseType.Scene.ToString(), "场景点"}
        };

        protected float mFlyDelayTime = 0f;
        protected float mFlyAcc = 0;
        protected string mEffectName = string.Empty;
        protected string mEmitterUseType = UEAttackFlyUseType.Self.ToString();
        protected string mEmitterBindPoint = "default";
        protected string mTargetUseType =UEAttackFlyUseType.Self.ToString();
        protected string mTargetBindPoint = "default";
        
		protected string mFlyType = UEMoveMode.enumLinearMove.ToString();
		/// <summary>
		/// Defaults to EmitterToTarget, so a new component flies from the caster to the target.
		/// </summary>
		protected string mFlyTargetType = UEAttackFlyTargetType.EmitterToTarget.ToString();
		/// <summary>
		/// Number of flight events queued per trigger. Zero ends the action immediately in
		/// OnTrigger.
		/// </summary>
		protected int mFlyCount = 1;
		protected float mfFlySpeed = 1f;
		protected float mFlyMaxTime = 2f;

		public UEAttackFlyComponent()
			: base(UEAttackActionType.FlyEffect)
		{
		}

        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEDisplayName("特效名字")]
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
		/// Ticks every queued flight by the real-time delta, including those after an unfinished
		/// one.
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
            // Clearing first leaves the list empty, so OnFinished fires once and later Updates
            // return early.
            if(bfinished == true)
			{
				mMoveList.Clear();
				OnFinished();
			}
		}

		internal override void OnTrigger()
		{
			base.OnTrigger();

			// No flights means Update would never reach OnFinished, so the action is completed
			// here instead.
			if (FlyCount == 0)
			{
				OnFinished();
				return;
			}

			ClearEvent();
			for (int i = 0; i < FlyCount; ++i)
			{
				FlyToTarget(i);
			}
		}

		/// <summary>
		/// Accepts only another UEAttackFlyComponent. It returns false on a failed base copy or a
		/// type mismatch, leaving these settings untouched.
		/// </summary>
		internal override bool CloneData(UEAttackActionComponent comp)
		{
			if (base.CloneData(comp) == false)
			{
				return false;
			}
			UEAttackFlyComponent flyComp = comp as UEAttackFlyComponent;
			if(flyComp == null)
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
		/// Writes seven strings, then one int and four floats, after the base data. Load depends on
		/// this exact sequence.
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
		/// Mirrors Save's order field for field. The version is used only by the base.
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

			// Caches the effect with the action's priority and stay type so that it is ready
			// before triggering.
			BelraVexRoot.EffectMan.PreCacheEffect(mEffectName, Param.Priority, Param.StayType);
		}

        internal override void GetResAsset(HashSet<string> setRes)
        {
            // Skips an empty name so that no blank resource is collected.
            if (mEffectName != string.Empty)
            {
                setRes.Add(mEffectName);
            }
        }

		internal override bool HasMissing()
		{
			// An unset effect name counts as a missing resource.
			return string.IsNullOrEmpty(mEffectName);
		}

		/// <summary>
		/// Creates one flight event for the given index and adds it to mMoveList, or returns
		/// without adding anything when AttackAction is null.
		/// </summary>
		protected void FlyToTarget(int index)
		{
			long casterEntityID = 0;
			long targetEntityID= 0;
			
			if (AttackAction == null)
			{
				return;
			}

			// Enum.Parse throws on a name that UEMoveMode lacks, so FlyType must be one of its
			// names.
			UEMoveMode mode = (UEMoveMode)System.Enum.Parse(typeof(UEMoveMode), mFlyType);

			UEAttackActionEvent moveEvent = new UEAttackActionEvent(this,mode);
			string casterUseType = EmitterUseType;
			string targetUseType = TargetUseType;

            // Any value other than the exact EmitterToTarget name reverses the flight. For
            // example, TargetToEmitter starts at the target entity with TargetUseType and
            // TargetBindPoint and ends at the caster with EmitterUseType and EmitterBindPoint.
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

			// A Self start follows the entity by ID. Otherwise it is a position read once at the
			// entity's default bind point, and CasterPos is left unset if the lookup fails.
			if (casterUseType == UEAttackFlyUseType.Self.ToString())
            {
                moveEvent.CasterID = casterEntityID;
            }
            else
            {
                Vector3 casterPos = Vector3.zero;
                if (UEAttackActionEvent.GetPositionByID(casterEntityID,ref casterPos, Vector3.zero, "default"))
                {
                    moveEvent.CasterPos = casterPos;
                }
            }

            // A non-Self end takes Param.TargetPos, whichever direction was chosen.
            if (targetUseType==UEAttackFlyUseType.Self.ToString())
            {
                moveEvent.TargetID = targetEntityID;
            }
            else
            {
                moveEvent.TargetPos = this.Param.TargetPos;
            }

            // Spaces the flights by index. For instance, a delay of 0.5 gives 0, 0.5 and 1.0
            // seconds for three flights.
            moveEvent.DelayTime = index*FlyDelayTime;
            moveEvent.SetFlySpeed(FlySpeed, FlyAcc);
            moveEvent.MaxFlyTime = FlyMaxTime;
            // Each flight here also receives _Sound, which UEAttackFlyBackComponent does not pass
            // to its events.
            moveEvent.SoundParam = _Sound;
            moveEvent.EffectLv = Param.EffectLv;
			mMoveList.Add(moveEvent);
		}
	}
}
