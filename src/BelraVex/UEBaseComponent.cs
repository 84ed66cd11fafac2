namespace BelraVex
{
    /// <summary>
    /// Base of the engine's own (non-Unity) components. The owner (a UEComponentOperation, or the
    /// model of an action) calls Start, Update, LateUpdate and OnDestroy; switching Enable off
    /// calls OnDisabled once. LifeOver marks a component whose work is done.
    /// </summary>
    public class UEBaseComponent
    {
        protected object mOwner;
        protected bool mEnable = true;

        public object Owner
        {
            get { return mOwner; }
            set { mOwner = value; }
        }

        public bool Enable
        {
            get { return mEnable; }
            set
            {
                if (mEnable == value)
                {
                    return;
                }
                mEnable = value;
                if (!mEnable)
                {
                    OnDisabled();
                }
            }
        }

        public bool LifeOver { get; set; }

        internal virtual void Start()
        {
        }

        internal virtual void Update()
        {
        }

        public virtual void LateUpdate()
        {
        }

        internal virtual void OnDestroy()
        {
        }

        protected virtual void OnDisabled()
        {
        }
    }
}
