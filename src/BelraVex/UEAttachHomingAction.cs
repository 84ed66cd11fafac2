/*
 * Moves an attacher to the hang point named in the data with floating follow. The move happens at
 * trigger time, or immediately when it is requested after triggering.
 */
namespace BelraVex
{
    public class UEAttachHomingAction : UEActionBase
    {
        //动作的挂点
        protected bool mCanChangeHanger = false;

        public UEAttachHomingAction()
            : base(UEActionType.AttachHoming)
        {
        }

        /// <summary>
        /// Before triggering, this only arms the flag for BeginAction; after triggering, it applies
        /// the change now and clears the flag.
        /// </summary>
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
        //切换挂点,如果是物件的话就跟随动作条
        internal void ChangeAttacherHangPoint()
        {
            // Needs the bar's owner to be a model and the data to be present; otherwise nothing
            // changes.
            if (Entity == null)
                return;
            //根据data里的名字来找到挂载的部位
            UEModel ue = ActionBar.Owner as UEModel;
            UEActionAttachHomingData data = GetData<UEActionAttachHomingData>();
            if (ue == null || data == null)
            {
                return;
            }
            ue.ChangeAttacherHangPoint(data.AttachName, data.AttachedNode, data.AttachNode, ATTACH_FOLLOW_TYPE.FLOAT);
        }
    }
}
