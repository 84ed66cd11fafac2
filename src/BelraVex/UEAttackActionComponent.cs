/*
 * Abstract base for the parts of an attack action, such as flying, hit, fly-back and iron-chain
 * effects, with a shared play cycle driven by a trigger state. Reset sets the component disabled
 * with trigger None. BeginAction enables it and sets Wait. The next Update passes Wait to
 * CheckTrigger, which switches to Action and calls the subclass's OnTrigger exactly once.
 * OnFinished sets Finish and fires the finish callback once. The owned sound parameter is passed
 * on for cloning, saving, loading and preloading, and CreateAttackActionComp maps a type to its
 * concrete subclass.
 */
using System;
using System.Collections.Generic;

namespace BelraVex
{
    public abstract class UEAttackActionComponent : UEBaseComponent
    {
        public const string Format_MoveCount = "MoveCount: ";
        public const string Format_Version = "Version: ";

        protected int mVersion;
        protected UEAttackActionType _AttackType;

        protected UEAttackAction mAttackAct;

        protected AttackActionTriggerType mTriggerType;

        protected float mLocalTime;

        /// <summary>
        /// Events owned by this component; ClearEvent calls OnDestroy on each and empties the list,
        /// and OnDestroy runs ClearEvent before Reset.
        /// </summary>
        protected List<UEAttackActionEvent> mMoveList = new List<UEAttackActionEvent>();

        protected UEAttackActionMoveParam mMoveParam;

        /// <summary>
        /// One-shot callback: OnFinished invokes it and then nulls it, and Reset also drops it, so
        /// each assignment fires at most once.
        /// </summary>
        protected Action<UEAttackActionComponent> mFinishCallback;

        protected UESoundParam _Sound;

        internal abstract void GetResAsset(HashSet<string> setRes);


        public UEAttackActionComponent(UEAttackActionType type)
        {
            _AttackType = type;

            _Sound = new UESoundParam();
        }
        #region Fields/参数 (属性，Get,Set)
        [UEEditorField(UEEditorFieldTypes.HasOneChild)]
        public UESoundParam Sound
        {
            get
            {
                return _Sound;
            }
            set
            {
                _Sound = value;
            }
        }

        internal UEAttackActionType AttackType
        {
            get
            {
                return _AttackType;
            }
        }

        internal Action<UEAttackActionComponent> FinishCallback
        {
            get
            {
                return mFinishCallback;
            }
            set
            {
                mFinishCallback = value;
            }
        }
        
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEAttackAction AttackAction
        {
            get
            {
                return mAttackAct;
            }
            set
            {
                mAttackAct = value;
            }
        }

        internal AttackActionTriggerType TriggerType
        {
            get
            {
                return mTriggerType;
            }
            set
            {
                mTriggerType = value;
            }
        }

        /// <summary>
        /// Null when no attack action is attached; otherwise the attack action supplies the target.
        /// </summary>
        internal UEEntity TargetEntity
        {
            get
            {
                if (mAttackAct == null)
                {
                    return null;
                }
                return mAttackAct.GetTargetEntity();
            }
        }

        internal UEEntity EmitterEntity
        {
            get
            {
                if (mAttackAct == null)
                {
                    return null;
                }
                return mAttackAct.GetEmitterEntity();
            }
        }

        internal float LocalTime
        {
            get
            {
                return mLocalTime;
            }
            set
            {
                mLocalTime = value;
            }
        }

        /// <summary>
        /// Unlike TargetEntity and EmitterEntity, this reads mAttackAct without a null check, so
        /// AttackAction must be set before Param is read.
        /// </summary>
        internal UEAttackActionParam Param
        {
            get
            {
                return mAttackAct.Param;
            }
        }
        #endregion

        #region 帧流程相关
        //清除 回到初始状态 还有就是 释放
        internal virtual void Reset()
        {
            // Disabling makes Update return early, so CheckTrigger and OnTrigger cannot run until
            // BeginAction enables the component again.
            Enable = false;
            mTriggerType = AttackActionTriggerType.None;
            mFinishCallback = null;
        }

        internal override void Start()
        {
            base.Start();
            // Reset runs after base.Start, so every component starts disabled with trigger None
            // and no pending callback.
            Reset();
        }

        internal override void Update()
        {
            if (!Enable)
            {
                return;
            }

            CheckTrigger();
        }


        internal override void OnDestroy()
        {
            base.OnDestroy();

            ClearEvent();
            Reset();
        }

        #endregion

        internal virtual void OnFinished()
        {
            // Finish is neither Action nor Wait, so IsPlaying turns false and a later BeginAction
            // can start the cycle again.
            mTriggerType = AttackActionTriggerType.Finish;
            if (mFinishCallback != null)
            {
                mFinishCallback(this);
                mFinishCallback = null;
            }
        }


        internal void ClearEvent()
        {
            for (int i = 0; i < mMoveList.Count; ++i)
            {
                mMoveList[i].OnDestroy();
            }
            mMoveList.Clear();
        }

        internal bool IsPlaying()
        {
            // Wait also counts as playing, so a second BeginAction before the next Update does not
            // restart the cycle.
            return mTriggerType == AttackActionTriggerType.Action || mTriggerType == AttackActionTriggerType.Wait;
        }

        internal virtual bool CloneData(UEAttackActionComponent comp)
        {
            if (comp == null)
            {
                return false;
            }
            // The base copies only the sound parameter, passing comp's sound to it, and returns
            // that call's result.
            return _Sound.CloneData(comp._Sound);
        }

        internal virtual bool Save(UEBinaryFile fs)
        {
            if(fs == null)
            {
                return false;
            }
            // For any non-null file this returns true without checking the sound's own result,
            // while Load returns the sound's result; both handle only the sound block, so the
            // write and read order must match.
            _Sound.Save(fs);
            return true;
        }

        internal virtual bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null)
            {
                return false;
            }
            return _Sound.Load(fs, version);
        }

        internal virtual bool HasMissing()
        {
            return false;
        }

        #region 播放相关
        // 开始播放
        internal virtual void BeginAction()
        {
            if (IsPlaying())
            {
                return;
            }

            Enable = true;
            mTriggerType = AttackActionTriggerType.Wait;
        }


        // 检查触发
        internal virtual void CheckTrigger()
        {
            // The state moves to Action before OnTrigger is called, so the next Update sees Action
            // and skips it; OnTrigger therefore runs once for each BeginAction.
            if (Enable && mTriggerType == AttackActionTriggerType.Wait)
            {
                mTriggerType = AttackActionTriggerType.Action;
                OnTrigger();
            }
        }

        //子类具体播放
        internal virtual void OnTrigger()
        {

        }
        #endregion


        #region 展示资源加载相关
        // 预加载资源
        internal virtual void PreLoad()
        {
            if (_Sound != null)
            {
                _Sound.PreLoad();
            }
        }

        internal virtual void GetRes(HashSet<string> setRes)
        {

        }
        #endregion

        public static UEAttackActionComponent CreateAttackActionComp(UEAttackActionType type)
        {
            UEAttackActionComponent state = null;
            // Types not listed in the switch leave state null, so callers get null for them.
            switch (type)
            {
                case UEAttackActionType.FlyEffect:
                    state = new UEAttackFlyComponent();
                    break;
                case UEAttackActionType.HitEffect:
                    state = new UEAttackHitComponent();
                    break;
                case UEAttackActionType.FlyBackEffect:
                    state = new UEAttackFlyBackComponent();
                    break;
                case UEAttackActionType.IronChainEffect:
                    state = new UEAttackIronChainComponent();
                    break;
            }
            return state;
        }
    }
}
