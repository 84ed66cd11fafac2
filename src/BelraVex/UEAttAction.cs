/*
 * Starts an attack through the global attack action manager when the action triggers, built from
 * the bar's parameters and the attack name in the data. It can also preload that attack's
 * resources ahead of time.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEAttAction : UEActionBase
    {
        public UEAttAction()
            : base(UEActionType.AttackAction)
        {
        }

        /// <summary>
        /// Returns false when the entity cannot play or there is no target ID. Missing data or
        /// disabled effects only disable the action and still return true.
        /// </summary>
        internal override bool BeginAction()
        {
            if(!base.BeginAction())
                return false;
            UEActionAttackActionData attackData = GetData<UEActionAttackActionData>();
            if (attackData == null )
            {
                Enable = false;
                return true;
            }
            if (!ActionBar.Param.showeffect)
            {
                Enable = false;
                return true;
            }
            // A target ID of 0 means no target, and no attack is started.
            long targetID = ActionBar.Param.targetentityid;
            if (targetID == 0)
            {
                Enable = false;
                return false;
            }
            UEAttackActionParam param;
            param = new UEAttackActionParam();
            param.HideRoleEffect = ActionBar.Param.hideroleeffect;
            param.EffectLv = ActionBar.Param.effectlv;
            param.CastEntityID = Entity.ID;
            param.TargetEntityID = targetID;
            param.AttName = attackData.AttackActionName;
            param.TargetPos = ActionBar.Param.targetPos;
            // The bar's BeginTargetPos and the data's UsingBeginTargetPos flag travel together in
            // the same parameter.
            param.BeginTargetPos = ActionBar.BeginTargetPos;
            param.UsingBeginTargetPos = attackData.UsingBeginTargetPos;
            param.StayType = Entity.StayType;
            param.hidehiteffect = ActionBar.Param.hidehiteffect;
            UEAttackAction pAct = BelraVexRoot.UEAttackActionMan.AddAttackAction(param);
            return true;
        }

        /// <summary>
        /// Only the name, stay type and priority are filled; the other parameter fields keep their
        /// defaults.
        /// </summary>
        internal override void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            UEActionAttackActionData attackData = GetData<UEActionAttackActionData>();
            if (attackData == null)
                return;
            UEAttackActionParam param;
            param = new UEAttackActionParam();
            param.AttName = attackData.AttackActionName;
            param.StayType = staytype;
            param.Priority = priority;
            BelraVexRoot.UEAttackActionMan.PreLoad(param);
        }
    }
}
