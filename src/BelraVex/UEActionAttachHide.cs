/*
 * Hides or shows an actor model's attachments for the duration of an action-bar step. BeginAction
 * applies the Hide setting to the model once and disables itself. OnDestroy applies the opposite
 * visibility if Recover is set. A non-actor entity yields no model, so BeginAction reports failure
 * and OnDestroy changes nothing.
 */
namespace BelraVex
{
    [UEActionTypeName(UEActionType.AttachVisible)]
    [UEDisplayName("挂件隐藏")]
    public class UEActionAttachHide : UEActionComponent
    {
        protected bool mRecover = true;
        protected bool mHide = true;

        public UEActionAttachHide() :
            base(UEActionType.AttachVisible)
        {
        }

        #region Display
        [UEDisplayName("是否隐藏挂件")]
        public bool Hide
        {
            get { return mHide; }
            set { mHide = value; }
        }

        [UEDisplayName("是否结束时恢复隐藏的挂件")]
        public bool Recover
        {
            get { return mRecover; }
            set { mRecover = value; }
        }
        #endregion

        internal override bool BeginAction()
        {
            base.BeginAction();

            UEModel Model = GetModel();
            if (Model == null)
            {
                return false;
            }

            // Visibility is the inverse of Hide, so Hide true passes false.
            Model.SetVisibleWithEntity(!mHide);
            // One-shot: the change is made once and the component does not stay enabled.
            Enable = false;

            return true;
        }
        internal override void OnDestroy()
        {
            base.OnDestroy();

            UEModel Model = GetModel();
            if (Model == null)
            {
                return;
            }
            if (mRecover)
            {
                // Passing mHide reverses what BeginAction did: with Hide true the attachments were
                // made invisible and are now made visible again.
                Model.SetVisibleWithEntity(mHide);
            }
        }

        internal override bool CloneData(UEActionComponent clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }

            mHide = (clone as UEActionAttachHide).mHide;
            mRecover = (clone as UEActionAttachHide).mRecover;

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

            // Read in the order Save writes: hide flag, then recover flag.
            mHide = fs.Reader.ReadBoolean();
            mRecover = fs.Reader.ReadBoolean();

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

            fs.Writer.Write(mHide);
            fs.Writer.Write(mRecover);

            return true;
        }

        protected UEModel GetModel()
        {
            UEActorEntity ActorEntity = Entity as UEActorEntity;
            if (ActorEntity == null)
            {
                return null;
            }
            return ActorEntity.Model;
        }
    }
}
