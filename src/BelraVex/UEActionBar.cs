/*
 * Runs one timed action for a model. Start records the cast and target positions, works out the
 * action's lifetime from its data and an optional requested play time, then starts each child and
 * checks its trigger. Each Update advances a shared local clock by the frame's real delta time,
 * pushes that time to every child and updates it, and marks the bar's life over once a non-looping
 * action reaches its lifetime. Reset and OnDestroy tear the children down, but Reset keeps the
 * action data so Start can run again. The remaining methods query or drive the owner's animation
 * component and model clips.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
	public class UEActionBar : UEBaseComponent
	{
		private List<UEActionBase> mListComponent = new List<UEActionBase>();

		private UEEntityActionData mActData = null;

		private UEActionParam mParam;

		/// <summary>
		/// Seconds since Start, built up from real delta time and copied to every child each frame.
		/// </summary>
		private float mLocalTime;

		/// <summary>
		/// The length after which a non-looping action ends. Zero or less means Update never ends
		/// it by time.
		/// </summary>
		private float mActionLifeCycleTime;

		/// <summary>
		/// Scale on the lifetime. Zero at Start means none was given, so one may be derived from
		/// the requested play time.
		/// </summary>
		protected float mPercent;

		protected bool mForceStop = false;

		internal Vector3 BeginCastPos
		{
			get;
			set;
		}

		internal Vector3 BeginTargetPos
		{
			get;
			set;
		}


		internal UEActionParam Param
		{
			get
			{
				return this.mParam;
			}
		}

		[UEEditorField(UEEditorFieldTypes.HasOneChild)]
		public UEEntityActionData ActionData
		{
			get
			{
				return this.mActData;
			}
			set
			{
				this.mActData = value;
			}
		}

		internal float Percent
		{
			get
			{
				return this.mPercent;
			}
			set
			{
				this.mPercent = value;
			}
		}

		internal float LocalTime
		{
			get
			{
				return this.mLocalTime;
			}
			set
			{
				this.mLocalTime = value;
			}
		}

		internal UEModel OwnerModel
		{
			get
			{
				return base.Owner as UEModel;
			}
		}

		internal UEACTIONLAYER ActionLayer
		{
			get
			{
				return this.mActData.ActionLayer;
			}
		}

		internal UEEntity Entity
		{
			get
			{
				// Without an owner there is no entity, and Update then returns before doing
				// anything.
				if (base.Owner == null)
				{
					return null;
				}
				return (base.Owner as UEModel).Entity;
			}
		}

		public UEActionBar(UEActionParam param, UEModel model)
		{
			this.mParam = param;
			base.Owner = model;
		}

		internal LOADPRIORITY GetPriority()
		{
			// With no action data, the bar asks for the lowest load priority and IsBranch treats
			// every branch as a match.
			if (this.mActData == null)
			{
				return LOADPRIORITY.LOW;
			}
			return this.mActData.GetPriority();
		}

		public bool IsBranch(int branch)
		{
			if (this.mActData == null)
			{
				return true;
			}
			return this.mActData.IsBranch(branch);
		}

		public float GetActionLocalTime()
		{
			return this.mLocalTime;
		}


		internal void StopAction()
		{
			// Passing false runs each child's OnDestroy and also empties the list, so these
			// children cannot be restarted.
			this.DestroyActComponent(false);
			base.LifeOver = true;
		}

		internal override void OnDestroy()
		{
			base.OnDestroy();
			// After the stop, ClearData drops the action data, so any later Update returns at
			// once.
			this.StopAction();
			this.ClearData();
		}

		internal override void Update()
		{
			base.Update();
			// Nothing advances until the entity's resources report OK and action data is set; the
			// clock does not run in the meantime.
			if (this.Entity == null || this.Entity.ResStatus != ResStatus.OK || this.ActionData == null)
			{
				return;
			}
			if (base.LifeOver || !base.Enable)
			{
				return;
			}
			// The time is set on each child before its Update, so all children read the same clock
			// value within a frame.
			this.mLocalTime += BelraVexRoot.RealTime.DeltaTime;
			for (int i = 0; i < this.mListComponent.Count; i++)
			{
				UEActionBase action = this.mListComponent[i];
				action.LocalTime = this.mLocalTime;
				action.Update();
			}
			// Example: with a lifetime of 1.5, a local time of 1.52 ends the action, while looping
			// actions run until stopped. In the editor the children are also destroyed and
			// removed; elsewhere only LifeOver is set and the children stay in the list.
			if (!this.ActionData.IsLoop && this.mActionLifeCycleTime > 0f && this.mLocalTime >= this.mActionLifeCycleTime)
			{
				if (BelraVexRoot.IsEditor)
				{
					this.StopAction();
				}
				else
				{
					base.LifeOver = true;
				}
			}
		}



		internal void Reset()
		{
			// ClearData nulls the action data, so it is held here and restored afterwards. The
			// children get OnDestroy but stay in the list for the next Start.
			UEEntityActionData data = this.mActData;
			this.DestroyActComponent(true);
			this.ClearData();
			this.mActData = data;
			base.LifeOver = false;
		}

		internal override void Start()
		{
			if (this.mActData == null)
			{
				return;
			}
			this.RecordPosition();
			// Example with no preset percent: a corrected lifetime of 2 and a playTime of 1000
			// give mPercent = 1000 / 2 * 0.001 = 0.5 and a lifetime of 1000 * 0.001 = 1. With a
			// preset percent of 0.5, the lifetime of 2 becomes 1 instead.
			this.mActionLifeCycleTime = UEActionDef.FixCorrectTime(this.mActData.LiftTime);
			this.mLocalTime = 0f;
			if (this.mPercent == 0f)
			{
				if (this.mParam.playTime > 0 && !UEMathUtil.FloatEqual(this.mActionLifeCycleTime, 0f))
				{
					this.mPercent = this.mParam.playTime / this.mActionLifeCycleTime * 0.001f;
					this.mActionLifeCycleTime = this.mParam.playTime * 0.001f;
				}
			}
			else
			{
				this.mActionLifeCycleTime *= this.mPercent;
			}
			// Each child is started, given local time zero and trigger-checked right away, before
			// any Update runs.
			for (int i = 0; i < this.mListComponent.Count; i++)
			{
				this.mListComponent[i].Start();
				this.mListComponent[i].LocalTime = this.mLocalTime;
				this.mListComponent[i].CheckTrigger();
			}
			base.LifeOver = false;
			// The owner's action manager is told only after LifeOver is cleared, so it sees the
			// bar as running.
			if (this.OwnerModel != null && this.OwnerModel.ActionMan != null)
			{
				this.OwnerModel.ActionMan.OnActionChanged();
			}
		}

		internal void RecordPosition()
		{
			// Needs a non-null entity. The target position keeps its old value when the id is zero
			// or no entity has that id.
			this.BeginCastPos = this.Entity.Position;
			if (this.Param.targetentityid != 0L)
			{
				UEEntity target = BelraVexRoot.Scene.GetEntityByID(this.Param.targetentityid);
				if (target != null)
				{
					this.BeginTargetPos = target.Position;
				}
			}
		}

		public bool HasMissing()
		{
			bool result = false;
			// Stops at the first child that reports something missing; an empty list gives false.
			for (int i = 0; i < this.mListComponent.Count; i++)
			{
				if (this.mListComponent[i].HasMissing())
				{
					result = true;
					break;
				}
			}
			return result;
		}

		public UEAnimationLayer GetHighestLayer()
		{
			UEAnimationLayer result = UEAnimationLayer.None;
			if (this.ActionData == null)
			{
				return result;
			}
			return this.ActionData.GetHighestLayer(this.Entity as UEActorEntity);
		}

		/// <summary>
		/// Editor only: each call toggles between enabled and disabled, and the animation is paused
		/// while the bar is disabled.
		/// </summary>
		public void SetEnable()
		{
			if (!BelraVexRoot.IsEditor)
			{
				return;
			}
			// While Enable is off, Update returns before advancing the clock, so the action's
			// timing is held along with the animation.
			base.Enable = !base.Enable;
			(this.Entity as UEActorEntity).AnimationComp.PauseAnimation(!base.Enable);
		}

		internal void ClearData()
		{
			// Leaves the child list and Enable as they are; only the data, timing, positions,
			// percent and force-stop flag are reset.
			this.mActData = null;
			this.mActionLifeCycleTime = 0f;
			this.BeginCastPos = Vector3.zero;
			this.BeginTargetPos = Vector3.zero;
			this.LocalTime = 0f;
			this.mForceStop = false;
			this.mPercent = 0f;
		}

		private void DestroyActComponent(bool onlyDestory = false)
		{
			for (int i = 0; i < this.mListComponent.Count; i++)
			{
				this.mListComponent[i].OnDestroy();
			}
			if (!onlyDestory)
			{
				this.mListComponent.Clear();
			}
		}

		internal void ChangeHanger()
		{
			for (int i = 0; i < this.mListComponent.Count; i++)
			{
				this.mListComponent[i].ChangeHanger();
			}
		}

		internal bool CheckAnim()
		{
			bool result = false;
			// There is no early exit, so SynchronousMotion runs on every animation child. The
			// result is true if any of them returns true.
			for (int i = 0; i < this.mListComponent.Count; i++)
			{
				UEAnimationAction animAction = this.mListComponent[i] as UEAnimationAction;
				if (animAction != null)
				{
					if (animAction.SynchronousMotion())
					{
						result = true;
					}
				}
			}
			return result;
		}

		internal bool ResetAnimSpeed(float speed)
		{
			UEEntityAnimationComponent component = this.Entity.GetComponent<UEEntityAnimationComponent>();
			if (component == null)
			{
				return false;
			}
			// Starts true and is ANDed with each reset, so every animation child is tried and a
			// single failure makes the result false. With no animation children the result is
			// true.
			bool result = true;
			for (int i = 0; i < this.mListComponent.Count; i++)
			{
				UEAnimationAction animAction = this.mListComponent[i] as UEAnimationAction;
				if (animAction != null)
				{
					UEActionAnimationData data = animAction.GetData<UEActionAnimationData>();
					if (data != null)
					{
						result &= component.ResetActionAnimSpeed(data.Animation, speed);
					}
				}
			}
			return result;
		}

		internal void StopAnim(string name)
		{
			UEEntityAnimationComponent component = this.Entity.GetComponent<UEEntityAnimationComponent>();
			if (component == null)
			{
				return;
			}
			component.StopActionAnimation(name);
		}

		public List<string> GetAnimationClipPathNameList()
		{
			UEModel component = this.Entity.GetComponent<UEModel>();
			if (component == null)
			{
				return null;
			}
			return component.GetAnimationClipPathNameList();
		}

		public List<string> GetAnimationClipNameList()
		{
			UEModel component = this.Entity.GetComponent<UEModel>();
			if (component == null)
			{
				return null;
			}
			return component.GetAnimationClipList();
		}

		internal void SetLifeTimeByAnimName(float time)
		{
			if (!BelraVexRoot.IsEditor || this.mActData == null)
			{
				return;
			}
			// Editor only, and non-positive times are ignored. The new value changes the running
			// lifetime only at the next Start, which reads it.
			if (0f >= time)
			{
				return;
			}
			this.mActData.LiftTime = time;
		}

		internal float GetAnimTimeByAnimName(string name)
		{
			UEModel model = base.Owner as UEModel;
			if (model == null)
			{
				return 0f;
			}
			// Each failed step (owner model, clip data, resource manager, loaded clip) yields 0,
			// so 0 also means the length is unknown.
			UEModelAnimationData animDataByClipName = model.GetAnimDataByClipName(name);
			if (animDataByClipName == null)
			{
				return 0f;
			}
			UEResourceMan resMgr = BelraVexRoot.ResMgr;
			if (resMgr == null)
			{
				return 0f;
			}
			AnimationClip animationClip = resMgr.GetObjectInResources(animDataByClipName.GetAnimNamePath()) as AnimationClip;
			if (null != animationClip)
			{
				return animationClip.length;
			}
			return 0f;
		}

		internal bool IsAnimLoopOfAnimName(string name)
		{
			UEModel model = base.Owner as UEModel;
			if (model == null)
			{
				return false;
			}
			UEModelAnimationData animDataByClipName = model.GetAnimDataByClipName(name);
			if (animDataByClipName == null)
			{
				return false;
			}
			UEResourceMan resMgr = BelraVexRoot.ResMgr;
			if (resMgr == null)
			{
				return false;
			}
			AnimationClip animationClip = resMgr.GetObjectInResources(animDataByClipName.GetAnimNamePath()) as AnimationClip;
			if (null != animationClip)
			{
				// Only WrapMode.Loop counts; other wrap modes and any failed lookup give false.
				return animationClip.wrapMode == WrapMode.Loop;
			}
			return false;
		}
	}
}
