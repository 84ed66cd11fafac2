/*
 * Moves a hanger attachment from one node pair to another on the owning model, so a weapon's hang
 * point can be switched at the start of an action. A change requested through ChangeHanger is
 * applied at once if the component has already triggered. Otherwise it is remembered and applied
 * when BeginAction runs. The request is forgotten on teardown.
 */
namespace BelraVex {
    using UnityEngine;


    [UEActionTypeName(UEActionType.StartOpration)]
    [UEDisplayName("起始换武器")]
    public class UEActionStartOpration : UEActionComponent {
        public const string Format_AttachName      = "AttachName: ";
        public const string Format_AttachedNode    = "AttachedNode: ";
        public const string Format_AttachNode      = "AttachNode: ";

        protected bool mCanChangeHanger = false;
        [UEDisplayName("挂件名称")]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEEditorField(UEEditorFieldTypes.AttachHanger)]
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

        /// <summary>
        /// Defaults used until the data is loaded or cloned.
        /// </summary>
        protected string mAttachName = "RightHand";
        protected string mAttachedNode = "HH_RightHandWeapon";
        protected string mAttachNode = "CC_Weapon";

        public UEActionStartOpration()
            : base(UEActionType.StartOpration) {
        }

        /// <summary>
        /// Sets the pending flag first. If the component has already triggered, the change is
        /// applied now and the flag is cleared.
        /// </summary>
        internal override void ChangeHanger() {
            mCanChangeHanger = true;
            if (_Triggered) {
                ChangeAttacherHangPoint();
                mCanChangeHanger = false;
            }
        }

        internal override bool BeginAction() {
            // The base result is ignored, so this always returns true. The hang point changes only
            // if ChangeHanger was requested earlier, and the flag stays set until OnDestroy.
            base.BeginAction();
            if (mCanChangeHanger) {
                ChangeAttacherHangPoint();
            }
            return true;
        }

        internal override void OnDestroy() {
            base.OnDestroy();
            mCanChangeHanger = false;
        }

        /// <summary>
        /// Does nothing unless there is an entity and the action bar's owner is a UEModel. The
        /// follow type passed on is always NONE.
        /// </summary>
        internal void ChangeAttacherHangPoint() {
            if(Entity == null) {
                return;
            }
            var owner = EntityAct.Owner as UEModel;
            if (owner == null) {
                return;
            }
            owner.ChangeAttacherHangPoint(AttachName, AttachedNode, AttachNode, ATTACH_FOLLOW_TYPE.NONE);
        }

        internal override bool CloneData(UEActionComponent clone) {
            if (!base.CloneData(clone)) {
                return false;
            }

            AttachName = (clone as UEActionStartOpration).AttachName;
            AttachedNode = (clone as UEActionStartOpration).AttachedNode;
            AttachNode = (clone as UEActionStartOpration).AttachNode;
            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version) {
            if (fs == null || fs.Reader == null) {
                return false;
            }
            if (!base.Load(fs, version)) {
                return false;
            }
            AttachName = EditSLBinary.LoadString(fs);
            AttachedNode = EditSLBinary.LoadString(fs);
            AttachNode = EditSLBinary.LoadString(fs);
            return true;
        }

        public override bool Save(UEBinaryFile fs) {
            if (fs == null || fs.Writer == null) {
                return false;
            }
            if (!base.Save(fs)) {
                return false;
            }
            EditSLBinary.SaveString(fs, AttachName);
            EditSLBinary.SaveString(fs, AttachedNode);
            EditSLBinary.SaveString(fs, AttachNode);
            return true;
        }
    }
}
