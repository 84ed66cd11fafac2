/*
 * Defines the shared lifecycle of timed actions that run on an action bar, plus a factory that
 * maps each action type to its concrete class. An action is built and given data through
 * CreateActionData or SetData, and then Start scales its trigger time by the bar's percent. Update
 * calls CheckTrigger while Enable is set, and CheckTrigger runs BeginAction once LocalTime reaches
 * that time, with mTriggered keeping it from firing twice. OnDestroy clears the data, bar, flags
 * and local clock, so subclasses must read anything they need before calling it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public abstract class UEActionBase
    {
        [UEEditorField(UEEditorFieldTypes.HasOneChild)]
        public UEActionData ActionData { get; set; }
        protected float mCurrTime;
        internal bool mTriggered;
        protected UEActionType mActionType;
        protected UELogicActionBar mActionBar;
        internal bool Enable { get; set; }
        internal float PlayTriggerTime { get; set; }
        /// <summary>
        /// Compared in CheckTrigger against PlayTriggerTime; OnDestroy sets it back to zero.
        /// </summary>
        internal float LocalTime
        {
            get { return mCurrTime; }
            set { mCurrTime = value; }
        }

        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UELogicActionBar ActionBar
        {
            get { return mActionBar; }
            set { mActionBar = value; }
        }

        /// <summary>
        /// Resolved through the bar on each access, so ActionBar must be set before any call that
        /// reads Entity.
        /// </summary>
        public UEEntity Entity
        {
            get { return mActionBar.Entity; }
        }

        public UEActionBase(UEActionType type)
        {
            mActionType = type;
        }
        public void CreateActionData()
        {
            UEActionData actionData = UEActionData.CreateActionData(mActionType);
            SetData(actionData);
        }
        /// <summary>
        /// Returns null rather than throwing when the stored data is of another type, which is why
        /// callers check the result.
        /// </summary>
        internal T GetData<T>() where T : UEActionData
        {
            return ActionData as T;
        }
        internal virtual void SetData(UEActionData data)
        {
            ActionData = data;
        }

        internal virtual void Start()
        {
            // Copy the authored trigger time, then scale it when the bar has a positive percent:
            // TriggerTime 0.5 with Percent 0.8 gives 0.4, while a percent of zero or less leaves
            // 0.5 unchanged.
            PlayTriggerTime = ActionData.TriggerTime;
            if (ActionBar.Percent > 0)
            {
                PlayTriggerTime *= ActionBar.Percent;
            }
        }

        /// <summary>
        /// The base check is only CanPlay; overrides decide whether to honour its result.
        /// </summary>
        internal virtual bool BeginAction()
        {
            if (!CanPlay())
                return false;
            return true;
            
        }

        internal virtual void OnDestroy()
        {
            ActionData = null;
            mActionBar = null;
            mTriggered = false;
            Enable = false;
            mCurrTime = 0f;
        }

        /// <summary>
        /// The trigger check only runs while Enable is set, and CheckTrigger also sets Enable
        /// itself when it fires.
        /// </summary>
        internal virtual void Update()
        {
            if (!Enable)
                return;

            CheckTrigger();
        }
        internal void CheckTrigger()
        {
            // Fires at most once: wait for the clock to reach the trigger time, then set
            // mTriggered so later frames return early. The result of BeginAction is not used here.
            if (LocalTime < PlayTriggerTime)
                return;
            if (mTriggered)
                return;
            Enable = true;
            mTriggered = true;
            BeginAction();
        }
        //判断是否可以切换挂件
        internal virtual void ChangeHanger()
        {

        }
        //preload资源
        internal virtual void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {

        }

        internal virtual void GetRes(HashSet<string> setRes)
        {

        }

        internal virtual void GetResAsset(HashSet<string> setRes)
        {
            
        }

        /// <summary>
        /// Playable only when the bar's entity exists, reports loaded and is visible.
        /// </summary>
        internal virtual bool CanPlay()
        {
            if (Entity == null || !Entity.IsLoaded())
            {
                return false;
            }

            return Entity.Visible;
        }

        /// <summary>
        /// Subclasses return true when required data, such as a resource name, is absent.
        /// </summary>
        internal virtual bool HasMissing()
        {
            return false;
        }
        /// <summary>
        /// 创建动作组件
        /// </summary>
        public static UEActionBase CreateActionBase(UEActionType type)
        {
            UEActionBase pComp = null;
            // Returns null for CameraCurve and for any type without a case, so callers must check
            // the result.
            switch (type)
            {
                case UEActionType.SceneEffect:
                    {
                        pComp = new UESceneEffectAction();
                    } break;
                case UEActionType.ActorEffect:
                    {
                        pComp = new UERoleEffectAction();
                    } break;
                case UEActionType.ActionSound:
                    {
                        pComp = new UESoundCompAction();
                    } break;
                case UEActionType.AnimationQueue:
                    {
                        pComp = new UEAnimationAction();
                    } break;
                case UEActionType.StartOpration:
                    {
                        pComp = new UEStartOprationAction();
                    } break;
                case UEActionType.CameraShake:
                    {
                        pComp = new UECameraShakeAction();
                    } break;
                case UEActionType.AttackAction:
                    {
                        pComp = new UEAttAction();
                    } break;
                case UEActionType.AttachVisible:
                    {
                        pComp = new UEAttachHideAction();
                    } break;
                case UEActionType.CameraCurve:
                    {
                    } break;
                case UEActionType.AttachSurround:
                    {
                        pComp = new UEAttachSurroundAction();
                    } break;
                case UEActionType.AttachHoming:
                    {
                        pComp = new UEAttachHomingAction();
                    } break;
            }
            return pComp;
        }
    }
}
