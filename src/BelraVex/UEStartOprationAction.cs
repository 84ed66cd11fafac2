/*
 * Moves an attachment on the owning model to the hang points named in UEActionStartOprationData,
 * with no follow mode. As in the attach steps, a ChangeHanger call applies at once after the
 * trigger. Before the trigger it is deferred to BeginAction through mCanChangeHanger, which
 * OnDestroy clears.
 */
namespace BelraVex
{
    public class UEStartOprationAction : UEActionBase
    {
        protected bool mCanChangeHanger = false;

        public UEStartOprationAction()
            : base(UEActionType.StartOpration)
        {

        }

        internal override void ChangeHanger()
        {
            mCanChangeHanger = true;
            if (mTriggered)
            {
                ChangeAttacherHangPoint();
                mCanChangeHanger = false;
            }
        }

        internal override bool BeginAction()
        {
            base.BeginAction();

            if (mCanChangeHanger)
            {
                ChangeAttacherHangPoint();
            }
            return true;
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();

            mCanChangeHanger = false;
        }

        internal void ChangeAttacherHangPoint()
        {
            if (Entity == null)
            {
                return;
            }
            UEModel Owner = ActionBar.Owner as UEModel;
            UEActionStartOprationData Data = GetData<UEActionStartOprationData>();
            if (Owner == null || Data == null)
            {
                // Logs both values, so the message shows whether the model or the data was
                // missing; the move is skipped.
                UELogMan.LogError("ChangeAttacherHangPoint error: model: " + Owner + " data: " + Data, LoggerFile.LF_DEFAULT);
                return;
            }
            Owner.ChangeAttacherHangPoint(Data.AttachName, Data.AttachedNode, Data.AttachNode, ATTACH_FOLLOW_TYPE.NONE);
        }
    }
}
