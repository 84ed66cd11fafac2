/*
 * Puts a named attachment on the owning model into surround follow around a fixed node. It uses
 * the same deferred request as the homing step. ChangeHanger applies the change at once if the
 * step has triggered and otherwise leaves a flag for BeginAction, and OnDestroy clears the flag.
 * The attachment name and the two node names are editable and persisted in a fixed order.
 */
namespace BelraVex
{
    [UEDisplayName("武器环绕")]
    [UEActionTypeName(UEActionType.AttachSurround)]
    public class UEActionAttachSurround : UEActionComponent
    {
        /// <summary>
        /// Pending-request flag: true from a ChangeHanger call that arrives before the trigger
        /// until BeginAction or OnDestroy.
        /// </summary>
        protected bool mCanChangeHanger = false;
        protected string mAttachName = "RightHand";
        protected string mAttachedNode = "HH_FuKong004";
        protected string mAttachNode = "CC_Weapon";

        public UEActionAttachSurround() :
            base(UEActionType.AttachSurround)
        {
        }

        #region Display
        [UEEditorField(UEEditorFieldTypes.AttachHanger)]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("挂件名称")]
        public string AttachName
        {
            get { return mAttachName; }
            set { mAttachName = value; }
        }

        [UEDisplayName("CC挂点名称")]
        public string AttachNode
        {
            get { return mAttachNode; }
            set { mAttachNode = value; }
        }

        [UEDisplayName("HH挂点名称")]
        public string AttachedNode
        {
            get { return mAttachedNode; }
            set { mAttachedNode = value; }
        }
        #endregion

        internal override void ChangeHanger()
        {
            mCanChangeHanger = true;
            // Already triggered, so the move cannot wait for BeginAction; apply it and drop the
            // request.
            if (_Triggered)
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
            UEModel Owner = EntityAct.Owner as UEModel;
            if (Owner == null)
            {
                return;
            }
            // The second argument is the fixed name CC_Stand rather than AttachedNode, and the
            // follow type is SURROUND.
            Owner.ChangeAttacherHangPoint(AttachName, "CC_Stand", AttachNode, ATTACH_FOLLOW_TYPE.SURROUND);
        }

        internal override bool CloneData(UEActionComponent clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }
            // The source must be a UEActionAttachSurround; otherwise the as cast gives null and
            // the property read throws.
            AttachName = (clone as UEActionAttachSurround).AttachName;
            AttachedNode = (clone as UEActionAttachSurround).AttachedNode;
            AttachNode = (clone as UEActionAttachSurround).AttachNode;
            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }

            // Read in the order Save writes: attachment name, HH node, CC node.
            AttachName = EditSLBinary.LoadString(fs);
            AttachedNode = EditSLBinary.LoadString(fs);
            AttachNode = EditSLBinary.LoadString(fs);
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            if (!base.Save(fs))
            {
                return false;
            }

            EditSLBinary.SaveString(fs, AttachName);
            EditSLBinary.SaveString(fs, AttachedNode);
            EditSLBinary.SaveString(fs, AttachNode);
            return true;
        }
    }
}
