/*
 * Wraps one loadable part of an assembled model. The base component holds the asset name and
 * requests that asset from BelraVexRoot.ResMgrImp. It then instantiates the asset into a
 * GameObject that persists across scene loads and tracks the load state, while a static factory
 * picks the subclass for each UEMODEL_TYPE. The skeleton subclass adds an Animation on load, hides
 * the instance, and exposes upper and lower body mixing bone lists that it attaches to
 * AnimationStates; UEModelMixBoneData fills those lists from a named resource's child transform
 * names. Callers set Name, register callbacks through LoadModelPart or AddLoadedAction, then call
 * Load, and the manager's callback reaches OnLoadModelAsset, which notifies the owning entity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;


namespace BelraVex
{
    // 组装模型数据
    public partial class UEModelComponent : UEBaseComponent
    {

        public const string Format_Name = "ModelCompName: ";

        public const string Format_UserID = "UserID: ";

        // 模型部件是否加载成功
        protected bool mResOK = false;

        /// <summary>
        /// Instance created from the loaded asset; this component destroys it in DestoryObject, and
        /// it is kept alive across scene loads.
        /// </summary>
        protected GameObject mCompObj = null;

        // 加载资源
        protected UnityEngine.Object mObj = null;

        // 资源名字
        protected string mName = string.Empty;

        // 当前实例所用资源名字
        private string mLoadedName = string.Empty;

        // 资源ID
        protected int mUserID = -1;

        // 需不需要重组
        protected bool mNeedCombine = false;

        // 加载回调
        public System.Action<UEEntityMessageParam> OnResLoaded = null;

        // 是否可以多个加载
        protected bool mMultiple = false;

        // 类型
        protected UEMODEL_TYPE _Type = UEMODEL_TYPE.NONE;

        /// <summary>
        /// Per-part combine data, emptied in Destroy together with the name.
        /// </summary>
        protected UEModelCombineData mModelData = new UEModelCombineData();

        protected bool mVisible = true;

        #region API

        /// <summary>
        /// Every part starts in INIT; the type is fixed here and read back through ModelType.
        /// </summary>
        public UEModelComponent(UEMODEL_TYPE type)
        {
            _Type = type;
            State = MODEL_PART_LOAD_STATE.INIT;
        }


        // 加载状态
        internal MODEL_PART_LOAD_STATE State { get;set; }

        // 加载优先级
        internal LOADPRIORITY LoadPriority { get; set; }

        // 加载时间
        internal float LoadTime { get; set; }

        // 资源名字
        [UEEditorField(UEEditorFieldTypes.NameOfObject), UEPropertyShow(UEPropertyShowType.ReadOnly), UEDisplayName("prefab名字")]
        public virtual string Name
        {
            get { return mName; }
            set
            {
                // Assignments go through CheckName, so names containing Fbx or fbx are refused
                // rather than stored.
                CheckName(value);
            }
        }

        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEModel UEModel { get { return mOwner as UEModel; } }

        // 资源obj
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        internal GameObject CompObject { get { return mCompObj; } }

        // 数据
        internal UEModelCombineData ModelData { get { return mModelData; } }

        // 是否需要合并
        internal bool NeedCombine
        {
            get { return mNeedCombine; }
            set { mNeedCombine = value; }
        }

        // 是否可以多个加载
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public bool CanMulity { get { return mMultiple; } }

        // 模型类型
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEMODEL_TYPE ModelType { get { return _Type; } }

        /// <summary>
        /// 添加加载回调
        /// </summary>
        /// <param name="action"></param>
        public void AddLoadedAction(System.Action<UEEntityMessageParam> action)
        {
            // Removing first makes registration idempotent: removing a delegate that is not
            // subscribed does nothing, so calling this twice with the same action still leaves a
            // single copy in OnResLoaded.
            OnResLoaded -= action;
            OnResLoaded += action;
        }

        #endregion
        #region CallBack

        // 加载模型部件
        internal virtual bool LoadModelPart(System.Action<UEEntityMessageParam> OnLoaded, string name = "")
        {
            // Resets the part to INIT and drops any pending manager callback for the current name,
            // then registers OnLoaded once with the same remove-then-add pattern as
            // AddLoadedAction. The base version starts no load; UEModelSkeleton's override follows
            // this with Load().
            State = MODEL_PART_LOAD_STATE.INIT;
            ClearCallBack();
            OnResLoaded -= OnLoaded;
            OnResLoaded += OnLoaded;
            return true;
        }

        // 获取加载名字
        internal virtual string GetLoadPathName()
        {
            return Name;
        }

        // 加载资源
        public virtual bool Load()
        {
            // Requests mName from the resource manager with the owning entity's priority and stay
            // type, with OnLoaded as the completion callback forwarding to OnLoadModelAsset. State
            // becomes LOADING_COMPONENT and LoadTime records Time.realtimeSinceStartup before the
            // request is made.
            bool bload = false;
            // An empty name cannot be requested, so the part is marked LOADING_FAILED and false is
            // returned without calling the manager.
            if (mName.Length <= 0)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                mResOK = true;
                return false;
            }

            State = MODEL_PART_LOAD_STATE.LOADING_COMPONENT;
            LoadTime = Time.realtimeSinceStartup;
            mResOK = false;
            // this.UEModel.Entity is dereferenced here, so the owner must be a UEModel with an
            // Entity before Load is called.
            bload = BelraVexRoot.ResMgrImp.GetAsset(mName, OnLoaded, this.UEModel.Entity.Priority, this.UEModel.Entity.StayType);
            if (!bload)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
            }

            return bload;
        }

        // 资源加载成功回调
        protected void OnLoaded(string name, object obj)
        {
            // Adapter from the manager's (string, object) callback; a result that is not a
            // UnityEngine.Object arrives at OnLoadModelAsset as null and is handled as a failed
            // load.
            OnLoadModelAsset(name, obj as UnityEngine.Object);
        }

        // 预加载模型
        protected virtual void PreLoadAsset()
        {
            // Warms the manager's cache: the asset is requested with no callback, USE_LIFE stay
            // type and this part's LoadPriority, so nothing is instantiated.
            if (!string.IsNullOrEmpty(mName))
            {
                BelraVexRoot.ResMgrImp.GetAsset(mName, null, LoadPriority, ASSET_STAY_TYPE.USE_LIFE);
            }
        }

        // 加载资源回调
        protected virtual bool OnLoadModelAsset(string name, UnityEngine.Object obj)
        {
            // A null asset fails the load and clears both flags; the base method sends no entity
            // notification on this path.
            if (null == obj)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                mNeedCombine = false;
                mResOK = false;
                return false;
            }

            // Reuse path: instances are renamed without the (Clone) suffix below, so a matching
            // name means the instance already shows this asset. Example: asset Body is
            // instantiated as Body(Clone) and renamed Body; loading Body again lands here, keeps
            // the instance, releases the reference this request just took, and notifies the
            // entity.
            if (null != mCompObj && mCompObj.name == obj.name)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
                BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);
                mNeedCombine = false;
                mResOK = true;
                if (this.UEModel.Entity != null)
                {
                    this.UEModel.Entity.SendModelLoaded(this.ModelType, this.Name, OnResLoaded);
                }

                return true;
            }

            // A different asset replaces the instance. The previous asset is released by
            // mLoadedName, the name it was loaded under, because mName may already hold the new
            // name.
            if (null != mCompObj)
            {
                BelraVexRoot.ResMgrImp.ReleaseAsset(mLoadedName, false);
            }
            DestoryObject();
            if (null == mCompObj)
            {
                // New instances persist across scene loads and are flagged for combining;
                // DestoryObject reset mNeedCombine just before.
                mCompObj = UEGameObjectUtil.Instantiate(obj) as GameObject;
                UnityEngine.Object.DontDestroyOnLoad(mCompObj);
                mNeedCombine = true;
            }

            // If the asset is not a GameObject, the as cast yields null, and the load is logged
            // and failed.
            if (null == mCompObj)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                UELogMan.LogMsg("obj: " + name + " is null", LoggerFile.LF_DEFAULT);
                return false;
            }

            mResOK = true;
            // Records which asset backs this instance, for the release when the instance is next
            // replaced.
            mLoadedName = name;

            // Stripping (Clone) is what lets the name comparison above recognise a repeat load of
            // the same asset.
            mCompObj.name = mCompObj.name.Replace("(Clone)", string.Empty);
            State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
            return true;
        }

        // 释放Obj资源
        internal void ReleaseData()
        {
            // Acts only when an instance exists: it destroys the instance, unregisters OnLoaded
            // and releases the asset under the current mName. Without an instance nothing is
            // released.
            if (null != mCompObj)
            {
                DestoryObject();
                BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mName, OnLoaded);
                BelraVexRoot.ResMgrImp.ReleaseAsset(mName, false);
            }
        }

        #endregion

        #region Child

        // 释放
        internal virtual void Destroy(bool delobj = true)
        {
            // Runs while mName still holds the loaded name, so the pending OnLoaded registration
            // for that name is dropped before the name is erased below.
            ClearCallBack();
            if (null != mCompObj)
            {
                // The asset reference is released only if an instance was created, and by mName,
                // which still holds the loaded name at this point.
                BelraVexRoot.ResMgrImp.ReleaseAsset(mName, false);
            }

            // With delobj false the instance is not destroyed. The component forgets it and resets
            // its flags, leaving the GameObject alive for whoever still holds it.
            if (delobj)
            {
                DestoryObject();
            }
            else
            {
                mCompObj = null;
                mResOK = false;
                mNeedCombine = false;
            }

            mName = string.Empty;
            mModelData.Clear();
        }

        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            if(null == fs || null == fs.Reader)
            {
                return false;
            }

            Name = EditSLBinary.LoadString(fs);
            mUserID = fs.Reader.ReadInt32();

            return true;
        }

        public virtual bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
            {
                return false;
            }

            EditSLBinary.SaveString(fs, Name);
            fs.Writer.Write(mUserID);

            return true;
        }


        internal virtual bool CloneData(UEModelComponent comp)
        {
            Name = comp.Name;
            mUserID = comp.mUserID;

            return true;
        }

        #endregion

        #region BaseFunction

        // 释放obj
        public virtual void DestoryObject()
        {
            // The destroy flag passed to UEGameObjectUtil depends on BelraVexRoot.IsEditor. The
            // flags below are reset even without an instance, so IsLoaded reports false
            // afterwards.
            if (null != mCompObj)
            {
                if (BelraVexRoot.IsEditor)
                    UEGameObjectUtil.Destroy(mCompObj, true);
                else
                    UEGameObjectUtil.Destroy(mCompObj, false);
                mCompObj = null;
            }
            mResOK = false;
            mNeedCombine = false;
        }

        // 清除回调
        public virtual void ClearCallBack()
        {
            // Unregisters OnLoaded for the current mName, so it must run before mName changes to
            // remove the right registration.
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mName, OnLoaded);
        }

        // 是否匹配骨骼
        public virtual bool IsCompMatchSkeleton()
        {
            // The base check only requires an existing instance; overrides can refine it.
            if (null == CompObject)
            {
                return false;
            }

            return true;
        }

        // 绑定到模型骨骼上
        public virtual void BindToSkeleton()
        {
        }

        // 模型是否加载成功
        public virtual bool IsLoaded()
        {
            // True only while a successful load's instance still exists; DestoryObject and the
            // null-asset path clear mResOK.
            return mResOK && null != mCompObj;
        }

        // 从骨骼上移除
        public virtual void RemoveFromSkeleton()
        {
            if (null != mCompObj)
            {
                // Clears only the parent; the instance stays alive and owned by this component.
                mCompObj.transform.parent = null;
            }
        }

        #endregion
        #region Func

        protected virtual void SetName()
        {
        }

        // 通过部件名字找寻部件骨骼
        protected Transform GetModelTransformByName(string name)
        {
            // Bone lookup delegates to the owning model; with no UEModel owner every name resolves
            // to null.
            if (this.UEModel == null)
                return null;
            return this.UEModel.GetSkeletonTransform(name);
        }

        // 设置是否可见
        public virtual void SetVisible(bool bv)
        {
        }

        // 设置层级
        internal virtual void SetRenderLayer(int layer, string excepthang = "")
        {
        }

        #endregion
        #region Editor Func

        internal virtual List<Renderer> GetActiveRenderer()
        {
            // Base parts expose no renderers; a new empty list is returned on each call.
            return new List<Renderer>() ;
        }

        protected void CheckName(string name)
        {
            // Names containing Fbx or fbx are refused: the current name is kept unless it also
            // contains Fbx or fbx, in which case it is cleared. Example: mName Body.prefab, set
            // Hero.fbx, result Body.prefab; mName Old_Fbx, set Hero.fbx, result empty. Any other
            // value, null and empty included, is stored as given.
            if (!string.IsNullOrEmpty(name))
            {
                if (name.Contains("Fbx") || name.Contains("fbx"))
                {
                    if (mName.Contains("Fbx") || mName.Contains("fbx"))
                    {
                        mName = string.Empty;
                    }
                    return;
                }
            }

            mName = name;
        }

        #endregion
        #region 模型工厂


        internal static UEModelComponent CreateComponent(UEMODEL_TYPE type)
        {
            UEModelComponent comp = null;
            switch (type)
            {
                case UEMODEL_TYPE.SKELETON:
                    comp = new UEModelSkeleton();
                    break;
                case UEMODEL_TYPE.SKIN:
                    comp = new UEModelSkin();
                    break;
                case UEMODEL_TYPE.ATTACH:
                    comp = new UEModelAttach();
                    break;
                case UEMODEL_TYPE.ANIMATION:
                    comp = new UEModelAnimation();
                    break;
            }

            return comp;
        }

        #endregion //end 模型工厂
    }

    // 骨骼层级数据
    public class UEModelMixBoneData
    {
        public const string Format_MixBoneCount = "MixBoneCount: ";

        public const string Format_MixBone = "MixBone: ";

        public const string msUpBoneExt = "_UpBone";

        public const string msDownBoneExt = "_DownBone";

        protected string[] mUpBoneList = null;



        protected string[] mDownBoneList = null;

        protected string mUpName = string.Empty;

        protected string mDownName = string.Empty;

        /// <summary>
        /// Scratch buffer shared by SetUpBoneName and SetDownBoneName; it is cleared before and
        /// after each use, so it holds nothing between calls.
        /// </summary>
        List<string> nlist = new List<string>();

        public UEModelMixBoneData()
        {
            mDownBoneList = new string[0];
            mUpBoneList = new string[0];
        }

        [UEDisplayName("上半身融合骨骼名字"), UEEditorField(UEEditorFieldTypes.NameOfObject)]
        public string UpName
        {
            get { return mUpName; }
            // Setting the name immediately rebuilds UpBoneList from the named resource; if the
            // resource is not found, the name changes but the old list stays.
            set
            {
                mUpName = value;
                SetUpBoneName(mUpName);
            }
        }

        [UEDisplayName("上半身融合骨骼"), UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string[] UpBoneList
        {
            get { return mUpBoneList; }
            set { mUpBoneList = value; }
        }

        [UEDisplayName("下半身融合骨骼名字"), UEEditorField(UEEditorFieldTypes.NameOfObject)]
        public string DownName
        {
            get { return mDownName; }
            set
            {
                // Same as UpName, but rebuilds DownBoneList.
                mDownName = value;
                SetDownBoneName(mDownName);
            }
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly), UEDisplayName("下半身融合骨骼")]
        public string[] DownBoneList
        {
            get { return mDownBoneList; }
            set { mDownBoneList = value; }
        }

        protected void Clear()
        {
            // Nulls both lists; Load and Clone assign new arrays right after calling this.
            UpBoneList = null;
            DownBoneList = null;
        }

        public bool Load(UEBinaryFile fs, uint version)
        {
            if(null == fs || null == fs.Reader)
            {
                return false;
            }

            Clear();
            int boneCount = fs.Reader.ReadInt32();
            mUpBoneList = new string[boneCount];
            for (int i = 0; i < boneCount; i++)
            {
                mUpBoneList[i] = EditSLBinary.LoadString(fs);
            }

            boneCount = fs.Reader.ReadInt32();
            mDownBoneList = new string[boneCount];
            for (int i = 0; i < boneCount; i++)
            {
                mDownBoneList[i] = EditSLBinary.LoadString(fs);
            }


            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
            {
                return false;
            }

            // A null list is saved as count 0 and loads back as an empty array rather than null.
            int count = UpBoneList == null ? 0 : UpBoneList.Length;
            fs.Writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                EditSLBinary.SaveString(fs, mUpBoneList[i]);
            }

            count = DownBoneList == null ? 0 : DownBoneList.Length;
            fs.Writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                EditSLBinary.SaveString(fs, mDownBoneList[i]);
            }


            return true;
        }

        internal bool Clone(UEModelMixBoneData data)
        {
            Clear();
            int boneCount = data.UpBoneList.Length;
            mUpBoneList = new string[boneCount];
            for (int i = 0; i < boneCount; ++i)
            {
                mUpBoneList[i] = data.UpBoneList[i];
            }

            boneCount = data.DownBoneList.Length;
            mDownBoneList = new string[boneCount];
            for (int i = 0; i < boneCount; ++i)
            {
                mDownBoneList[i] = data.DownBoneList[i];
            }
            return true;
        }

        public void SetUpBoneName(string name)
        {
            // Looks the name up through BelraVexRoot.ResMgr, instantiates a temporary copy and
            // collects the names of all transforms under it, inactive ones included. Transforms
            // named like the root are skipped, which drops the root itself. Example: root Mix with
            // children Spine and Neck gives [Spine, Neck]. The temporary copy is destroyed
            // afterwards.
            UnityEngine.Object boneRes = BelraVexRoot.ResMgr.GetObjectInResources(name);
            if(null != boneRes)
            {
                GameObject gobj = UEGameObjectUtil.Instantiate(boneRes) as GameObject;
                if(null != gobj)
                {
                    nlist.Clear();
                    Transform[] ts = gobj.GetComponentsInChildren<Transform>(true);
                    foreach (Transform t in ts)
                    {
                        if (t.name != gobj.transform.name)
                        {
                            nlist.Add(t.name);
                        }
                    }

                    UpBoneList = nlist.ToArray();
                    UEGameObjectUtil.Destroy(gobj, false);
                    nlist.Clear();
                }
            }
        }

        public void SetDownBoneName(string name)
        {
            // Mirror of SetUpBoneName that fills DownBoneList.
            UnityEngine.Object boneRes = BelraVexRoot.ResMgr.GetObjectInResources(name);
            if (null != boneRes)
            {
                GameObject gobj = UEGameObjectUtil.Instantiate(boneRes) as GameObject;
                if (null != gobj)
                {
                    nlist.Clear();
                    Transform[] ts = gobj.GetComponentsInChildren<Transform>(true);
                    foreach (Transform t in ts)
                    {
                        if (t.name != gobj.transform.name)
                        {
                            nlist.Add(t.name);
                        }
                    }

                    DownBoneList = nlist.ToArray();
                    UEGameObjectUtil.Destroy(gobj, false);
                    nlist.Clear();
                }
            }
        }
    }

    // 模型骨骼
    [UEModelTypeName(UEMODEL_TYPE.SKELETON)]
    [UEDisplayName("模型骨骼")]
    public class UEModelSkeleton : UEModelComponent
    {
        /// <summary>
        /// Cache for the Animation property, checked against the current instance before reuse.
        /// </summary>
        internal Animation innerAnimation;

        // 骨骼层级数据
        protected List<UEModelMixBoneData> mMixData = new List<UEModelMixBoneData>();

        protected string mMixBoneName = string.Empty;

        public UEModelSkeleton()
            : base(UEMODEL_TYPE.SKELETON)

        {
            // One default mix entry is created because the mix-bone getters read entry 0.
            mMixData.Add(new UEModelMixBoneData());
        }

        [UEEditorField(UEEditorFieldTypes.HasChildren)]
        public List<UEModelMixBoneData> MixBoneData
        {
            get { return mMixData; }
            set { mMixData = value; }
        }

        // 蒙皮
        internal SkinnedMeshRenderer SkeletonRender { get; set; }

        /// <summary>
        /// 播放动作
        /// </summary>
        internal Animation Animation
        {
            get
            {
                // The cache is used only while it sits on the current CompObject. After the
                // instance is replaced, it is fetched again through the GameObject's animation
                // accessor; with no instance the result is null.
                if (innerAnimation != null && innerAnimation.gameObject == CompObject)
                    return innerAnimation;

                if (CompObject == null)
                {
                    return null;
                }

                innerAnimation = CompObject.animation;

                return innerAnimation;
            }
        }

        // 模型对象是否存在
        public bool IsObjectExist()
        {
            return null != CompObject;
        }

        #region Func

        // 获取骨骼Transforms
        internal Transform[] GetSkeletonTransform()
        {
            if (null == mCompObj)
            {
                return null;
            }

            // Returns every transform under the instance, with the root and inactive ones
            // included, or null when there is no instance.
            return mCompObj.GetComponentsInChildren<Transform>(true);
        }

        // 重置动画状态
        public void ResetAnimation()
        {
            if (null != CompObject)
            {
                if (null != Animation)
                {
                    Animation.enabled = false;
                    Animation.enabled = true;
                }
            }
        }

        // 获取骨骼动画
        public Animation GetSkeletonAnimation()
        {
            if (null != CompObject)
            {
                return Animation;
            }

            return null;
        }

        // 获取上部分跟下部分融合骨骼节点
        public string[] GetUpMixBoneList()
        {
            // Only the first mix entry is read; further entries in MixBoneData are serialized and
            // cloned but not used by these getters.
            return mMixData[0].UpBoneList;
        }

        public string[] GetDownMixBoneList()
        {
            return mMixData[0].DownBoneList;
        }

        public string[] GetMixBoneLstByType(UEActionMixType type)
        {
            // UpMix and DownMix pick the list; any other mix type yields null, which
            // SetAnimMixTransform treats as nothing to mix.
            if (type == UEActionMixType.UpMix)
            {
                return mMixData[0].UpBoneList;
            }
            else if (type == UEActionMixType.DownMix)
            {
                return mMixData[0].DownBoneList;
            }

            return null;
        }

        // 为指定骨骼设置混合变换
        internal void SetAnimMixTransform(AnimationState state, UEActionMixType type)
        {
            if (null == state)
            {
                return;
            }

            string[] tempdata = GetMixBoneLstByType(type);
            if (null == tempdata)
            {
                return;
            }

            // Each named bone is resolved on the owning model's skeleton and added
            // non-recursively, so the state animates only that transform and not its children;
            // names that do not resolve are skipped.
            for (int i = 0; i < tempdata.Length; i++)
            {
                Transform trans = GetModelTransformByName(tempdata[i]);
                if (null != trans)
                {
                    state.AddMixingTransform(trans, false);
                }
            }
        }

        // 设置蒙皮
        internal void SetSkinRenderer()
        {
            // Adds a SkinnedMeshRenderer once, with shadow casting and receiving off; later calls
            // keep the existing SkeletonRender.
            if (null == SkeletonRender && null != CompObject)
            {
                SkeletonRender = CompObject.AddComponent<SkinnedMeshRenderer>();
                SkeletonRender.castShadows = false;
                SkeletonRender.receiveShadows = false;
            }
        }

        // 移除蒙皮
        internal void RemoveSkinRenderer()
        {
            if (null != SkeletonRender)
            {
                // Mesh and bones are detached, each non-null material on the renderer is
                // destroyed, then the renderer itself. SkeletonRender is cleared so
                // SetSkinRenderer can add a new one.
                SkeletonRender.sharedMesh = null;
                SkeletonRender.bones = null;
                int materialCount = SkeletonRender.sharedMaterials.Length;
                for(int i = 0; i < materialCount; ++i)
                {
                    if (null != SkeletonRender.sharedMaterials[i])
                    {
                        UnityEngine.Object.Destroy(SkeletonRender.sharedMaterials[i]);
                    }
                }
                UnityEngine.Object.Destroy(SkeletonRender);
                SkeletonRender = null;
            }
        }

        // 设置是否可见
        public override void SetVisible(bool bv)
        {
            // Visibility switches the whole instance's active state; without an instance the call
            // does nothing.
            if (null != mCompObj)
            {
                mCompObj.SetActive(bv);
            }
        }

        #endregion
        #region Editor Func

        internal override System.Collections.Generic.List<Renderer> GetActiveRenderer()
        {
            // Returns the skin renderer in a new list if one was added, otherwise an empty list.
            if (null == SkeletonRender)
            {
                return new List<Renderer>();
            }

            return new List<Renderer>() { SkeletonRender };
        }

        internal override bool LoadModelPart(System.Action<UEEntityMessageParam> OnLoaded, string name = "")
        {
            // After registering the callback, the override immediately loads the current name and
            // returns that result.
            base.LoadModelPart(OnLoaded, name);
            return Load();
        }

        #endregion

        #region IPlugState

        internal override bool CloneData(UEModelComponent comp)
        {
            // Base fields are copied first. MixBoneData is emptied before the type check, so
            // cloning from a non-skeleton leaves no mix entries and returns false; each source
            // entry is copied through UEModelMixBoneData.Clone.
            if (!base.CloneData(comp))
            {
                return false;
            }
            MixBoneData.Clear();
            UEModelSkeleton sk = comp as UEModelSkeleton;
            if (null == sk)
            {
                return false;
            }
            int mixBoneCount = sk.MixBoneData.Count;
            for (int i = 0; i < mixBoneCount; ++i)
            {
                UEModelMixBoneData data = new UEModelMixBoneData();
                if (data.Clone(sk.MixBoneData[i]))
                {
                    MixBoneData.Add(data);
                }
            }

            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (null == fs || null == fs.Reader)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }

            MixBoneData.Clear();
            int mixBoneCount = fs.Reader.ReadInt32();
            for (int i = 0; i < mixBoneCount; i++)
            {
                UEModelMixBoneData data = new UEModelMixBoneData();
                data.Load(fs, version);
                MixBoneData.Add(data);
            }

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
            {
                return false;
            }

            if (!base.Save(fs))
            {
                return false;
            }

            int mixBoneCount = MixBoneData.Count;
            fs.Writer.Write(mixBoneCount);
            for (int i = 0; i < mixBoneCount; i++)
            {
                MixBoneData[i].Save(fs);
            }

            return true;
        }




        #endregion

        #region CallBack

        protected override bool OnLoadModelAsset(string name, UnityEngine.Object obj)
        {
            // After a successful base load, the instance gets an Animation that does not autoplay
            // and is set to AlwaysAnimate, and the instance is deactivated. The entity is notified
            // with this part's type, name and OnResLoaded whether or not the base load succeeded.
            if (base.OnLoadModelAsset(name, obj))
            {
                if (null == mCompObj)
                {
                    return false;
                }

                if (null == Animation)
                {
                    Animation anim = mCompObj.AddComponent<Animation>();
                    anim.playAutomatically = false;
                    anim.cullingType = AnimationCullingType.AlwaysAnimate;
                }
                else
                {
                    Animation.cullingType = AnimationCullingType.AlwaysAnimate;
                }

                // makes the object inactive, by default
                mCompObj.SetActive(false);
            }
            if (this.UEModel.Entity != null)
            {
                this.UEModel.Entity.SendModelLoaded(this.ModelType, this.Name, this.OnResLoaded);
            }

            return true;
        }


        #endregion
    }

}
