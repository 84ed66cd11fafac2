/*
 * Shows or hides the actor's model when the action triggers. If the data asks for it, the opposite
 * visibility is applied when the action is destroyed.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEAttachHideAction : UEActionBase
    {
        public UEAttachHideAction()
            : base(UEActionType.AttachVisible)
        {
        }

        internal override bool BeginAction()
        {
            // The base result is ignored; the action fires once and then disables itself.
            base.BeginAction();
            UEModel mode = GetModel();
            UEActionAttachHideData actionData = GetData<UEActionAttachHideData>();
            if (mode == null || actionData == null)
                return false;

            mode.SetVisibleWithEntity(!actionData.Hide);
            Enable = false;
            return true;
        }

        /// <summary>
        /// The model and data are read before base cleanup, which clears ActionData and the bar.
        /// </summary>
        internal override void OnDestroy()
        {
            UEModel mode = GetModel();
            UEActionAttachHideData actionData = GetData<UEActionAttachHideData>();
            base.OnDestroy();
            if (mode == null || actionData == null)
                return;
            if (actionData.Recover)
            {
                // Recover applies Hide directly. With Hide true, BeginAction set visibility to
                // false, and this line sets it to true.
                mode.SetVisibleWithEntity(actionData.Hide);
            }
        }

        /// <summary>
        /// Null when the bar's entity is not an actor.
        /// </summary>
        protected UEModel GetModel()
        {
            UEActorEntity ue = Entity as UEActorEntity;
            if (ue == null)
                return null;
            return ue.Model;
        }
    }
}
