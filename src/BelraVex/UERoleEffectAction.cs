/*
 * Spawns a character effect described by UEActionRoleEffectData when the step begins and disposes
 * of it when the step ends. The effect is either placed once in the scene at a bind point's world
 * pose or attached to the entity at that bind point. On teardown, CanLeave with the data's
 * DestroyByAction flag decides whether the effect is destroyed or handed to the effect pool.
 */
using UnityEngine;

namespace BelraVex
{
    public class UERoleEffectAction : UEActionBase
    {
        private EffectParam mEffectParam;

        public UERoleEffectAction()
            : base(UEActionType.ActorEffect)
        {

        }

        internal override bool BeginAction()
        {
            if (!base.BeginAction())
            {
                return false;
            }

            UEActionRoleEffectData Data = GetData<UEActionRoleEffectData>();
            if (!ActionBar.Param.showeffect || Data == null)
            {
                Enable = false;
                return true;
            }

            mEffectParam = new EffectParam();
            mEffectParam.Name = Data.EffectName;
            mEffectParam.EffectLv = ActionBar.Param.effectlv;
            mEffectParam.StayType = Entity.StayType;
            // Effects that the action destroys are marked as not releasable; the same flag is
            // passed to CanLeave in OnDestroy.
            mEffectParam.CanRelease = !Data.DestroyByAction;
            if (false == Data.AttachToActor)
            {
                // A detached effect takes the bind point's position and rotation once; if no bind
                // point is found, the parameter keeps its own defaults.
                Transform Bind = Entity.GetBindPoint(Data.BindPoint);
                if (null != Bind)
                {
                    mEffectParam.Rotation = Bind.rotation;
                    mEffectParam.Position = Bind.position;
                }
                UEScene.AddSceneEffect(mEffectParam);
            }
            else
            {
                mEffectParam.BindPoint = Data.BindPoint;
                Entity.AddEffect(mEffectParam);
            }

            Enable = false;
            return true;
        }

        internal override void OnDestroy()
        {
            UEActionRoleEffectData Data = GetData<UEActionRoleEffectData>();
            base.OnDestroy();

            if (mEffectParam == null || Data == null)
            {
                return;
            }
            // A missing effect object is only logged; the reference is still cleared below.
            if (mEffectParam.Effect == null)
            {
                UELogMan.LogError("remove effect error: Effect is null" + Data.EffectName, LoggerFile.LF_DEFAULT);
            }
            else if (false == mEffectParam.CanLeave(Data.DestroyByAction))
            {
                mEffectParam.Destroy();
            }
            else
            {
                // Instead of being destroyed, the effect is moved under the pool and this action
                // drops its reference.
                mEffectParam.SetEffectParentToEffectPool();
                mEffectParam.Effect = null;
            }
            mEffectParam = null;
        }

        internal override bool HasMissing()
        {
            UEActionRoleEffectData Data = GetData<UEActionRoleEffectData>();
            if (Data == null || string.IsNullOrEmpty(Data.EffectName))
            {
                return true;
            }

            // Also true when the name is set but no resource by that name is found.
            Object EffectObject = BelraVexRoot.ResMgr.GetObjectInResources(Data.EffectName);
            return (EffectObject == null) ? true : false;
        }
    }
}
