/*
 * Follows the same flow as the homing action, but the attacher is moved with surround follow. Its
 * attached node is always "CC_Stand" instead of a name taken from the data.
 */
namespace BelraVex
{
    public class UEAttachSurroundAction : UEActionBase
    {
        //动作的挂点
        protected bool mCanChangeHanger = false;

        public UEAttachSurroundAction()
            : base(UEActionType.AttachSurround)
        {
        }

        /// <summary>
        /// Armed before triggering and applied from BeginAction; applied right away when the action
        /// has already triggered.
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
            // Returns without changes when the bar's owner is not a model or the data is missing.
            if (Entity == null)
                return;
            //根据data里的名字来找到挂载的部位
            UEModel ue = ActionBar.Owner as UEModel;
            UEActionAttachSurroundData data = GetData<UEActionAttachSurroundData>();
            if (ue == null || data == null)
            {
                return;
            }
            ue.ChangeAttacherHangPoint(data.AttachName, "CC_Stand", data.AttachNode, ATTACH_FOLLOW_TYPE.SURROUND);
        }
    }
}
