using System;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// An engine object backed by one loaded prefab: Load asks the resource manager for the asset
    /// at PathName (with this object's Priority), and when it arrives OnLoadRes instantiates it as
    /// this object's GameObject and ResStatus becomes OK; SetGameObjectState then lets the
    /// subclass measure what it needs. Destroy drops the instance and the asset reference.
    /// </summary>
    public class UEGameObjectResource : UEComponentOperation
    {
        protected GameObject mGameObject;
        private UnityEngine.Object mAsset;
        private bool mAssetHeld;
        private bool mSetDirectly;

        public UEGameObjectResource()
        {
            GUID = Guid.NewGuid();
            Priority = LOADPRIORITY.NORMAL;
            ResStatus = ResStatus.NONE;
        }

        public Guid GUID { get; private set; }

        /// <summary>
        /// Set directly when the object is built elsewhere (a model's skeleton); the resource then
        /// counts as loaded while it has one, and a new object is taken in through OnLoadRes as an
        /// instantiated asset is.
        /// </summary>
        public GameObject GameObject
        {
            get { return mGameObject; }
            internal set
            {
                bool taken = value != null && value != mGameObject;
                mGameObject = value;
                ResStatus = value != null ? ResStatus.OK : ResStatus.NONE;
                if (taken)
                {
                    mSetDirectly = true;
                    OnLoadRes(PathName);
                    mSetDirectly = false;
                }
            }
        }

        public string PathName { get; set; }

        public LOADPRIORITY Priority { get; set; }

        public ResStatus ResStatus { get; protected set; }

        public virtual bool IsLoaded()
        {
            return ResStatus == ResStatus.OK && mGameObject != null;
        }

        /// <summary>
        /// Starts loading; false if there is no path or the request is refused. The result arrives
        /// through OnLoadRes, possibly within this call.
        /// </summary>
        public virtual bool Load()
        {
            if (string.IsNullOrEmpty(PathName))
            {
                ResStatus = ResStatus.ERROR;
                return false;
            }
            ResStatus = ResStatus.WAIT;
            bool ret = BelraVexRoot.ResMgrImp.GetAsset(PathName, OnAssetLoaded, Priority);
            if (!ret)
            {
                ResStatus = ResStatus.ERROR;
            }
            return ret;
        }

        /// <summary>
        /// A component of the loaded GameObject, or null before load.
        /// </summary>
        public T GetUnityComponent<T>() where T : Component
        {
            if (mGameObject == null)
            {
                return null;
            }
            return mGameObject.GetComponent<T>();
        }

        public virtual void SetGameObjectState()
        {
        }

        /// <summary>
        /// Instantiates the loaded asset (or takes the object just set directly); false (and
        /// ResStatus ERROR) if it is missing or not a GameObject.
        /// </summary>
        protected virtual bool OnLoadRes(string name)
        {
            GameObject instance = mSetDirectly ? mGameObject : null;
            if (instance == null && mAsset != null)
            {
                instance = UEGameObjectUtil.Instantiate(mAsset) as GameObject;
            }
            if (instance == null)
            {
                ResStatus = ResStatus.ERROR;
                return false;
            }
            instance.name = instance.name.Replace("(Clone)", string.Empty);
            mGameObject = instance;
            ResStatus = ResStatus.OK;
            return true;
        }

        internal virtual void Destroy()
        {
            if (mGameObject != null)
            {
                UEGameObjectUtil.Destroy(mGameObject);
                mGameObject = null;
            }
            if (!string.IsNullOrEmpty(PathName))
            {
                BelraVexRoot.ResMgrImp.ReleaseAssetCallback(PathName, OnAssetLoaded);
                if (mAssetHeld)
                {
                    BelraVexRoot.ResMgrImp.ReleaseAsset(PathName, false);
                }
            }
            mAsset = null;
            mAssetHeld = false;
            ResStatus = ResStatus.NONE;
        }

        private void OnAssetLoaded(string name, object obj)
        {
            mAsset = obj as UnityEngine.Object;
            mAssetHeld = mAsset != null;
            if (OnLoadRes(name))
            {
                SetGameObjectState();
            }
        }
    }
}
