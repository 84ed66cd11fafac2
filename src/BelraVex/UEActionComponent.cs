/*
 * Base for timed action parts. Each part holds a trigger time and a local time that is set from
 * outside, and CheckTrigger starts the part through BeginAction the first time the local time
 * reaches the trigger time. Start scales the trigger time by the owning action's percent.
 * OnDestroy clears the triggered flag and disables the part. Subclasses override BeginAction,
 * CloneData, Load and Save, and a static factory builds a part from its action type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
	public abstract class UEActionComponent : UEBaseComponent
	{
		public const string Format_TriggerTime = "TriggerTime: ";

		protected float _TriggerTime;

		protected float _CurrTime;

		/// <summary>
		/// Once set, CheckTrigger does nothing further; OnDestroy clears it.
		/// </summary>
		internal bool _Triggered;

		protected UEActionType _ActionType;

		protected UEEntityAction mEntityAct;

		[UEDisplayName("触发时间点"), UEPropertyShow(UEPropertyShowType.ActionTimeSlider)]
		public float TriggerTime
		{
			get
			{
				return this._TriggerTime;
			}
			set
			{
				this._TriggerTime = value;
			}
		}

		internal float LocalTime
		{
			get
			{
				return this._CurrTime;
			}
			set
			{
				this._CurrTime = value;
			}
		}

		[UEEditorField(UEEditorFieldTypes.UnEditable)]
		public UEEntityAction EntityAct
		{
			get
			{
				return this.mEntityAct;
			}
			set
			{
				this.mEntityAct = value;
			}
		}

		public UEEntity Entity
		{
			get
			{
				return this.mEntityAct.Entity;
			}
		}

		internal UEActionType ActionType
		{
			get
			{
				return this._ActionType;
			}
		}

		public UEActionComponent(UEActionType type)
		{
			this._ActionType = type;
		}

		internal override void Start()
		{
			base.Start();
			if (this.EntityAct.Percent > 0f)
			{
				// Example: a trigger time of 1.2 with a percent of 0.5 becomes 0.6. Each further
				// Start multiplies it again.
				this._TriggerTime *= this.EntityAct.Percent;
			}
		}

		internal override void OnDestroy()
		{
			base.OnDestroy();
			this._Triggered = false;
			base.Enable = false;
			this._CurrTime = 0f;
		}

		internal override void Update()
		{
			base.Update();
			// A disabled part is not checked here, so after OnDestroy only a direct CheckTrigger
			// call can start it.
			if (!base.Enable)
			{
				return;
			}
			this.CheckTrigger();
		}

		internal void CheckTrigger()
		{
			// Fires when the local time is at or past the trigger time, for example 0.6 >= 0.6.
			// Both flags are set before BeginAction, so it fires at most once until OnDestroy.
			if (this.LocalTime < this.TriggerTime)
			{
				return;
			}
			if (this._Triggered)
			{
				return;
			}
			base.Enable = true;
			this._Triggered = true;
			this.BeginAction();
		}

		internal virtual void ChangeHanger()
		{
		}

		internal virtual bool CloneData(UEActionComponent clone)
		{
			this.TriggerTime = clone.TriggerTime;
			return true;
		}

		internal virtual bool BeginAction()
		{
			return this.CanPlay();
		}

		internal virtual void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
		{
		}

		internal virtual void GetRes(HashSet<string> setRes)
		{
		}

		internal virtual void GetResAsset(HashSet<string> setRes)
		{
		}

		public virtual bool Load(UEBinaryFile fs, uint version)
		{
			if (fs == null || fs.Reader == null)
			{
				return false;
			}
			// Version 11 stores the time as an int converted by ConvertToFloat. Every other
			// version stores a float, which is what Save always writes.
			if (version == 11u)
			{
				int val = fs.Reader.ReadInt32();
				this.TriggerTime = UEMathUtil.ConvertToFloat(val);
			}
			else
			{
				this.TriggerTime = fs.Reader.ReadSingle();
			}
			return true;
		}

		public virtual bool Save(UEBinaryFile fs)
		{
			if (fs == null || fs.Writer == null)
			{
				return false;
			}
			fs.Writer.Write(this.TriggerTime);
			return true;
		}

		internal virtual bool CanPlay()
		{
			// A part can play only while its entity exists, is loaded and is visible. The base
			// BeginAction returns this result.
			return this.Entity != null && this.Entity.IsLoaded() && this.Entity.Visible;
		}

		internal virtual bool HasMissing()
		{
			return false;
		}

		public static UEActionComponent CreateActionComp(UEActionType type)
		{
			// Types without a case, such as Material, return null, so callers must check the
			// result.
			UEActionComponent result = null;
			switch (type)
			{
			case UEActionType.SceneEffect:
				result = new UEActionSceneEffect();
				break;
			case UEActionType.ActorEffect:
				result = new UEActionRoleEffect();
				break;
			case UEActionType.ActionSound:
				result = new UEActionSoundComp();
				break;
			case UEActionType.AnimationQueue:
				result = new UEActionAnimation();
				break;
			case UEActionType.StartOpration:
				result = new UEActionStartOpration();
				break;
			case UEActionType.CameraShake:
				result = new UEActionCameraShake();
				break;
			case UEActionType.AttackAction:
				result = new UEActAttackAction();
				break;
			case UEActionType.AttachVisible:
				result = new UEActionAttachHide();
				break;
			case UEActionType.CameraCurve:
				result = new UEActionCameraAnimation();
				break;
			case UEActionType.AttachSurround:
				result = new UEActionAttachSurround();
				break;
			case UEActionType.AttachHoming:
				result = new UEActionAttachHoming();
				break;
			}
			return result;
		}
	}
}
