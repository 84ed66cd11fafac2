/*
 * Provides a base class for loadable model parts, with a path, a load state and a completion
 * callback, and a loader for a binary model description. UEModelData reads a version, a scale and
 * four counted component lists (skeleton, skin, attach, animation). After the model asset arrives
 * it loads the skeleton first, then every other part, and fires OnFinishedCallBack once all parts
 * report loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace BelraVex
{
    public class UEModelCompData
    {
        /// <summary>
        /// Multicast delegate; AddLoadedAction and LoadModelPart remove a handler before adding it,
        /// so the same handler is never subscribed twice.
        /// </summary>
        public Action<UEEntityMessageParam> OnResLoaded;
        protected string mName = string.Empty;
        protected string mLastName = string.Empty;
        protected UEModelCombineData mModelData;
        protected bool mNeedCombine = false;
        protected UEMODEL_TYPE _Type;

        public UEModelCompData(UEMODEL_TYPE type)
        {
            _Type = type;
            State = MODEL_PART_LOAD_STATE.INIT;
            LoadPriority = LOADPRIORITY.NORMAL;
            StayType = ASSET_STAY_TYPE.USE_LIFE;
            mModelData = new UEModelCombineData();
        }

        internal MODEL_PART_LOAD_STATE State { get; set; }
        internal LOADPRIORITY LoadPriority { get; set; }
        internal ASSET_STAY_TYPE StayType { get; set; }
        internal virtual string Name { get { return mName; } set { mName = value; } }
        internal UEModelCombineData ModelData { get { return mModelData; } }
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEMODEL_TYPE ModelType { get { return _Type; } }

        public void AddLoadedAction(Action<UEEntityMessageParam> action)
        {
            OnResLoaded -= action;
            OnResLoaded += action;
        }

        internal virtual bool LoadModelPart(Action<UEEntityMessageParam> OnLoaded)
        {
            OnResLoaded -= OnLoaded;
            OnResLoaded += OnLoaded;
            return Load();
        }

        /// <summary>
        /// An empty name fails at once without sending a callback. Earlier data is released before
        /// the new request, and mLastName records what was requested so a later release targets
        /// that asset even if Name changes.
        /// </summary>
        public virtual bool Load()
        {
            if (mName.Length <= 0)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                return false;
            }
            ReleaseData();
            State = MODEL_PART_LOAD_STATE.LOADING_COMPONENT;

            mLastName = mName;
            return BelraVexRoot.ResMgrImp.GetAsset(mName, OnDataLoaded, LoadPriority, StayType);
        }

        /// <summary>
        /// A null asset also counts as finished, since IsLoaded accepts both the success and
        /// failure states.
        /// </summary>
        protected virtual void OnDataLoaded(string name, object obj)
        {
            if (obj == null)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
            }
            else
            {
                State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
            }
            SendOnLoaded();
        }

        protected virtual void SendOnLoaded()
        {
            if (OnResLoaded != null)
            {
                // IsAllLoaded is false here; the message reports a single part, not the whole
                // model.
                UEEntityMessageParam param = new UEEntityMessageParam();
                param.IsAllLoaded = false;
                param.LoadType = _Type;
                param.Path = Name;
                OnResLoaded.Invoke(param);
            }
        }

        /// <summary>
        /// Relies on the declared order of MODEL_PART_LOAD_STATE: any state at or past
        /// LOADING_COMPONENT drops the pending callback, and any state at or past LOADING_SUCCED
        /// also releases the asset.
        /// </summary>
        internal virtual void ReleaseData()
        {
            if (State >= MODEL_PART_LOAD_STATE.LOADING_COMPONENT)
            {
                BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mLastName, OnDataLoaded);
            }

            if (State >= MODEL_PART_LOAD_STATE.LOADING_SUCCED)
            {
                BelraVexRoot.ResMgrImp.ReleaseAsset(mLastName);
            }

            State = MODEL_PART_LOAD_STATE.INIT;
        }

        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || null == fs.Reader)
            {
                return false;
            }

            //读取路径
            Name = EditSLBinary.LoadString(fs);
            // Reads and discards the int that Save writes as 0, keeping the stream aligned.
            fs.Reader.ReadInt32();
            return true;
        }

        public virtual bool Save(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Writer)
            {
                return false;
            }
            //写入路径
            EditSLBinary.SaveString(fs, Name);
            fs.Writer.Write(0);
            return true;
        }

        public virtual bool IsLoaded()
        {
            return State == MODEL_PART_LOAD_STATE.LOADING_SUCCED || State == MODEL_PART_LOAD_STATE.LOADING_FAILED;
        }
    }

    public class UEModelData
	{
        protected int mVersion;

        protected UESkeletonData mSkeleton;

        protected UEAnimationData mAnimData;
        protected float mScale = 1.0f;

        /// <summary>
        /// Entries keep file order: skeleton entries first, then skin, attach and animation.
        /// </summary>
        private List<UEModelCompData> mListObjectComponent = new List<UEModelCompData>();

        private string _ModelName = string.Empty;

        public UEModelData()
        {
        }

        internal Action OnFinishedCallBack { get; set; }

        internal LOADPRIORITY LoadPriority { get; set; }
        internal ASSET_STAY_TYPE StayType { get; set; }

        /// <summary>
        /// Only an exact type match is returned, so subclasses of T are not found; the first match
        /// wins, and null is returned when there is none.
        /// </summary>
        public T GetCompData<T>() where T : UEModelCompData
        {
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                if (mListObjectComponent[i].GetType() == typeof(T))
                {
                    return mListObjectComponent[i] as T;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Each part is released, the list is emptied and any pending callback for the model asset
        /// is dropped.
        /// </summary>
        internal void Release()
        {
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                mListObjectComponent[i].ReleaseData();
            }

            mListObjectComponent.Clear();

            if (BelraVexRoot.ResMgrImp != null)
            {
                BelraVexRoot.ResMgrImp.ReleaseAssetCallback(_ModelName, OnLoadData);
            }
        }

        /// <summary>
        /// Counts list entries: with only the skeleton entry this is false.
        /// </summary>
        internal bool HasChildExceptSkeleton()
        {
            return mListObjectComponent.Count > 1;
        }

        /// <summary>
        /// An empty list counts as fully loaded.
        /// </summary>
        protected bool IsAllCompLoaded()
        {
            for(int i=0;i< mListObjectComponent.Count;i++)
            {
                if(!mListObjectComponent[i].IsLoaded())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Layout: an int version, a float scale, then four blocks, each an int count followed by
        /// that many entries. The result is the AND of all blocks, and a failing block does not
        /// stop the later ones from being read.
        /// </summary>
        public bool Load(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Reader)
            {
                return false;
            }

            mVersion = fs.Reader.ReadInt32();
            mScale = fs.Reader.ReadSingle();

            mListObjectComponent.Clear();

            bool ole = true;

            // 加载骨骼
            ole &= LoadComp<UESkeletonData>(fs, (uint)mVersion);

            //换皮数据
            ole &= LoadComp<UESkinData>(fs, (uint)mVersion);

            //挂接点数据
            ole &= LoadComp<UEAttachData>(fs, (uint)mVersion);

            // 加载动作
            ole &= LoadComp<UEAnimationData>(fs, (uint)mVersion);

            return ole;
        }

        /// <summary>
        /// Each entry is created by reflection from the type's full name in its own assembly, which
        /// needs a public parameterless constructor. A count of zero or less reads no entries; for
        /// several skeleton entries, the last one becomes mSkeleton.
        /// </summary>
        private bool LoadComp<T>(UEBinaryFile fs, uint version) where T : UEModelCompData
        {
            bool res = true;
            Type type = typeof(T);
            int count = fs.Reader.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                T comp = type.Assembly.CreateInstance(type.FullName) as T;
                if (comp != null)
                {
                    res &= comp.Load(fs, version);
                    mListObjectComponent.Add(comp);
                    if (typeof(T) == typeof(UESkeletonData))
                    {
                        mSkeleton = comp as UESkeletonData;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        protected bool LoadData(byte[] data)
        {
            // targat we load the file
            UEBinaryFile file = new UEBinaryFile(Encoding.Unicode);
            // Returns true once the data opens, whatever Load returns.
            if (!file.OpenRead(data))
            {
                file.Close();
                return false;
            }

            // load solid data
            Load(file);

            // close file
            file.Close();

            return true;
        }

        /// <summary>
        /// 从文件加载模型
        /// </summary>
        public bool LoadModelByPath(string pathname)
        {
            // Loads only the description, synchronously: no parts are requested and
            // OnFinishedCallBack is not fired.
            Release();

            // targat we load the file
            UEBinaryFile file = new UEBinaryFile(Encoding.Unicode);
            if (!file.OpenRead(pathname))
            {
                file.Close();
                return false;
            }

            // load solid data
            Load(file);

            // close file
            file.Close();
            return true;
        }

        public bool LoadModel(string name)
        {
            Release();
            // The name is stored before the request so OnLoadData can reject responses for an
            // earlier request.
            _ModelName = name;
            return BelraVexRoot.ResMgrImp.GetAsset(name, OnLoadData, LoadPriority, StayType);
        }

        private void OnLoadData(string name,object obj)
        {
            // A response for another name, or without one, is released and still reported as
            // finished.
            if (string.IsNullOrEmpty(name) || _ModelName != name)
            {
                BelraVexRoot.ResMgrImp.ReleaseAsset(name);
                SendCallBack();
                return;
            }

            TextAsset data = obj as TextAsset;
            if (null == data || data.bytes == null)
            {
                SendCallBack();
                return;
            }

            // Unreadable data also ends with the finished callback, so the caller is not left
            // waiting.
            if (!LoadData(data.bytes))
            {
                SendCallBack();
                return;
            }

            // With no skeleton no parts are loaded, and the finished callback fires at once.
            if (mSkeleton != null)
            {
                // Only the skeleton is requested here; the other parts wait until it has reported.
                mSkeleton.LoadModelPart(OnSkeletonLoaded);
            }
            else
            {
                SendCallBack();
            }
        }

        /// <summary>
        /// 骨骼加载完成
        /// </summary>
        private void OnSkeletonLoaded(UEEntityMessageParam param)
        {
            // A skeleton that failed to load still arrives here, and with no other entries the
            // completion check runs right away.
            if (!HasChildExceptSkeleton())
            {
                OnCompLoaded(param);
                return;
            }

            OnPreCacheSkeletonLoaded();
        }

        /// <summary>
        /// 骨架激活后，需要加载流甲及，武器等外挂身体的物体
        /// </summary>
        private void OnPreCacheSkeletonLoaded()
        {
            // Each part except the skeleton is requested with OnCompLoaded, so every completion
            // re-checks the whole list.
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                if (mListObjectComponent[i].ModelType != UEMODEL_TYPE.SKELETON)
                {
                    mListObjectComponent[i].LoadModelPart(OnCompLoaded);
                }
            }
        }

        private void OnCompLoaded(UEEntityMessageParam param)
        {
            // With three outstanding parts, the first two completions return here and only the
            // third sends the callback.
            if(!IsAllCompLoaded())
            {
                return;
            }
            SendCallBack();
        }

        private void SendCallBack()
        {
            if (OnFinishedCallBack != null)
            {
                OnFinishedCallBack.Invoke();
            }
        }
    }

}
