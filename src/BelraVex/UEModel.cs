/*
 * Keeps a model's components (skeleton, skins, attachments, animation) in one list and drives
 * their loading, equipping, per-frame updates and teardown. LoadModel asks the resource manager
 * for model data. OnLoadData then either clones an already loaded UEModel or parses TextAsset
 * bytes through Load, drops components the actor entity has flagged to skip, and calls
 * SetSkeleton. OnSkeletonLoaded indexes the bone transforms and starts loading the non-skeleton
 * parts. OnCompLoaded waits until skins, attachments and animations all report loaded, combines
 * skins if needed, and hands the skeleton object to the entity. LoadingState tracks progress, and
 * SendLoadCallBack reports the outcome through the entity's OnLoadResource.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;    
namespace BelraVex
{
    /// <summary>
    /// Entity, Update, LateUpdate and OnDestroy come from UEEntityComponent; this class extends
    /// those hooks to cover its own component list, action manager and bounding-box data.
    /// </summary>
    public class UEModel : UEEntityComponent
    {
        #region 格式
        public const string Format_Version = "Version: ";
        public const string Format_CompCount = "CompCount: "; 
        #endregion

        #region 子模块
        /// <summary>
        /// Load reads this and CloneData copies it. LoadComp passes it to each component's Load,
        /// and Load reads AABB data only when it is 8 or more.
        /// </summary>
        protected int mVersion;

        /// <summary>
        /// Set whenever a UEModelSkeleton is added, loaded or cloned, so if several are present the
        /// last one set wins. Reset nulls it. The equip methods refuse to work until it exists and
        /// reports loaded.
        /// </summary>
        protected UEModelSkeleton mSkeleton; 
        /// <summary>
        /// The action manager and AABB info are built here because Load, CloneData and Reset call
        /// into them without null checks.
        /// </summary>
        public UEModel()
        {
            mCurActionMan = new UEActionMan(this);
            mAABBInfo = new UEModelAABBInfo(this);
            LoadingState = MODEL_LOAD_STATE.INIT;
        }

        /// <summary>
        /// Load reads this straight after the version and Save writes it straight after its version
        /// value. CloneData copies it from the source model.
        /// </summary>
        protected float mScale = 1.0f;

        /// <summary>
        /// Holds the name last passed to LoadModel. OnLoadData compares it with the callback's name
        /// so that a reply to an earlier request is rejected. OnDestroy uses it to release the
        /// asset callback registered with the same name and handler.
        /// </summary>
        private string mModelName = string.Empty;
       
        /// <summary>
        /// Moves INIT, LOADING_MODEL_DATA, LOADING_SKELETON, then either LOADING_SKIN_ATTACH_ANIM
        /// or LOADING_SUCCED, with an error value possible at each stage. SendLoadCallBack checks
        /// it for the data-error case.
        /// </summary>
        internal MODEL_LOAD_STATE LoadingState { get; set; }

        /// <summary>
        /// Taken from skin components that OnLoadData drops because of skip flags, so
        /// SetDefaultSkin can load that skin later on demand.
        /// </summary>
        internal string SkinPath{get;set;}

        /// <summary>
        /// Set to true when Load or CloneData meets at least one skin component. Reset clears it.
        /// </summary>
        internal bool HasDefaultSkin{get;set;}

        [UEDisplayName("缩放")]
        public float Scale
        {
            get { return mScale; }
            set
            {
                mScale = value;
            }
        }

        /// <summary>
        /// DestroyRenderMesh destroys this when it is not null, after the skeleton renderer's
        /// materials.
        /// </summary>
        protected Mesh _CreateMesh = null;

        /// <summary>
        /// Load fills this list in stream order: skeletons, skins, attachments, animations.
        /// Updates, saving, lookups, visibility and render-layer changes all walk it in that order.
        /// </summary>
        private List<UEModelComponent> mListObjectComponent = new List<UEModelComponent>();
        [UEEditorField(UEEditorFieldTypes.HasOneChild)]
        public UEModelAABBInfo AABBInfo
        {
            get { return mAABBInfo; }
            set
            {
                mAABBInfo = value;
            }
        }
        /// <summary>
        /// GetUEModelComponentByIndex and AddUEModelComponent(comp) go through this property, so a
        /// list assigned here is the one they use.
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.HasChildren)]
        public List<UEModelComponent> ListComponent
        {
            get { return mListObjectComponent; }
            set{
                mListObjectComponent = value;
            }
        }

        /// <summary>
        /// Read-only. The field changes only when a skeleton component is added, loaded or cloned,
        /// and Reset clears it.
        /// </summary>
        internal UEModelSkeleton Skeleton {
            get
            {
              
                    return mSkeleton;
                
            }
        }

        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEModelAnimation ModelAnimation { get; set; }

        /// <summary>
        /// Null until a skeleton exists and its CompObject has been created.
        /// </summary>
        internal Transform ModelTransform
        {
            get
            {
                return Skeleton != null ? Skeleton.CompObject != null ? Skeleton.CompObject.transform : null : null;
            }
             
        }
        #endregion

        #region 成员变量
        /// <summary>
        /// Ticked in Update and loaded, saved and cloned together with the model. LoadModel
        /// subscribes its OnEntityLoaded handler to the entity's OnLoadResource.
        /// </summary>
        protected UEActionMan mCurActionMan ;
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEActionMan ActionMan
        {
            get
            { 
                    return mCurActionMan; 
              

            }
            set 
            { 
                    mCurActionMan = value; 
              
            }
        }
        protected UEModelAABBInfo mAABBInfo; 

        /// <summary>
        /// Created on the first frame that Entity.UpdateHeadName is true, then ticked every such
        /// frame. OnDestroy resets it and drops it.
        /// </summary>
        protected UETransformMove mNameMove;

        /// <summary>
        /// Null when the entity is not a UEActorEntity, and then the skip-flag handling in
        /// OnLoadData and SendLoadCallBack does not run.
        /// </summary>
        internal UEActorEntity ActorEntity
        {
            get { return Entity as UEActorEntity; }
        }

        //获得骨骼节点
        Dictionary<string, Transform> mDictSkeletonTransforms = new Dictionary<string, Transform>();

        /// <summary>
        /// Transforms whose name contains "BJ_". SetupTransforms collects them and
        /// GetNearestBJHangPoint picks among them.
        /// </summary>
        List<Transform> mListBJHangPointTransforms = new List<Transform>();

        /// <summary>
        /// Returns the dictionary itself, not a copy, so callers see SetupTransforms adding entries
        /// and Reset clearing them.
        /// </summary>
        public Dictionary<string, Transform> GetSkeletonTransforms()
        {
            return mDictSkeletonTransforms;
        }

        /// <summary>
        /// Returns null for an unknown name. A null name makes Dictionary.TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        internal Transform GetSkeletonTransform(string name)
        {
            Transform trans = null;
            mDictSkeletonTransforms.TryGetValue(name, out trans);
            return trans;
        }

        /// <summary>
        /// Without a skeleton object the result is null. With one BJ transform that transform is
        /// returned without any distance test. Otherwise the closest one wins: with points at
        /// (0,0,0) and (3,4,0) and curPos (2,2,0), the squared distances are 8 and 5, so the second
        /// point is returned.
        /// </summary>
        internal Transform GetNearestBJHangPoint(Vector3 curPos)
        {
            //没有 BJ点就返回模型本身
            if (Skeleton == null || Skeleton.CompObject == null)
            {
                return null;
            }
            Transform t = Skeleton.CompObject.transform;
            if (mListBJHangPointTransforms.Count <= 0)
            {
                return t;
            }
            if (mListBJHangPointTransforms.Count == 1)
            {
                return mListBJHangPointTransforms[0];
            }

            // Squared distances keep the same order as true distances, so no square root is
            // needed. Because the test is strict, on a tie the earlier transform is kept.
            float nearwdis = float.MaxValue;
            for (int i = 0; i < mListBJHangPointTransforms.Count; i++)
            {
                Vector3 v = mListBJHangPointTransforms[i].position - curPos;
                float ss = v.sqrMagnitude;
                if (ss < nearwdis)
                {
                    nearwdis = ss;
                    t = mListBJHangPointTransforms[i];
                }
            }

            return t;
        }

        /// <summary>
        /// Matches the text anywhere in the bone name, not only at the start, so "Bip" also matches
        /// "L_Bip01". An empty string matches every bone. The order follows the dictionary's
        /// enumeration.
        /// </summary>
        public List<string> GetBoneListByPreName(string prename)
        {
            List<string> namelist = new List<string>();
            var ie = mDictSkeletonTransforms.GetEnumerator();
            while (ie.MoveNext())
            {
                if (ie.Current.Key.Contains(prename))
                {
                    namelist.Add(ie.Current.Key);
                }
            }

            return namelist;
        }
        #endregion

        #region 状态机更新
        /// <summary>
        /// Order is base update, then each component, then the action manager, then the name mover.
        /// UpdateSpecialHanger dereferences Entity without a null check.
        /// </summary>
        internal override void Update()
        {
            base.Update();
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                mListObjectComponent[i].Update();
            }
             
            if (mCurActionMan != null)
            {
                mCurActionMan.Update();
            }


            UpdateSpecialHanger();
        }

        /// <summary>
        /// Only the components get a late tick here; the action manager is ticked only in Update.
        /// </summary>
        public override void LateUpdate()
        {
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                mListObjectComponent[i].LateUpdate();
            }
        }

        /// <summary>
        /// Reset runs before mAABBInfo is nulled because Reset calls mAABBInfo.Destroy. The asset
        /// callback is released with the same name and handler that LoadModel registered.
        /// </summary>
        internal override void OnDestroy()
        {
            base.OnDestroy();
            Reset();

            if (mNameMove != null)
            {
                mNameMove.Reset();
                mNameMove = null;
            }
            mAABBInfo = null;
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mModelName, this.OnLoadData);
        }
         
        /// <summary>
        /// Teardown order: the action manager drops its references, the bounding box goes, and the
        /// animation is stopped with Destroy(false) and taken out of the list so the later
        /// Destroy(true) loop skips it. Then the stored attachments are released, the rest are
        /// destroyed, and the lookups are cleared. DestroyRenderMesh must run before mSkeleton is
        /// nulled, because it reaches the renderer through Skeleton.
        /// </summary>
        private void Reset()
        {
            LoadingState = MODEL_LOAD_STATE.INIT;
            //先清除引用关系
            mCurActionMan.Destroy();

            //先删掉包围盒系统
            mAABBInfo.Destroy();
            
            //先让动画停止播放
            UEModelAnimation anim = GetUEModelComponent<UEModelAnimation>();
            if (anim != null)
            {
                anim.Destroy(false);//不彻底删除
                mListObjectComponent.Remove(anim);
            }

            // mLstAttachData holds attachments set aside by the skip flags. Releasing and clearing
            // them leaves SetDefaultAttacher with nothing to re-equip after a reset.
            for(int i =0;i < mLstAttachData.Count;++i)
            {
                mLstAttachData[i].ReleaseData();
            }
            mLstAttachData.Clear();

            HasDefaultSkin = false;
            SkinPath = null;
            ModelAnimation = null;
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                mListObjectComponent[i].Destroy(true);
            }
            mListObjectComponent.Clear();
            mDictSkeletonTransforms.Clear();
            mListBJHangPointTransforms.Clear();
            //所有删除动态mesh的操作都关联和引用有关系
            DestroyRenderMesh();
            mSkeleton = null;
        }
	
        /// <summary>
        /// Returns the directory part of the skeleton's name, or an empty string when there is no
        /// skeleton.
        /// </summary>
        public string GetModelPath()
        {
            if (mSkeleton != null)
            {
                return BelraVexFileUtil.GetFileDirByPathName(mSkeleton.Name);
            }
            return String.Empty;
        }
        #endregion

        #region 辅助
        /// <summary>
        /// Returns false when there is no entity.
        /// </summary>
        internal bool GetEntityVisible()
        {
            if (Entity == null)
            {
                return false;
            }
            return Entity.Visible;
        }

        /// <summary>
        /// Returns layer 0 when there is no entity.
        /// </summary>
        internal int GetEntityLayer()
        {
            if (Entity == null)
            {
                return 0;
            }
            return Entity.Layer;
        }
        #endregion

        #region 常用业务处理
        //检测是否添加的是贴图信息，多部位只能包括一个身体部位
        public bool CanAddComponent(UEModelComponent comp)
        {
            if (comp == null)
            {
                return false;
            }
            // Components that allow several copies always pass. Any other component passes only if
            // no component of exactly the same runtime type is present; subclasses count as
            // different types.
            if (comp.CanMulity)
            {
                return true;
            }
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                if (mListObjectComponent[i].GetType() == comp.GetType())
                {
                    return false;
                }
            }
            return true;
        }

        //组件装备
        public void AddUEModelComponent(UEModelComponent comp)
        {
            // Adds without consulting CanAddComponent and without registering OnCompLoaded, unlike
            // the generic overload. Only exact UEModelSkeleton and UEModelAnimation types update
            // the shortcut references.
            comp.Owner = this;
            ListComponent.Add(comp);
            if (comp.GetType() == typeof(UEModelSkeleton))
            {
                mSkeleton = comp as UEModelSkeleton;
            }
            else if (comp.GetType() == typeof(UEModelAnimation))
            {
                ModelAnimation = comp as UEModelAnimation;
            }
        }

        /// <summary>
        /// Non-skeleton components get OnCompLoaded registered, so when any of them finishes
        /// loading the all-loaded check runs again. A skeleton reports through OnSkeletonLoaded
        /// instead, which SetSkeleton wires up.
        /// </summary>
        public T AddUEModelComponent<T>() where T :UEModelComponent,new()
        {
            T comp = new T();
            comp.Owner = this;
            mListObjectComponent.Add(comp);
            if (typeof(T) == typeof(UEModelSkeleton))
            {
                mSkeleton = comp as UEModelSkeleton;
            }
            else
            {
                comp.AddLoadedAction(OnCompLoaded);
                if (typeof(T) == typeof(UEModelAnimation))
                {
                    ModelAnimation = comp as UEModelAnimation;
                }
            }
            return comp;
        }

        //获得多个
        public T[] GetUEModelComponents<T>() where T :UEModelComponent
        {
            // Uses an "as" cast, so components of subclasses of T are included. Returns an empty
            // array, not null, when nothing matches, and keeps list order.
            List<T> comps = new List<T>();
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                UEModelComponent comp = mListObjectComponent[i];
                T t = comp as T;
                if (t != null)
                {
                    comps.Add(t);
                }
            }

            return comps.ToArray();
        }

        //获得单个
        public T GetUEModelComponent<T>() where T:UEModelComponent
        {
            // Matches the exact runtime type only and returns the first match, or null.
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
        /// Scans from the end and removes only the last component of that type. It calls
        /// ReleaseData rather than Destroy and returns the removed component to the caller.
        /// </summary>
        public UEModelComponent RemoveComps(UEMODEL_TYPE type)
        {
            for (int i = mListObjectComponent.Count - 1; i >= 0; i--)
            {
                UEModelComponent comp = mListObjectComponent[i];
                if (comp.ModelType == type)
                {
                    comp.ReleaseData();
                    mListObjectComponent.RemoveAt(i);
                    return comp;
                }

            }
            return null;
        }

        public int GetUEModelComponentCount()
        {
            return mListObjectComponent.Count;
        }

        /// <summary>
        /// Indexes the list directly, so a bad index throws ArgumentOutOfRangeException, whereas
        /// DelUEModelComponentByIndex ignores one.
        /// </summary>
        public UEModelComponent GetUEModelComponentByIndex(int index)
        {
            return ListComponent[index];
        }

        /// <summary>
        /// An out-of-range index does nothing. A valid one is destroyed fully before it is removed.
        /// </summary>
        public void DelUEModelComponentByIndex(int index)
        {
            if (index >= 0 && index < mListObjectComponent.Count)
            {
                mListObjectComponent[index].Destroy(true);
                mListObjectComponent.RemoveAt(index);
            }
        }

        /// <summary>
        /// Checks ModelType before casting and returns the first attachment with that hanger name,
        /// or null.
        /// </summary>
        public UEModelAttach GetUEModelAttachByHangerName(string name)
        {
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                if (mListObjectComponent[i].ModelType != UEMODEL_TYPE.ATTACH)
                {
                    continue;
                }
                UEModelAttach comp = mListObjectComponent[i] as UEModelAttach;
                if (comp != null && comp.HangerName == name)
                {
                     
                    return comp;
                }
            }
            return null;
        }

        public void RemoveAttachByHangerName(string name)
        {
            // Removes only the first match. The break stops the loop right after RemoveAt shifts
            // the list, so no entry is skipped.
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                if (mListObjectComponent[i].ModelType == UEMODEL_TYPE.ATTACH)
                {
                    UEModelAttach comp = mListObjectComponent[i] as UEModelAttach;
                    if (comp != null && comp.HangerName == name)
                    {
                        mListObjectComponent[i].Destroy(true);
                        mListObjectComponent.Remove(mListObjectComponent[i]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Compares the stored SkinType string with the enum member's name; for example,
        /// SkinModelType.All matches a SkinType of "All". SetModelSkin stores names the same way.
        /// </summary>
        public UEModelSkin GetUESkinModelCompByType(SkinModelType type)
        {
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                if (mListObjectComponent[i].ModelType != UEMODEL_TYPE.SKIN)
                {
                    continue;
                }
                UEModelSkin comp = mListObjectComponent[i] as UEModelSkin;
                if (comp != null && comp.SkinType == Enum.GetName(typeof(SkinModelType), type))
                {
                    return comp;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when there is no animation component of exactly that type.
        /// </summary>
        public UEModelAnimationData GetAnimDataByClipName(string clipname)
        {
            UEModelAnimation anim = GetUEModelComponent<UEModelAnimation>();
            if (anim != null )
            {
                return anim.GetAnimDataByClipName(clipname);
            }
            return null;
        }

        /// <summary>
        /// Forwards to the same lookup as GetAnimDataByClipName, so both methods give the same
        /// result for the same name.
        /// </summary>
        public UEModelAnimationData GetAnimDataByName(string clipname)
        {
            UEModelAnimation anim = GetUEModelComponent<UEModelAnimation>();
            if (anim == null)
            {
                return null;
            }
            return anim.GetAnimDataByClipName(clipname);
        }

        public List<UEModelAnimationClipData> GetAnimClipDataListByClipName(string clipname)
        {
            UEModelAnimation anim = GetUEModelComponent<UEModelAnimation>();
            if (anim == null)
            {
                return null;
            }
            for (int i = 0; i < anim.ClipData.Count; i++)
            {
                if (anim.ClipData[i].AnimDataClipName.Equals(clipname))
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when the entity, its GameObject or the animation component is missing.
        /// Otherwise the clip names come back in ClipData order.
        /// </summary>
        public List<string> GetAnimationClipList()
        {
            if (Entity == null || null == Entity.GameObject)
            {
                return null;
            }
            UEModelAnimation anim = GetUEModelComponent<UEModelAnimation>();
            if (anim == null)
            {
                return null;
            }
            List<string> cliplist = new List<string>();
            for (int i = 0; i < anim.ClipData.Count; i++)
            {
                cliplist.Add(anim.ClipData[i].AnimDataClipName);
            }
            return cliplist;
        }

        /// <summary>
        /// Follows the same rules as GetAnimationClipList but collects each clip's AnimName instead
        /// of its clip name.
        /// </summary>
        public List<string> GetAnimationClipPathNameList()
        {
            if (Entity == null || null == Entity.GameObject)
            {
                return null;
            }
            UEModelAnimation anim = GetUEModelComponent<UEModelAnimation>();
            if (anim == null)
            {
                return null;
            }
            List<string> pathlist = new List<string>();
            for (int i = 0; i < anim.ClipData.Count; i++)
            {
                pathlist.Add(anim.ClipData[i].AnimName);
            }
            return pathlist;
        }
        #endregion

        #region 特殊功能
        /// <summary>
        /// Entity is dereferenced without a null check. Begin runs once, when the mover is created,
        /// and TickMove runs on every frame where the flag is set.
        /// </summary>
        protected void UpdateSpecialHanger()
        {
            if (!Entity.UpdateHeadName)
            {
                return;
            }

            if (mNameMove == null)
            {
                mNameMove = new UETransformMove(this);
                mNameMove.Begin();
            }
            mNameMove.TickMove();

            
        }

        /// <summary>
        /// Counts entries rather than checking their types. A skeleton plus one animation gives a
        /// count of 2, so it returns true.
        /// </summary>
        internal bool HasChildExceptSkeleton()
        {
            return mListObjectComponent.Count > 1;
        }

        /// <summary>
        /// When there are no components of type T, it sets needcombine to false and returns true.
        /// Otherwise it stops at the first one not yet loaded. It only ever sets the flag to true
        /// inside the loop, so a flag already true stays true.
        /// </summary>
        protected bool IsAllCompLoaded<T>(ref bool needcombine) where T:UEModelComponent
        {
            T[] skins = GetUEModelComponents<T>();
            if (skins == null || skins.Length <= 0)
            {
                needcombine = false;
                return true;
            }

            for (int i = 0; i < skins.Length; i++)
			{
			     if (!skins[i].IsLoaded())
                 {
                     return false;
                 }
                 if (skins[i].NeedCombine)
                 {
                     needcombine = true;
                 }
			}
            return true;
        }
        #endregion

        #region 装备应用
        /// <summary>
        /// Runs only in the editor and reloads the whole model data under the current name.
        /// </summary>
        public void ApplyModel()
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }
            LoadModel(mModelName);
        }

        /// <summary>
        /// Runs only in the editor and reloads every skin's part. OnCompLoaded is the completion
        /// handler, so skins are recombined once all of them are back.
        /// </summary>
        public void ApplySkin()
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }

            UEModelSkin[] skins = GetUEModelComponents<UEModelSkin>();
            for (int i = 0; i < skins.Length; i++)
            {
                skins[i].LoadModelPart(OnCompLoaded);
            }
        }

        /// <summary>
        /// Runs only in the editor and reloads every attachment's part, using the same completion
        /// handler.
        /// </summary>
        public void ApplyAttach()
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }
            UEModelAttach[] skins = GetUEModelComponents<UEModelAttach>();
            for (int i = 0; i < skins.Length; i++)
            {
                skins[i].LoadModelPart(OnCompLoaded);
            }

        }

        /// <summary>
        /// Does the same as ApplyModel: a full reload of the model data by name.
        /// </summary>
        public void ApplyAnim()
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }
            LoadModel(mModelName);
        }
        #endregion

        #region 可见性修改
        /// <summary>
        /// Changes only components whose runtime type is exactly UEModelAttach.
        /// </summary>
        internal void SetVisibleWithEntity(bool bv)
        {
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                UEModelComponent comp = mListObjectComponent[i];
                if (comp.GetType() == typeof(UEModelAttach))
                {
                    comp.SetVisible(bv);
                }
            }
        }
        #endregion

        #region 包围盒

        internal bool GetModelAABB(ref AABB aabb)
        {
            return mAABBInfo.GetAABB(ref aabb);
        }

        #endregion

        #region 加载数据保存数据
        /// <summary>
        /// Stream layout: Int32 version, Single scale, then four blocks (skeleton, skin, attach,
        /// animation), each an Int32 count followed by its items. The AABB data follows only when
        /// the version is 8 or more, and the action manager comes last. The list is cleared but
        /// Reset is not called. Results are combined with &amp;=, so every section is still read
        /// after an earlier one fails.
        /// </summary>
        public bool Load(UEBinaryFile fs)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }
             
            mVersion = fs.Reader.ReadInt32();
            mScale = fs.Reader.ReadSingle();
            mListObjectComponent.Clear();
            bool ret = true;

            ret &= LoadComp<UEModelSkeleton>(fs, (uint)mVersion);
            ret &= LoadComp<UEModelSkin>(fs, (uint)mVersion);
            ret &= LoadComp<UEModelAttach>(fs, (uint)mVersion);
            ret &= LoadComp<UEModelAnimation>(fs, (uint)mVersion);
            if (mVersion >= 8)
            {
                ret &= mAABBInfo.Load(fs);
            }

            ret &= mCurActionMan.Load(fs, (uint)mVersion);
            return ret;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            // Writes a four-byte version of 14, which Load reads back as Int32 14. Because that is
            // 8 or more, the AABB block written below is read on load.
            fs.Writer.Write(14u);

 
            fs.Writer.Write(mScale);
            
             bool ret = true;
 
             ret &= SaveComp<UEModelSkeleton>(fs);
             ret &= SaveComp<UEModelSkin>(fs);
             ret &= SaveComp<UEModelAttach>(fs);
             ret &= SaveComp<UEModelAnimation>(fs);
             ret &= mAABBInfo.Save(fs);
            ret &= mCurActionMan.Save(fs);
            return ret;
        }

        /// <summary>
        /// Writes the count and then each item, matching LoadComp's layout. Because selection uses
        /// the "as"-based GetUEModelComponents, subclasses of T are written in T's block.
        /// </summary>
        private bool SaveComp<T>(UEBinaryFile fs) where T:UEModelComponent
        {
            T[] comps = GetUEModelComponents<T>();
            fs.Writer.Write(comps.Length);
            bool allOk = true;
            for (int i = 0; i < comps.Length; i++)
            {
                allOk &= comps[i].Save(fs);
            }
            return allOk;
        }
        
        /// <summary>
        /// Creates each instance by reflection from T's full name in T's assembly. Owner is set
        /// before Load, so a component can reach its model while reading. A component is added to
        /// the list even when its own Load reports failure.
        /// </summary>
        private bool LoadComp<T>(UEBinaryFile fs,uint version) where T:UEModelComponent
        {
            bool allOk = true;
            Type comptype = typeof(T);
            int compCount = fs.Reader.ReadInt32();
            for (int j = 0; j < compCount; j++)
            {
                T comp = comptype.Assembly.CreateInstance(comptype.FullName) as T;
                if (comp != null)
                {
                    comp.Owner = this;
                    allOk &= comp.Load(fs,version);
                    mListObjectComponent.Add(comp);
                    if (typeof(T) == typeof(UEModelSkeleton))
                    {
                        mSkeleton = comp as UEModelSkeleton;
                    }
                    else if(typeof(T) == typeof(UEModelAnimation))
                    {
                        ModelAnimation = comp as UEModelAnimation;
                    }
                    else if (typeof(T) == typeof(UEModelSkin))
                    {
                        HasDefaultSkin = true;
                    }
                }
            }
            return allOk;
        }

        public bool SaveData(string name)
        {
            // Resolves the name through BelraVexFileUtil.GetPathByName and writes with Unicode
            // encoding. The file is closed on both the failure path and the success path.
            string realName = BelraVexFileUtil.GetPathByName(name, true);

            UEBinaryFile fbf = new UEBinaryFile(Encoding.Unicode);
            if (fbf.OpenWrite(realName,OPEN_MODE.OPEN_WRITE) == false)
            {
                fbf.Close();
                return false;
            }
            Save(fbf);
            fbf.Close();
            return true;
        }
        protected bool LoadData(byte[] data)
        {
            // Reads from the byte array in memory with Unicode encoding, and closes the file on
            // both paths.
            UEBinaryFile fbf = new UEBinaryFile(Encoding.Unicode);
            if (fbf.OpenRead(data) == false)
            {
                fbf.Close();
                return false;
            }
            Load(fbf);
            fbf.Close();
            return true;
        }

        #endregion

        #region 加载模型数据
        public void LoadModel(string name)
        {
            // Unsubscribing before subscribing keeps exactly one OnEntityLoaded handler on the
            // entity, however many times LoadModel is called. SendLoadCallBack later fires through
            // that event.
            LoadingState = MODEL_LOAD_STATE.LOADING_MODEL_DATA;
            Entity.OnLoadResource -= ActionMan.OnEntityLoaded;
            Entity.OnLoadResource += ActionMan.OnEntityLoaded;

            mModelName = name;
            if (BelraVexRoot.ResMgrImp.GetAsset(name, this.OnLoadData,Entity.Priority ,Entity.StayType) == false)
            {
                return;
            }
        }

        private void OnLoadData(string name, object obj)
        {
            // The asset reference is released first, before any of the error returns below.
            BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);

            if (obj == null)
            {
                UELogMan.LogError("onLoadModData error data is null: " + name,LoggerFile.LF_DEFAULT);
                LoadingState = MODEL_LOAD_STATE.LOADING_MODEL_DATA_ERROR;
                SendLoadCallBack();
                return;
            }

            // Only an exact UEModel type takes the clone path. That path skips the name check; the
            // byte path requires the name to match mModelName, so a reply to an earlier LoadModel
            // is treated as an error.
            if (obj.GetType() == typeof(UEModel))
            {
                Reset();
                if (CloneData(obj as UEModel) == false)
                {
                    LoadingState = MODEL_LOAD_STATE.LOADING_MODEL_DATA_ERROR;
                    SendLoadCallBack();
                    return;
                }
            }
            else
            {
                if (String.IsNullOrEmpty(name) || mModelName != name)
                {
                    LoadingState = MODEL_LOAD_STATE.LOADING_MODEL_DATA_ERROR;
                    SendLoadCallBack();
                    return;
                }

                if (LoadDataFromBytes(name, obj as UnityEngine.Object) == false)
                {
                    LoadingState = MODEL_LOAD_STATE.LOADING_MODEL_DATA_ERROR;
                    SendLoadCallBack();
                    return;
                }
            }
            //模型数据在单个文件所以要丢弃
            if (ActorEntity != null && mListObjectComponent.Count > 0)
            {
                // Walks backwards so RemoveAt does not shift entries still to be visited. Each
                // removed component has its data released first.
                for (int i = mListObjectComponent.Count - 1; i >= 0; i--)
                {
                    if (!ActorEntity.IsModelSkipFlag(mListObjectComponent[i].ModelType))
                    {
                    continue;
                }
                UEModelComponent tempcomp = mListObjectComponent[i];
                tempcomp.ReleaseData();
                UEModelSkin skinComp = tempcomp as UEModelSkin;
                    if (skinComp != null) 
                    {
                    // Each dropped skin overwrites SkinPath. Because the walk runs from the end,
                    // when skins at indices 1 and 2 are both dropped, index 2 is seen first and
                    // SkinPath ends up holding index 1's path.
                    SkinPath = skinComp.SkinPath;
                }
                    UEModelAttach attachComp = tempcomp as UEModelAttach;
                    if (attachComp != null)
                {
                        // Dropped attachments are kept, with their data released, so
                        // SetDefaultAttacher can re-equip them later from their hanger names,
                        // paths and hang points.
                        mLstAttachData.Add(attachComp);
                    }
                    mListObjectComponent.RemoveAt(i);
                    
                }
                // The skip flags are cleared after one pass, so they apply only to this load.
                ActorEntity.ClearModelSkipFlag();
            }
            //加载骨骼
            SetSkeleton();
        }

        /// <summary>
        /// Only a TextAsset is accepted. Reset runs after the type and byte checks, so a wrong
        /// object leaves the current components in place.
        /// </summary>
        internal bool LoadDataFromBytes(string name,UnityEngine.Object databytes)
        {
            TextAsset textAsset = databytes as TextAsset;
            if (null == textAsset)
            {
                UELogMan.LogError("load model data error: obj == null " + name,LoggerFile.LF_DEFAULT);
                textAsset = null;
                return false;
            }
            byte[] data = textAsset.bytes;
            if (data == null)
            {
                UELogMan.LogError("load model data error: TextAsset.bytes == null " + name, LoggerFile.LF_DEFAULT);
                textAsset = null;
                return false;
            }
            Reset();
            if (LoadData(data) == false)
            {
                textAsset = null;
                return false;
            }
            textAsset = null;
            return true;
        }

        //clone
        internal bool CloneData(UEModel model)
        {
            // Expects an empty list; OnLoadData calls Reset before it. Each source component is
            // rebuilt through CreateComponent by its ModelType, and any that cannot be created or
            // cloned are left out. The return value reflects only the action manager's clone.
            if (model == null)
            {
                return false;
            }
            mVersion = model.mVersion;
            mScale = model.mScale;

            for (int i = 0; i < model.mListObjectComponent.Count; i++)
            {
                UEMODEL_TYPE type =  model.mListObjectComponent[i].ModelType;
                UEModelComponent comp = UEModelComponent.CreateComponent(type);
                if (comp != null)
                {
                    if (comp.CloneData(model.mListObjectComponent[i]))
                    {
                        comp.Owner = this;
                        if (type == UEMODEL_TYPE.SKELETON)
                        {
                            mSkeleton = comp as UEModelSkeleton;
                        }
                        else if (type == UEMODEL_TYPE.ANIMATION)
                        {
                            ModelAnimation = comp as UEModelAnimation;
                        }
                        else if (type == UEMODEL_TYPE.SKIN)
                        {
                            HasDefaultSkin = true;
                        }
                        mListObjectComponent.Add(comp);
                    }
                }
            }

            mAABBInfo.CloneData(model.mAABBInfo);

            return mCurActionMan.CloneData(model.mCurActionMan);
        }
         
        /// <summary>
        /// On success, nothing is reported here; the outcome comes later from OnSkeletonLoaded or
        /// OnCompLoaded.
        /// </summary>
        protected void SetSkeleton()
        {
            //如果是没有骨骼的特效 直接加载完成动作
            if (mSkeleton == null)
            {
                // The error is reported to the entity before the log line is written.
                LoadingState = MODEL_LOAD_STATE.LOADING_SKELETON_ERROR;
                SendLoadCallBack(); 

                string objname = Entity.GameObject != null ? Entity.GameObject.name : string.Empty;
                UELogMan.LogError("SetSkeleton error mSkeleton == null pathname:" + mModelName + " objname: " + objname, LoggerFile.LF_DEFAULT);
                return;
            }
            // Unsubscribing before subscribing prevents a second OnSkeletonLoaded after a reload.
            // The handler is attached before Load is called, so a completion raised during Load is
            // not missed.
            mSkeleton.OnResLoaded -= OnSkeletonLoaded;
            mSkeleton.OnResLoaded += OnSkeletonLoaded;
            LoadingState = MODEL_LOAD_STATE.LOADING_SKELETON;

            if (mSkeleton.Load() == false)//骨骼没有加载成功，依附于骨骼，骨骼装备的模型是没法加载成功的
            {
                LoadingState = MODEL_LOAD_STATE.LOADING_SKELETON_ERROR;
                SendLoadCallBack();
            }
        }

        #endregion

        #region 装备
        
            
           
        /// <summary>
        /// Depends on SkinPath, which is set only when OnLoadData drops a skin because of skip
        /// flags.
        /// </summary>
        public bool SetDefaultSkin(SkinModelType type = SkinModelType.All)
        {
            if (String.IsNullOrEmpty(SkinPath))
            {
                UELogMan.LogError("SetDefaultSkin error skinpath is null of skin : " + mModelName,LoggerFile.LF_DEFAULT);
                return false;
            }

            return SetModelSkin(SkinPath, type);
        }

        /// <summary>
        /// An empty path means removal. A loaded skeleton is required. A skin slot that does not
        /// exist yet is created and named after the enum member; the same path as the current one
        /// returns false without reloading. The result is LoadModelPart's return value.
        /// </summary>
        public bool SetModelSkin(string skinpathname, SkinModelType type = SkinModelType.All)
        {
            if (String.IsNullOrEmpty(skinpathname))
            {
                return RemoveSkin(type);
            }
            if (Skeleton == null || !Skeleton.IsLoaded())
            {
                UELogMan.LogMsg("Add skin error of name: " + skinpathname + " Skeleton is null !",LoggerFile.LF_DEFAULT);
                return false;
            }
            UEModelSkin skin = GetUESkinModelCompByType(type);
            if (skin == null)
            {
                skin = AddUEModelComponent<UEModelSkin>();
                skin.SkinType = Enum.GetName(typeof(SkinModelType), type);
            }
            else
            {
                if (skin.SkinPath == skinpathname)
                {
                    return false;
                }
            }
            return skin.LoadModelPart(OnCompLoaded, skinpathname);
        }

        /// <summary>
        /// Stops material changes and removes the skeleton's skin renderer before destroying the
        /// skin component, then drops it from the list.
        /// </summary>
        public bool RemoveSkin(SkinModelType type = SkinModelType.All)
        {
            UEModelSkin skin = GetUESkinModelCompByType(type);
            if (skin == null)
            {
                return false;
            }
            Entity.StopAllMaterialChanges();
            if (Skeleton != null)
            {
                Skeleton.RemoveSkinRenderer();
            }
            skin.Destroy(true);
            mListObjectComponent.Remove(skin);
            return true;
        }
        #region atach
        /// <summary>
        /// Filled by OnLoadData with attachments set aside by skip flags. Reset releases and clears
        /// it.
        /// </summary>
        List<UEModelAttach> mLstAttachData = new List<UEModelAttach>();

        /// <summary>
        /// Tries every stored entry, because &amp;= does not short-circuit; one failure makes the
        /// result false. The entries stay in the list afterwards.
        /// </summary>
        public bool SetDefaultAttacher()
        {
            bool ret = true;
            for (int i = 0; i < mLstAttachData.Count; i++)
            {
                ret &= EquipAttacher(mLstAttachData[i].HangerName, mLstAttachData[i].GetLoadPathName(), mLstAttachData[i].ParentHangPoint, mLstAttachData[i].ChildHangPoint);
            }
            return ret;
        }

        /// <summary>
        /// Removes by hanger name only, so any attachment with a matching name goes, even one
        /// equipped through another method.
        /// </summary>
        public void RemoveDefaultAttacher()
        {
            for (int i = 0; i < mLstAttachData.Count; i++)
            {
                RemoveAttacher(mLstAttachData[i].HangerName);
            }
            
        }

        /// <summary>
        /// hanger不会为null！！
        /// </summary>
        public bool EquipAttacher(string hanger, string file, string hh, string cc)
        {
            // A loaded skeleton and a non-empty file are required. An existing component with the
            // same hanger name is reused; a new one gets its hang points and no child entity.
            if (Skeleton == null || !Skeleton.IsLoaded())
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", Skeleton is null!",LoggerFile.LF_DEFAULT);
                return false;
            }
            if (String.IsNullOrEmpty(file))
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", attcher file is null!",LoggerFile.LF_DEFAULT);
                return false;
            }

            UEModelAttach comp = GetUEModelAttachByHangerName(hanger);
            if (comp == null)
            {
                comp = AddUEModelComponent<UEModelAttach>();
                comp.HangerName = hanger;
                comp.ParentHangPoint = hh;
                comp.ChildHangPoint = cc;
                comp.ChildEntity = null;
            }
            // Passing the component's own FollowType means follow type never counts as a
            // difference. An identical request returns false without reloading.
            if (comp.IsTheSameHanger(hanger, hh, cc, file, comp.FollowType))
            {
                return false;
            }
            comp.ParentHangPoint = hh;
            comp.ChildHangPoint = cc;
            comp.Name = file;
            return comp.LoadModelPart(OnCompLoaded);
        }

        /// <summary>
        /// 外部引用型
        /// </summary>
        public bool AddEntityAttacher(string hanger, UEEntity entity, string hh, string cc)
        {
            // No part is loaded here. The entity is attached to the skeleton at once, so
            // OnCompLoaded is not triggered and the call returns true.
            if (Skeleton == null || !Skeleton.IsLoaded())
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", Skeleton is null!",LoggerFile.LF_DEFAULT);
                return false;
            }
            if (entity == null)
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", attcher entity is null!", LoggerFile.LF_DEFAULT);
                return false;
            }

            // All three names must be non-empty. An existing hanger is reused unless it already
            // holds this entity at the same hang points.
            if (String.IsNullOrEmpty(hanger) || String.IsNullOrEmpty(hh) || String.IsNullOrEmpty(cc))
            {
                UELogMan.LogMsg("Add attach error of attachname: " + hanger + " hhbind: " + hh + " ccbind: " + cc,LoggerFile.LF_DEFAULT);
                return false;
            }
            UEModelAttach comp = GetUEModelAttachByHangerName(hanger);
            if (comp == null)
            {
                comp = AddUEModelComponent<UEModelAttach>();
                comp.HangerName = hanger;
            }
            else if (comp.IsTheSameEntityAttach(hh, cc, entity))
            {
                return false;
            }
            comp.ParentHangPoint = hh;
            comp.ChildHangPoint = cc;
            comp.ChildEntity = entity;
            comp.AttachToSkeleton(true);
            return true;
        }
        public bool AddObjectAttacher(string hanger, string file, string hh, string cc)
        {
            // Unlike EquipAttacher, a hanger name already in use is a conflict rather than being
            // reused. Only a null file is rejected here, so an empty file name passes this check.
            if (Skeleton == null || !Skeleton.IsLoaded())
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", Skeleton is null!",LoggerFile.LF_DEFAULT);
                return false;
            }
            if (file == null)
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", attcher entity is null!", LoggerFile.LF_DEFAULT);
                return false;
            }

            UEModelAttach comp = GetUEModelAttachByHangerName(hanger);
            if (comp == null)
            {
                comp = AddUEModelComponent<UEModelAttach>();
                comp.HangerName = hanger;
                comp.ChildEntity = null;
            }
            else
            {
                UELogMan.LogMsg("Add attacher error, hanger name: " + hanger + " conflict!",LoggerFile.LF_DEFAULT);
                return false;
            }
            // This check runs after the new component has been added, so a failure here takes that
            // attach component back out of the list.
            if (string.Empty == hh || string.Empty == cc)
            {
                UELogMan.LogMsg("Add attach error of attachname: " + hanger + " hhbind: " + hh + " ccbind: " + cc,LoggerFile.LF_DEFAULT);
                RemoveAttachByHangerName(hanger);
                return false;
            }
            // The result of LoadModelPart is not passed on; the method returns true once loading
            // has been requested.
            if (comp.IsTheSameHanger(hanger, hh, cc, file, comp.FollowType))
            {
                return false;
            }
            comp.ParentHangPoint = hh;
            comp.ChildHangPoint = cc;
            comp.Name = file;
            comp.LoadModelPart(OnCompLoaded);
            return true;
        }

        /// <summary>
        /// Returns the attached entity when there is one, otherwise the component's CompObject. The
        /// caller must check which type it received.
        /// </summary>
        public object GetAttacher(string hanger)
        {
            UEModelAttach comp = GetUEModelAttachByHangerName(hanger);
            if (comp == null)
            {
                return null;
            }
            if (comp.ChildEntity != null)
            {
                return comp.ChildEntity ;
            }
            return comp.CompObject;
        }

        public void RemoveAttacher(string hanger)
        {
            RemoveAttachByHangerName(hanger);
        }

        /// <summary>
        /// A hanger that does not exist counts as success. The component stays in the list and is
        /// only detached from the skeleton, with its entity cleared, so the hanger name can be
        /// reused.
        /// </summary>
        public bool DettachEntityHanger(string hanger)
        {
            if (Skeleton == null)
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", Skeleton is null!", LoggerFile.LF_DEFAULT);
                return false;
            }
            UEModelAttach comp = GetUEModelAttachByHangerName(hanger);
            if (comp == null)
            {
                return true;
            }
            comp.RemoveFromSkeleton();
            comp.ChildEntity = null;
            return true;
        }
        /// <summary>
        /// Compares against the component's current Name, so only the hang points and follow type
        /// decide whether anything changes. An unknown hanger is ignored.
        /// </summary>
        public void ChangeAttacherHangPoint(string hanger, string newhh, string newcc,ATTACH_FOLLOW_TYPE type = default(ATTACH_FOLLOW_TYPE))
        {
            UEModelAttach comp = GetUEModelAttachByHangerName(hanger);
            if (comp == null)
            {
                return;
            }
            if (comp.IsTheSameHanger(hanger, newhh, newcc, comp.Name, type))
            {
                return;
            }
            comp.ParentHangPoint = newhh;
            comp.ChildHangPoint = newcc;
            comp.ChangeAttacherHangPoint(type);
        }
        #endregion

        #endregion

        #region 加载外观
        
        /// <summary>
        /// Skips null transforms. When names repeat, the first transform with that name wins. The
        /// ContainsKey and Contains checks stop a second call from adding duplicates; only Reset
        /// clears these collections.
        /// </summary>
        private void SetupTransforms(){
            Transform[] transforms = Skeleton != null ? Skeleton.GetSkeletonTransform() : null;
            if (transforms == null)
                return;
            for (int i = 0; i < transforms.Length; i++)
            {
                if (null == transforms[i])
                    continue;
                if (!mDictSkeletonTransforms.ContainsKey(transforms[i].name))
                    mDictSkeletonTransforms.Add(transforms[i].name, transforms[i]);

                if (transforms[i].name.Contains("BJ_") && !mListBJHangPointTransforms.Contains(transforms[i]))
                {
                    mListBJHangPointTransforms.Add(transforms[i]);
                }
            }
        }

        /// <summary>
        /// If the skeleton object is missing, it logs and returns, leaving LoadingState at
        /// LOADING_SKELETON.
        /// </summary>
        private void OnSkeletonLoaded(UEEntityMessageParam param){
            if (mSkeleton == null || null == mSkeleton.CompObject)
            {
                UELogMan.LogError("load skeleton object error name: " + (mSkeleton == null ? "null" : mSkeleton.Name),LoggerFile.LF_DEFAULT);
                return;
            }
   
            SetupTransforms();

            // A model with only a skeleton is complete at this point and reports success
            // immediately.
            if (!HasChildExceptSkeleton())
            {
                LoadingState = MODEL_LOAD_STATE.LOADING_SUCCED;
                SendLoadCallBack();
                return;
            }

            LoadingState = MODEL_LOAD_STATE.LOADING_SKIN_ATTACH_ANIM;

            //依次附加上衣物 套装 盔甲 等
            bool ret = true;
            // Every non-skeleton part is started from its own load path. &= keeps going after a
            // failure so all parts are still attempted. On success, the final report comes from
            // OnCompLoaded once the last part finishes.
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                if (mListObjectComponent[i].ModelType != UEMODEL_TYPE.SKELETON)
                {
                    ret &= mListObjectComponent[i].LoadModelPart(OnCompLoaded,mListObjectComponent[i].GetLoadPathName());
                }
            }

            if (!ret)
            {
                LoadingState = MODEL_LOAD_STATE.LOADING_SKIN_ATTACH_ANIM_ERROR;
                SendLoadCallBack();
            }
        }


        private void OnPreCacheSkeletonLoaded()
        {
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                if (mListObjectComponent[i].ModelType != UEMODEL_TYPE.SKELETON)
                {
                    mListObjectComponent[i].LoadModelPart(OnCompLoaded, mListObjectComponent[i].GetLoadPathName());
                }
            }
        }
        /// <summary>
        /// Runs after each part loads and returns quietly until every gate passes, so the last part
        /// to finish drives the final step. The gates run in this order: skins, then a combine if
        /// one is needed, then attachments, then animations. bNeedCombine is reused for the later
        /// checks, after the combine decision has already been made.
        /// </summary>
        private void OnCompLoaded(UEEntityMessageParam param)
        {
            bool bNeedCombine = false;
            if (!IsAllCompLoaded<UEModelSkin>(ref bNeedCombine))
            {
                return;
            }
            if (bNeedCombine)
            {
                CombineSkins();
            }

            if (!IsAllCompLoaded<UEModelAttach>(ref bNeedCombine))
            {
                return;
            }

            if (!IsAllCompLoaded<UEModelAnimation>(ref bNeedCombine))
            {
                return;
            }

            // If no skeleton is left, it reports through SendLoadCallBack instead of handing over
            // a GameObject.
            if (Skeleton == null)
            {
                SendLoadCallBack();
                return;
            }

            Entity.GameObject = Skeleton.CompObject;

            //主角有多个数据模型需要显示
            Entity.SetGameObjectState();
        }

        private void CombineSkins()
        {
            // The skin renderer must exist before the old materials and mesh are destroyed and the
            // combined data is applied.
            Skeleton.SetSkinRenderer();
            if (null == Skeleton.SkeletonRender)
            {
                UELogMan.LogError("Combine Skin error of Skeleton.SkeletonRender is Null",LoggerFile.LF_DEFAULT);
                return;
            }

            DestroyRenderMesh(); // 删除以前的mesh

            UEModelCombineData cd = null;
            // Only the first skin's ModelData is applied. NeedCombine is cleared on every skin so
            // the next OnCompLoaded does not combine again.
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                if (mListObjectComponent[i].ModelType != UEMODEL_TYPE.SKIN)
                {
                    continue;
                }
                if (cd == null)
                {
                    cd = mListObjectComponent[i].ModelData;
                }
                mListObjectComponent[i].NeedCombine = false;
            }
            if (cd != null)
            {
                // The data is applied to the renderer first and then cleared. Its skin is then
                // announced to the entity.
                cd.SetSkinRender(Skeleton.SkeletonRender);
                cd.Clear();
                if (cd.ModelSkin != null)
                {
                    SendSetSkin(cd.ModelSkin);
                }
            }
        }

        /// <summary>
        /// Nothing is sent when there is no entity.
        /// </summary>
        private void SendSetSkin(UEModelSkin skin)
        {
            if (Entity != null)
            {

                //需要过滤下重复调用 
                Action<UEEntityMessageParam> action = skin.OnResLoaded - new Action<UEEntityMessageParam>(OnCompLoaded);
                // Delegate subtraction removes the last occurrence of OnCompLoaded from the skin's
                // handlers, so the entity's notification does not re-enter OnCompLoaded. If that
                // was the only handler, the action is null.
                Entity.SendModelLoaded(UEMODEL_TYPE.SKIN, skin.Name, action);


            }
        }
        #endregion

        #region send load message
        /// <summary>
        /// When model data failed, OnLoadData never reached its pruning step, so the actor's skip
        /// flags are cleared here instead. The notification fires Entity.OnLoadResource, the event
        /// LoadModel subscribed ActionMan.OnEntityLoaded to.
        /// </summary>
        private void SendLoadCallBack()
        {
            if (LoadingState == MODEL_LOAD_STATE.LOADING_MODEL_DATA_ERROR)//为0就没法找到模型部件，暂时这么做
            {
                if (ActorEntity != null)
                {
                    ActorEntity.ClearModelSkipFlag();
                }
            }
            Entity.SetGameObjectState();
            Entity.SendModelLoaded(UEMODEL_TYPE.ENTITY, Entity.PathName, Entity.OnLoadResource);
        }

        #endregion

        #region Destroy Mesh
	
        /// <summary>
        /// Works through Skeleton.SkeletonRender, so it does nothing once the skeleton or its
        /// renderer is gone. Every shared material is destroyed, and the mesh is destroyed only if
        /// _CreateMesh is set.
        /// </summary>
        internal void DestroyRenderMesh()
        {
            if (Skeleton == null || null == Skeleton.SkeletonRender) 
                return;

            if (Skeleton.SkeletonRender.sharedMaterials != null)
            {
                for (int i = 0; i < Skeleton.SkeletonRender.sharedMaterials.Length; i++)
                {
                    UEGameObjectUtil.Destroy(Skeleton.SkeletonRender.sharedMaterials[i]);
                }
                //因为针脚带来的不确定性，最好还是要释放material!
            }
            if (null == _CreateMesh) 
                return;

            UEGameObjectUtil.Destroy(_CreateMesh);
        }
        #endregion

        /// <summary>
        /// excepthang is passed through unchanged to every component.
        /// </summary>
        internal void SetRenderLayer(int layer, string excepthang = "")
        { 
            for (int i = 0; i < mListObjectComponent.Count;i++ )
            {
                mListObjectComponent[i].SetRenderLayer(layer, excepthang);
            }
        }

        /// <summary>
        /// Joins each component's active renderers in list order into a new list on every call.
        /// </summary>
        internal List<Renderer> GetActiveRenderer()
        {
            List<Renderer> rendlist = new List<Renderer>();
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                rendlist.AddRange(mListObjectComponent[i].GetActiveRenderer());
            }
            return rendlist;
        }
    }
}
