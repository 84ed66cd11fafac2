/*
 * Holds a model's list of animations as data that can be saved and loaded, and attaches the
 * matching AnimationClip assets to the skeleton's Unity Animation component. UEModelAnimation owns
 * a list of UEModelAnimationData entries. Each entry owns one UEModelAnimationClipData, or two
 * when split: an up-mix half and a down-mix half. Load, Save and Clone walk this tree from the top
 * down, and a version number picks older field layouts when reading. At runtime, Load() resets its
 * bookkeeping, skips entries whose clips are already on the Animation, and requests the rest from
 * the resource manager. Each returned clip is stored in a dictionary, and when the stored count
 * matches the requested count the entity is told the part has loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// 负责动作的管理类
    /// </summary>
    [UEModelTypeName(UEMODEL_TYPE.ANIMATION), UEDisplayName("模型动作")]
    public class UEModelAnimation : UEModelComponent
    {
        /// <summary>
        /// Holds one entry per animation. Save writes it with a count prefix, and Load and
        /// CloneData rebuild it with each new entry parented to this component.
        /// </summary>
        protected List<UEModelAnimationData> mClipData = new List<UEModelAnimationData>();

        //加载相关
        private List<string> mAnimBundleList = new List<string>();
        /// <summary>
        /// Holds the asset names requested for loading, kept unique. Its Count is the target that
        /// IsLoaded compares the dictionary against, and DestroyLoadedAnims walks it to remove
        /// callbacks.
        /// </summary>
        private List<string> mLoadNameList = new List<string>();        
        private List<string> mCatchForDestroy = new List<string>();
        /// <summary>
        /// Maps each asset name, as passed back to OnLoadAnimRes, to its loaded clip. The first
        /// arrival for a name is the one kept, and SetAnimDataState looks clips up here by
        /// AnimName.
        /// </summary>
        private Dictionary<string, AnimationClip> mAnimDic = new Dictionary<string, AnimationClip>();
        #region             类属性
        public UEModelAnimation() : base(UEMODEL_TYPE.ANIMATION) { }

        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public override string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// 动画动作列表
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.HasChildren), UEDisplayName("动作名字")]
        public List<UEModelAnimationData> ClipData
        {
            get { return mClipData; }
            set { mClipData = value; }
        }
        #endregion

        #region            公共方法
        /// <summary>
        /// The base clone must succeed first. ClipData is cleared before the type check, so a
        /// source component of another type leaves this list empty and returns false. Each source
        /// entry is copied into a new entry parented to this component, and an entry is dropped
        /// only if its Clone returns false.
        /// </summary>
        internal override bool CloneData(UEModelComponent comp)
        {

            if(!base.CloneData(comp))
            {
                return false;
            }

            this.ClipData.Clear();
            UEModelAnimation anim = comp as UEModelAnimation;
            if (null == anim)
            {
                return false;
            }

            for (int i = 0; i < anim.ClipData.Count; ++i)
            {
                UEModelAnimationData clipdata = new UEModelAnimationData(this);
                bool ok = clipdata.Clone(anim.ClipData[i]);
                if (ok)
                {
                    this.ClipData.Add(clipdata);
                }
            }

            return true;
        }

        /// <summary>
        /// Reads an Int32 count and then that many entries, each reading its own fields with the
        /// same version. A zero or negative count leaves ClipData empty. An entry's Load fails only
        /// on a null file or reader, which is already checked here, so every entry read is kept.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (null == fs || null == fs.Reader)
                return false;

            this.ClipData.Clear();
            int count = fs.Reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                UEModelAnimationData clipdata = new UEModelAnimationData(this);
                bool ok = clipdata.Load(fs, version);
                if (ok)
                {
                    this.ClipData.Add(clipdata);
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the count and then each entry in order, which is the layout Load reads back. No
        /// version number is written here.
        /// </summary>
        public override bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
                return false;

            int count = this.ClipData.Count;
            fs.Writer.Write(count);
            for (int i = 0; i < count; ++i)
            {
                this.ClipData[i].Save(fs);
            }

            return true;
        }

        /// <summary>
        /// The base result is ignored. The return value is that of the runtime Load(), which is
        /// false when the skeleton has no Animation.
        /// </summary>
        internal override bool LoadModelPart(Action<UEEntityMessageParam> OnLoaded, string name = "")
        {
            base.LoadModelPart(OnLoaded, name);

            return Load();
        }

        /// <summary>
        /// The reset clears the dictionary, the request list and mResOK, so counts left from an
        /// earlier load can't make IsLoaded true early. When there is no Animation, the component
        /// is still marked ready and the entity is still notified, so it isn't left waiting, and
        /// false is returned.
        /// </summary>
        public override bool Load()
        {
            //动作在加载之前，需要先重置动作的状态
            ResetAllClipsInGame();

            Animation anim = GetParasitiferAnimation();
            if (null == anim)
            {
                mResOK = true;
                if (null != UEModel.Entity)
                {
                    UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded);
                }
                return false;
            }
            string cliptxt = string.Empty;

            // An entry is skipped when the Animation object's own name equals its play name
            // (split) or its first clip's name (non-split). It is also skipped when
            // IsAnimClipExist finds its clips already attached.
            for (int i = 0; i < ClipData.Count; ++i)
            {
                //当动作片的名字与实体动作名相同并且不为默认动作时
                if ( ClipData[i].IsClipNameValid(anim.name) )
                {
                    continue; 
                }
                cliptxt = ClipData[i].AnimName;
                //检测实体上是否已经存在了这个动作
                if (IsAnimClipExist(anim,ClipData[i]))
                {
                    continue;
                }
                // In bundle mode, an asset with no bundle name is skipped entirely. Outside bundle
                // mode it is still queued, with an empty bundle name.
                string bundlename = BelraVexRoot.ResMgr.GetBundleName(cliptxt);
                if (string.IsNullOrEmpty(bundlename) && BelraVexRoot.LoadFromBundle)
                {
                    continue;
                }
                this.mAnimBundleList.Add(bundlename);

                // A second entry with the same AnimName is logged and not requested again. This
                // keeps the request list unique, which the count comparison in IsLoaded depends
                // on.
                if ( !this.mLoadNameList.Contains(cliptxt) )
                {

                    this.mLoadNameList.Add(cliptxt);
                }
                else
                {
                    UELogMan.LogError("Load Anim of the same name: " + cliptxt, LoggerFile.LF_DEFAULT);
                }

            }

            // mResOK is set before any request goes out, so a callback that arrives during
            // LoadAllClips can already count as completion. With nothing to request, the entity is
            // notified directly, because no callback will ever come.
            mResOK = true;
            if (mLoadNameList.Count == 0)
            {
                //依然需要通知实体
                if (null != UEModel.Entity)
                {
                    UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded);
                }
            }
            else
            {
                LoadAllClips();
            }
            return true;
        }

        /// <summary>
        /// Queues clips the same way Load() does, but without the reset, the Animation lookup or
        /// the checks for default and existing clips. Every entry is requested unless bundle mode
        /// is on and it has no bundle name.
        /// </summary>
        protected void PreLoad()
        {
            string clipname = string.Empty;
            for (int i = 0; i < ClipData.Count; ++i)
            {
                clipname = ClipData[i].AnimName;
                string bundlename = BelraVexRoot.ResMgr.GetBundleName(clipname);
                if (string.IsNullOrEmpty(bundlename) && BelraVexRoot.LoadFromBundle)
                {
                    continue;
                }
                this.mAnimBundleList.Add(bundlename);

                if (!this.mLoadNameList.Contains(clipname))
                {

                    this.mLoadNameList.Add(clipname);
                }
                else
                {
                    UELogMan.
                        LogError("Load Anim of the same name: " + clipname, LoggerFile.LF_DEFAULT);
                }

            }
            mResOK = true;
            if (mLoadNameList.Count == 0)
            {
                //依然需要通知实体
                if (null != UEModel.Entity)
                {
                    UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded);
                }
            }
            else
            {
                LoadAllClips();
            }
        }

        /// <summary>
        /// Linear search by play name, the last '&amp;' segment of the path, using exact string
        /// comparison. Returns the first match, or null when there is none.
        /// </summary>
        internal UEModelAnimationData GetAnimDataByClipName(string clipname)
        {
            for (int i = 0; i < ClipData.Count; ++i)
            {
                if (ClipData[i].AnimDataClipName.Equals(clipname))
                {
                    return ClipData[i];
                }
            }
            return null;
        }

        
        /// <summary>
        /// Records the start time, then requests each queued name with the entity's priority and
        /// stay type, all routed to OnLoadAnimRes. UEModel.Entity must be non-null here, because
        /// its properties are read for every request.
        /// </summary>
        protected void LoadAllClips()
        {
            LoadTime = Time.realtimeSinceStartup;
            mAnimBundleList.Clear();    
            for (int i = 0; i < this.mLoadNameList.Count; ++i)
            {
                BelraVexRoot.ResMgr.GetAsset(mLoadNameList[i] , OnLoadAnimRes,UEModel.Entity.Priority, UEModel.Entity.StayType);
            }
        }

        /// <summary>
        /// A returned object that isn't an AnimationClip is stored as null but still counts toward
        /// completion. A repeat callback for a name already stored doesn't raise the count. The
        /// entity is notified whenever a callback leaves the counts equal. For example, with three
        /// names requested, the third distinct callback triggers the notification.
        /// </summary>
        private void OnLoadAnimRes(string name, object obj)
        {
            if (!mAnimDic.ContainsKey(name))
            {
                mAnimDic.Add(name, obj as AnimationClip);
            }
            
            if (!IsLoaded())
            {
                return;
            }

            //同点通知实体
            if (null != UEModel.Entity)
            {
                UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded);
            }
        }

        /// <summary>
        /// Fails when there is no Animation or skeleton. Otherwise it attaches every entry that has
        /// a non-empty AnimName and a non-null loaded clip. Entries without a loaded clip are
        /// skipped silently, and true is returned even if none were attached.
        /// </summary>
        private bool SetAnimDataState()
        {
            Animation anim = GetParasitiferAnimation();
            if (null == anim)
            {
                return false;
            }

            UEModelSkeleton sken = GetSkeleton();
            if (null == sken)
            {
                return false;
            }AnimationClip clip = null;
            for (int i = 0; i < ClipData.Count; i++)
            {
                UEModelAnimationData ca = ClipData[i];
                if (string.IsNullOrEmpty(ca.AnimName))
                {
                    continue;
                }
                // TryGetValue sets clip to null on a miss, so a clip found for an earlier entry is
                // never reused.
                mAnimDic.TryGetValue(ca.AnimName,out clip);
                if (null == clip)
                {
                    continue;
                }
                SetAnimationClip(anim, clip, ca, sken);
            }
            return true;
        }

        /// <summary>
        /// Any null argument logs an error and returns. A non-split entry needs at least one clip
        /// entry, and a split entry needs two, or the index access throws. In the non-split case
        /// nothing is added when the name is empty or already on the Animation. The split branch
        /// adds under both names without that existence check and also applies each half's mix
        /// transform.
        /// </summary>
        internal void SetAnimationClip(Animation anim, AnimationClip clip, UEModelAnimationData clipdata, UEModelSkeleton sken)
        {
            if (null == anim || null == clip || null == clipdata || null == sken)
            {
                UELogMan.LogError("SetAnimationState error  of name ", LoggerFile.LF_DEFAULT);
                return;
            }

            UEModelAnimationClipData animclip = null;
            UEModelAnimationClipData animclip2 = null;
            if (!clipdata.IsSplitAnim)
            {
                animclip = clipdata.AnimList[0];
                if (string.IsNullOrEmpty(animclip.ClipName))
                {
                    return;
                }
                AnimationClip exist = anim.GetClip(animclip.ClipName);
                if (null != exist)
                {
                    return;
                }
                anim.AddClip(clip, animclip.ClipName);
                // The enable toggle is the same one SetAnimationStateInfo performs after AddClip,
                // and it is done before the new state is read.
                anim.enabled = false;
                anim.enabled = true;
                AnimationState state = anim[animclip.ClipName];
                state.layer = (int)animclip.ActionLayer;
                state.weight = animclip.Weight;
            }
            else
            {
                //必须是2个数据
                animclip = clipdata.AnimList[0];
                animclip2 = clipdata.AnimList[1];

                if (string.IsNullOrEmpty(animclip.ClipName) || string.IsNullOrEmpty(animclip2.ClipName))
                {
                    return;
                }
                anim.AddClip(clip, animclip.ClipName);
                anim.AddClip(clip, animclip2.ClipName);

                anim.enabled = false;
                anim.enabled = true;

                AnimationState state = anim[animclip.ClipName];
                state.layer = (int)animclip.ActionLayer;
                state.weight = animclip.Weight;
                // Each half gets its own mix transform through the skeleton, even when its mix
                // type is None.
                sken.SetAnimMixTransform(state, animclip.GetMixType());


                state = anim[animclip2.ClipName];
                state.layer = (int)animclip2.ActionLayer;
                state.weight = animclip2.Weight;
                sken.SetAnimMixTransform(state, animclip2.GetMixType());
            }
        }

        

        /// <summary>
        /// Returns true when the entry needs no loading, and an empty clip name counts as present.
        /// A split entry counts as present only when both names are found. For example, a present
        /// up-mix half with a missing down-mix half gives false, so Load queues the asset.
        /// </summary>
        internal bool IsAnimClipExist(Animation anim, UEModelAnimationData data)
        {
            UEModelAnimationClipData animclip = null;
            UEModelAnimationClipData animclip2 = null;
            if (!data.IsSplitAnim)
            {
                animclip = data.AnimList[0];
                if (string.IsNullOrEmpty(animclip.ClipName))
                {
                    return true;
                }
                AnimationClip exist = anim.GetClip(animclip.ClipName);
                if (null != exist)
                {
                    return true;
                }
                return false;
            }

            animclip = data.AnimList[0];
            animclip2 = data.AnimList[1];

            if (string.IsNullOrEmpty(animclip.ClipName) || string.IsNullOrEmpty(animclip2.ClipName))
            {
                return true;
            }
            bool ok = true;
            AnimationClip clip = anim.GetClip(animclip.ClipName);
            if (null == clip)
            {
                ok = false;
            }

            clip = anim.GetClip(animclip2.ClipName);
            if (null == clip)
            {
                ok = false;
            }
            return ok;
        }


        /// <summary>
        /// 检查资源是否加载完毕
        /// </summary>
        /// <returns></returns>
        public override bool IsLoaded()
        {
            // Loading is complete when mResOK is set and every requested name has a dictionary
            // entry. With zero requests this is true as soon as mResOK is set, and before Load()
            // sets mResOK no number of callbacks can make it true.
            if (!mResOK)
            {
                return false;
            }
            return (mAnimDic.Count == mLoadNameList.Count);
        }

        /// <summary>
        /// Runs the base first, then releases loaded animation resources, clears the ready flag and
        /// empties ClipData. A Save after this writes a count of 0.
        /// </summary>
        internal override void Destroy(bool delobj = true)
        {
            base.Destroy(delobj);
            //清除动作资源加载后群建的Track
            DestroyLoadedAnims();
            mResOK = false;
            mClipData.Clear();
        }

        /// <summary>
        /// First removes OnLoadAnimRes for every requested name, so late callbacks can't refill the
        /// dictionary. Then it releases each delivered asset by name. A name that was requested but
        /// never delivered has its callback removed but gets no ReleaseAsset call.
        /// </summary>
        protected void DestroyLoadedAnims()
        {
            for (int i = 0; i < this.mLoadNameList.Count; ++i)
            {
                BelraVexRoot.ResMgr.ReleaseAssetCallback(mLoadNameList[i], OnLoadAnimRes);
            }
            mLoadNameList.Clear();
            var enumerator = mAnimDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                BelraVexRoot.ResMgr.ReleaseAsset(enumerator.Current.Key, false);
            }
            mAnimDic.Clear();
        }

        /// <summary>
        /// Clears only the load bookkeeping. Unlike DestroyLoadedAnims, it removes no callbacks,
        /// releases no assets and keeps ClipData.
        /// </summary>
        public void ResetAllClipsInGame()
        {
            this.mAnimDic.Clear();
            this.mAnimBundleList.Clear();
            this.mLoadNameList.Clear();
            this.mCatchForDestroy.Clear();
            mResOK = false;
        }

        /// <summary>
        /// Goes through mOwner and returns null when the owner isn't a UEModel or has no Skeleton.
        /// </summary>
        internal Animation GetParasitiferAnimation()
        {
            UEModel parasitifer = mOwner as UEModel;
            if (null != parasitifer && null != parasitifer.Skeleton)
            {
                return parasitifer.Skeleton.GetSkeletonAnimation();
            }
            return null;
        }

        /// <summary>
        /// Reads the UEModel property rather than mOwner, and returns null when there is no model
        /// or skeleton.
        /// </summary>
        internal UEModelSkeleton GetSkeleton()
        {
            if (null != UEModel && null != UEModel.Skeleton)
            {
                return UEModel.Skeleton;
            }
            return null;
        }

        /// <summary>
        /// Matches by play name and returns the layer of the first matching entry. Returns None
        /// when no entry matches.
        /// </summary>
        internal UEAnimationLayer GetAnimLayerByName(string animname)
        {
            for (int i = 0; i < this.mClipData.Count; ++i)
            {
                if (mClipData[i].AnimDataClipName == animname)
                {
                    return mClipData[i].GetAnimLayer();
                }
            }
            return UEAnimationLayer.None;
        }

        internal string GetModelPath()
        {
            if (null == UEModel)
            {
                return string.Empty;
            }
            return UEModel.GetModelPath();
        }
        #endregion

        #region       添加和删除pach
        /// <summary>
        /// 创建动作片段
        /// </summary>
        public void CreateAnimationData()
        {
            // The new entry gets one non-split clip entry with mix type None, empty names,
            // StandbyLayer, weight 1 and fade time 0.3, until a path is assigned.
            UEModelAnimationData animData = new UEModelAnimationData(this);
            animData.CreateClipData(false);
            this.ClipData.Add(animData);
        }
        #endregion

       }

    /// <summary>
    /// 模型播放的动作是可以分类的，他包含这3大类：
    /// 1.可以直接播放单个动作
    /// 2.多个动作可以用权重混合（上下身分离）
    /// 3.多个动作可以用混合身采样集合
    /// </summary>
    [UEDisplayName("模型动作片段数据")]
    public class UEModelAnimationClipData
    {

        public const string Format_AnimClipName = "AnimClipName: ";
        public const string Format_Layer = "AnimLayer: ";
        public const string Format_Weight = "AnimWeight: ";
        public const string Format_FadeTime = "AnimFadeTime: ";
        public const string Format_MixType = "AnimMixType: ";

        /// <summary>
        /// Holds the enum's zero member until it is set. CreateClipData and Load set it explicitly.
        /// </summary>
        protected UEActionMixType mMixType;
        protected string mAnimClipName = string.Empty;
        protected UEAnimationLayer mLayer = UEAnimationLayer.StandbyLayer;
        protected float mWeight = 1;
        protected float mFadeTime = 0.3f;
        protected UEModelAnimationData mParent;

        /// <summary>
        /// The parent is kept only so GetParent can return it.
        /// </summary>
        public UEModelAnimationClipData(UEModelAnimationData parent)
        {
            mParent = parent;
        }
        

        #region       属性
        /// <summary>
        /// 混合类型
        /// </summary>
        [UEPropertyShow(UEPropertyShowType.ReadOnly), UEDisplayName("融合类型")]
        public string MixType
        {
            get { return mMixType.ToString(); }
            // Enum.Parse is case-sensitive and throws on a name that isn't in UEActionMixType.
            // CreateClipData and loading of old versions go through this setter.
            set { mMixType = (UEActionMixType)Enum.Parse(typeof(UEActionMixType), value); }
        }

        /// <summary>
        /// 动作的层级,表现层或是逻辑层等等...
        /// </summary>
        [UEPropertyShow(UEPropertyShowType.ReadOnly)
        , UEEditorField(UEEditorFieldTypes.ModelSkinAnimClipLayer)
        , UEDisplayName("动作层级")]
        public string Layer
        {
            get { return mLayer.ToString(); }
            // Parsed the same way as MixType, so a string that isn't a UEAnimationLayer name
            // throws. Reading versions below 11 depends on it.
            set { mLayer = (UEAnimationLayer)Enum.Parse(typeof(UEAnimationLayer), value); }
        }

        /// <summary>
        /// 动作的权重
        /// </summary>
        [UEPropertyShow(UEPropertyShowType.AnimClipWeightSlider)]
        [UEDisplayName("权重")]
        public float Weight
        {
            get { return mWeight; }
            set
            {
                SetWeight(value);
            }
        }

        /// <summary>
        /// 该动作的淡出时间
        /// </summary>
        [UEPropertyShow(UEPropertyShowType.AnimClipSlider)]
        [UEDisplayName("淡入时间")]
        public float FadeTime
        {
            get { return mFadeTime; }
            set { mFadeTime = value; }
        }
        
        /// <summary>
        /// 动作播放的名字
        /// </summary>
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string ClipName
        {
            get { return mAnimClipName; }
            set { mAnimClipName = value; }
        }

        /// <summary>
        /// Exposes the enum itself; callers cast it to int to set an AnimationState layer.
        /// </summary>
        internal UEAnimationLayer ActionLayer
        {
            get { return this.mLayer; }
        }

        #endregion

        #region  方法

        internal UEActionMixType GetMixType()
        {
            return mMixType;
        }
        
        public UEModelAnimationData GetParent()
        {
            return this.mParent;
        }

        public void Clear()
        {
        }


        /// <summary>
        /// Values outside 0 to 1 are ignored and the previous weight is kept. For example, setting
        /// 1.5 on a default entry leaves the weight at 1.
        /// </summary>
        protected void SetWeight(float weight)
        {
            if (weight< 0 || weight > 1)
            {
                return;
            }
            mWeight = weight;
        }

        /// <summary>
        /// Copies every field except the parent. The weight passes through the range check, and the
        /// method always returns true.
        /// </summary>
        internal bool Clone(UEModelAnimationClipData data)
        {
            ClipName = data.ClipName;
            mLayer = data.mLayer;
            Weight = data.Weight;
            FadeTime = data.FadeTime;
            mMixType= data.mMixType;
 
            return true;
        }

        /// <summary>
        /// 动作序列化
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="version"></param>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (null == fs || null == fs.Reader)
                return false;
            // From version 4 the clip name is stored as is. Earlier files stored an '&' path, and
            // only its last segment is kept, so "Model&Anim&walk" gives "walk".
            if (version >= 4)
            {
                this.ClipName = EditSLBinary.LoadString(fs);
            }
            else
            {
                string clipname = EditSLBinary.LoadString(fs);
                string[] names = clipname.Split(new string[] { "&" }, StringSplitOptions.RemoveEmptyEntries);
                if (null != names)
                {
                    this.ClipName = names[names.Length - 1];
                }
            }
            // Version 12 and later store layer and mix type as Int32 and weight and fade time as
            // floats. Version 11 stores weight and fade time as Int32 converted by
            // UEMathUtil.ConvertToFloat. Older files store layer and mix type as enum names.
            if (version >= 12)
            {
                this.mLayer = (UEAnimationLayer)fs.Reader.ReadInt32();
                this.Weight = fs.Reader.ReadSingle();
                this.FadeTime = fs.Reader.ReadSingle();
                this.mMixType = (UEActionMixType)fs.Reader.ReadInt32();
            }
            else if (version == 11)
            {
                this.mLayer = (UEAnimationLayer)fs.Reader.ReadInt32();
                this.Weight = UEMathUtil.ConvertToFloat(fs.Reader.ReadInt32());
                this.FadeTime = UEMathUtil.ConvertToFloat(fs.Reader.ReadInt32());
                this.mMixType = (UEActionMixType)fs.Reader.ReadInt32();
            }
            else
            {
                this.Layer = EditSLBinary.LoadString(fs);
                this.Weight = fs.Reader.ReadSingle();
                this.FadeTime = fs.Reader.ReadSingle();
                this.MixType = EditSLBinary.LoadString(fs);
            }            
            return true;
        }

        /// <summary>
        /// Writes the version-12 layout on every call, so its output must be read back with version
        /// 12 or later.
        /// </summary>
        public bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
                return false;

            EditSLBinary.SaveString(fs, ClipName);
            fs.Writer.Write((int)this.mLayer);
            fs.Writer.Write(this.Weight);
            fs.Writer.Write(this.FadeTime);
            fs.Writer.Write((int)this.mMixType);
            return true;
        }

        /// <summary>
        /// Used when the clip is already on the Animation. It only syncs layer and weight, writing
        /// each one only when it differs, and leaves mix transforms as they are.
        /// </summary>
        public bool SetExistAnimState(Animation anim)
        {
            if (null == anim)
            {
                return false;
            }
            AnimationState animSate = anim[this.ClipName];
            if (animSate.layer != (int)ActionLayer)
            {
                animSate.layer = (int)ActionLayer;
            }
            if (animSate.weight != Weight)
            {
                animSate.weight = Weight;
            }
            return true;
        }

        /// <summary>
        /// Returns false on any null argument. Unlike SetAnimationClip's split branch, the mix
        /// transform is applied here only when the mix type isn't None.
        /// </summary>
        public bool SetAnimationStateInfo(Animation anim, AnimationClip clip, UEModelSkeleton sken)
        {
            if (null == anim || null == clip || null == sken)
            {
                return false;
            }
            anim.AddClip(clip, this.ClipName);
            //这一步是为防止动作错乱
            anim.enabled = false;
            anim.enabled = true;
            AnimationState animSate = anim[this.ClipName];
            animSate.layer = (int)ActionLayer;
            animSate.weight = this.Weight;
            if (mMixType != UEActionMixType.None)
            {
                sken.SetAnimMixTransform(animSate, this.mMixType);
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Describes one named animation. It holds a resource path, a play name taken from the path's
    /// last '&amp;' segment, and one clip entry (non-split) or an up-mix and down-mix pair (split).
    /// </summary>
    [UEDisplayName("模型动作数据")]
    public class UEModelAnimationData
    {
        public const string Format_AnimName = "AnimName: ";
        public const string Format_IsSplitAnim = "IsSplitAnim: ";
        public const string Format_ChildCount = "ChildCount: ";
        protected bool mIsSplitAnim = false;
        protected string mAnimName = string.Empty;
        protected string mAnimDataClipName =string.Empty; //动作播放的名字
        protected float mAnimLength ;//动作的长度
        protected UEModelAnimation mParent;

        /// <summary>
        /// Index 0 is the only clip or the up-mix half, and index 1 is the down-mix half, in the
        /// order CreateClipData builds them.
        /// </summary>
        private List<UEModelAnimationClipData> mAnimList = new List<UEModelAnimationClipData>();

        public UEModelAnimationData(UEModelAnimation parent)
        {
            mParent = parent;
        }

        #region       属性
        /// <summary>
        /// 属于哪个动作的层级
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEModelAnimation Parent
        {
            get { return mParent; }
        }

        /// <summary>
        /// 动作名字
        /// </summary>
        [UEPropertyShow(UEPropertyShowType.ReadOnly), UEDisplayName("动作名字"),
        UEEditorField(UEEditorFieldTypes.NameOfObject)]
        public string AnimName
        {
            get { return mAnimName; }
            set {
                // Goes through SetPathName, which also updates the play name, the editor length
                // and the clip names. Null or empty values are ignored entirely.
                SetPathName(value);
            }
        }

        /// <summary>
        /// 动作的播放长度
        /// </summary>
        [UEPropertyShow(UEPropertyShowType.ReadOnly)
        , UEDisplayName("动作长度")]
        public float AnimLength
        {
            get { return mAnimLength; }
            set { mAnimLength = value; }
        }        

        /// <summary>
        /// 生成带有上下身分界的动作片
        /// </summary>
        [UEDisplayName("是否上下身分离")]
        public bool IsSplitAnim
        {
            get { return mIsSplitAnim; }
            set {
                // Changing the flag rebuilds AnimList from scratch, losing layer, weight and fade
                // settings, and then renames the clips from the current path. Setting the same
                // value does nothing.
                if (value != mIsSplitAnim)
                {
                    this.mIsSplitAnim = value;
                    this.CreateClipData(mIsSplitAnim);
                    SetPathName(this.mAnimName);
                }
            }
        }

        /// <summary>
        /// 动作依附的实体播放的名字
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public string AnimDataClipName
        {
            // Set only through SetAnimClipName, Load or Clone.
            get { return mAnimDataClipName; }
        }

        /// <summary>
        /// 动作分类,主要是可以分层播放和分段混合
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.HasChildren), UEDisplayName("动作片段列表")]
        public List<UEModelAnimationClipData> AnimList
        {
            get { return mAnimList; }
            set { mAnimList = value; }
        }
        #endregion


        /// <summary>
        /// For a split entry this is the layer of the last UpMix half, or None if there is no UpMix
        /// half. For a non-split entry it is the highest layer in enum order, starting from None.
        /// </summary>
        internal UEAnimationLayer GetAnimLayer()
        {
            UEAnimationLayer layer = UEAnimationLayer.None;
            if (IsSplitAnim)
            {
                for (int i = 0; i < mAnimList.Count; ++i)
                {
                    //要查找另一部分分片的图层
                    if (mAnimList[i].GetMixType() == UEActionMixType.UpMix )
                    {
                        layer = this.mAnimList[i].ActionLayer;
                    }
                }
            }
            else
            {
                for (int i = 0; i < mAnimList.Count; ++i)
                {
                    //要查找另一部分分片的图层
                    if (layer < mAnimList[i].ActionLayer)
                    {
                        layer = this.mAnimList[i].ActionLayer;
                    }

                }
            }
            return layer;
        }

        /// <summary>
        /// 设置动作数据的参数
        /// 这么设置是为了源动作资源便于跟进
        /// </summary>
        /// <returns></returns>
        public bool SetAnimDataState()
        {
            // Needs a non-empty AnimName, plus the parent's Animation and skeleton, and then
            // dispatches on the split flag.
            if (string.IsNullOrEmpty(this.AnimName))
            {
                return false;
            }
            Animation anim = this.mParent.GetParasitiferAnimation();
            if (null == anim)
            {
                return false;
            }

            UEModelSkeleton sken = mParent.GetSkeleton();
            if (null == sken)
            {
                return false;
            }
            if (this.mIsSplitAnim)
            {
                return SetSplitState(anim, sken);
            }            

            return SetNotSplitState(anim, sken);
        }
        
        /// <summary>
        /// When the Animation already has the first clip name, only layer and weight are synced.
        /// Otherwise the asset is fetched directly from ResMgrImp by the full AnimName and
        /// attached. Returns false for an empty list or a missing asset.
        /// </summary>
        private bool SetNotSplitState(Animation owneranim ,  UEModelSkeleton sken)
        {
            if(AnimList.Count==0)
            {
                return false;
            }
            
            //设定动作为单一动作时，数据结构中应该只包含一个动作
            AnimationClip clip = owneranim.GetClip(AnimList[0].ClipName);
            //如果3dmax导出来的动作和资源管理器的动作名一致
            if (clip == null)
            {
                clip = BelraVexRoot.ResMgrImp.GetAsset(AnimName) as AnimationClip;
                if (null == clip)
                {
                    return false;
                }
                return AnimList[0].SetAnimationStateInfo(owneranim, clip, sken);
            }

            //如果动作已存在则只设置其属性
            AnimList[0].SetExistAnimState(owneranim);
            return true;
        }

        /// <summary>
        /// Needs at least two entries. A missing asset or a failed attach clears bOK, but the loop
        /// continues, so the remaining halves are still applied.
        /// </summary>
        private bool SetSplitState(Animation owneranim , UEModelSkeleton sken)
        {
            if (AnimList.Count < 2)
            {
                return false;
            }

            bool bOK = true;

            for (int i = 0; i < AnimList.Count; i ++ )
            {
                AnimationClip clip = owneranim.GetClip(AnimList[i].ClipName);
                if (null == clip)
                {
                    string aniName = GetMixAnimName(AnimList[i].GetMixType());
                    clip = BelraVexRoot.ResMgrImp.GetAsset(aniName) as AnimationClip;
                    if (null == clip)
                    {
                        bOK = false;
                    }
                    else
                    {
                        bOK &= AnimList[i].SetAnimationStateInfo(owneranim, clip, sken);
                    }

                }
                else
                {
                    AnimList[i].SetExistAnimState(owneranim);
                }
            }

			return bOK;
        }

        /// <summary>
        /// Outside bundle mode both halves use the unchanged AnimName as the asset name. In bundle
        /// mode the suffix matching the mix type is appended, so a path ending in "run" with UpMix
        /// ends in "run_mixup". None adds nothing.
        /// </summary>
        private string GetMixAnimName(UEActionMixType type)
        {
            string animName = AnimName;
            if (!BelraVexRoot.LoadFromBundle)
                return animName;
            if (type == UEActionMixType.UpMix)
            {
                animName += "_mixup";
            }
            else if (type == UEActionMixType.DownMix)
            {
                animName += "_nixdown";
            }
            return animName;
        }

        /// <summary>
        /// 通过下拉框来制作分层和非分层动作
        /// </summary>
        /// <param name="issplit"></param>
        public void CreateClipData(bool issplit)
        {
            // Clears the list first, so any existing entries are discarded. It sets the split flag
            // directly, without going through IsSplitAnim. New entries have empty clip names until
            // SetPathName fills them.
            Clear();
            mIsSplitAnim = issplit;
            UEModelAnimationClipData childData = new UEModelAnimationClipData(this);
            if (!issplit)
            {
                childData.MixType = UEActionMixType.None.ToString();
                AnimList.Add(childData);
            }
            else
            {
                childData.MixType = UEActionMixType.UpMix.ToString();
                AnimList.Add(childData);
                childData = new UEModelAnimationClipData(this);
                childData.MixType = UEActionMixType.DownMix.ToString();
                AnimList.Add(childData);
            }
        }

        /// <summary>
        /// Copies the names and the flag directly, without SetPathName, so no length lookup
        /// happens, and mAnimLength isn't copied. Children are rebuilt parented to this entry, and
        /// the method always returns true.
        /// </summary>
        internal bool Clone(UEModelAnimationData data)
        {
            this.mAnimName = data.mAnimName;
            mAnimDataClipName = data.mAnimDataClipName;
            this.mIsSplitAnim = data.mIsSplitAnim;
            AnimList.Clear();
            for (int l = 0; l < data.AnimList.Count; l++)
            {
                UEModelAnimationClipData childData = new UEModelAnimationClipData(this);
                if(childData.Clone(data.AnimList[l]))
                {
                    AnimList.Add(childData);
                }
            }     
            return true;
        }

        /// <summary>
        /// 动作片段的读写
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="version"></param>
        public bool Load(UEBinaryFile fs, uint version)
        {
            // Version 11 and later store the play name. Older files derive it from the path with
            // SetAnimClipName. Every child is added whatever its Load returns, and the animation
            // length isn't stored, so it keeps its previous value.
            if (null == fs || null == fs.Reader)
                return false;
            this.mAnimName = EditSLBinary.LoadString(fs);

            if (version >= 11)
            {
                this.mAnimDataClipName = EditSLBinary.LoadString(fs);
            }
            else
            {

                this.SetAnimClipName(mAnimName);
            }
            this.mIsSplitAnim = fs.Reader.ReadBoolean();
            AnimList.Clear();
            int count = fs.Reader.ReadInt32();
            for (int l = 0; l < count; l++)
            {
                UEModelAnimationClipData childData = new UEModelAnimationClipData(this);
                childData.Load(fs, version);
                AnimList.Add(childData);
            }

            return true;
        }

        /// <summary>
        /// Derives the play name from AnimName again before writing, so a path with at least one
        /// segment always saves a matching play name. The layout is the one Load reads for version
        /// 11 and later.
        /// </summary>
        public bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
                return false;

            EditSLBinary.SaveString(fs, AnimName);
            this.SetAnimClipName(AnimName);
            EditSLBinary.SaveString(fs, this.mAnimDataClipName);
            fs.Writer.Write(IsSplitAnim);
            int count = AnimList.Count;
            fs.Writer.Write(count);

            for (int l = 0; l < count; l++)
            {
                AnimList[l].Save(fs);
            }

            return true;
        }

        /// <summary>
        /// For a split entry this compares against the play name. For a non-split entry it is true
        /// only when the list is non-empty and the first entry's ClipName equals the given name.
        /// </summary>
        internal bool IsClipNameValid(string clipname)
        {
            if (mIsSplitAnim)
            {
                return (clipname == mAnimDataClipName);
            }

            for (int i = 0; i < AnimList.Count; ++i)
            {
                if (AnimList[0].ClipName == clipname)
                {
                    return true;
                }
            }
            return false;
        }

        public void Clear()
        {
            AnimList.Clear();
        }

        public string GetAnimNamePath()
        {
            return mAnimName;
        }

        /// <summary>
        /// ai动作管理器里面才开放的接口,当然这样写是为了逻辑代码里面可以直接调用
        /// </summary>
        public void PlayAnim()
        {
            // Runs only in the editor and only with a parent. It plays by play name, and nothing
            // happens when the entity isn't a UEActorEntity.
            if (null==mParent || !BelraVexRoot.IsEditor )
            {
                return;
            }
            //设置现在的动作状态,当编辑器测试显示用才会调用
            //设置每一个动作的参数
            UEActorEntity entity = mParent.UEModel.Entity as UEActorEntity;
            if (null != entity)
            {
                UEAnimationParam param = new UEAnimationParam(this.mAnimDataClipName);
                entity.PlayActionAnimation(param);
            }
        }

        #region               编辑器
        /// <summary>
        /// Plain case-sensitive substring checks, so either prefix appearing anywhere in the path
        /// gives true.
        /// </summary>
        internal bool NeedRelativeName(string path)
        {
            if (path.Contains("Model&") || path.Contains("MapRes&"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the path and play name, refreshes the length in the editor, and then names the
        /// clips. A split entry needs two clip entries, and a play name of "run" gives "run_mixup"
        /// and "run_nixdown".
        /// </summary>
        protected void SetPathName(string pathname)
        {
            if (string.IsNullOrEmpty(pathname))
            {
                return;
            }
            SetAnimClipName(pathname);

            SetClipLength();

            if (AnimList.Count > 0)
            {
                if (!this.mIsSplitAnim)
                {
                    AnimList[0].ClipName = mAnimDataClipName;
                }
                else
                {
                    if (AnimList.Count > 1)
                    {
                        AnimList[0].ClipName = mAnimDataClipName + "_mixup";
                        AnimList[1].ClipName = mAnimDataClipName + "_nixdown";
                    }
                }
            }

            }

        /// <summary>
        /// Called by Load for old versions, by Save and by SetPathName. The path is stored even
        /// when it is empty.
        /// </summary>
        protected void SetAnimClipName(string pathname)
        {
            this.mAnimName = pathname;

            // The play name is the last '&' segment of the path, e.g. "MapRes&Anim&idle" gives
            // "idle". An empty path gives an empty array and leaves the play name as it was.
            string[] names = mAnimName.Split(new string[] { "&" }, StringSplitOptions.RemoveEmptyEntries);
            if (names.Length > 0)
            {
                this.mAnimDataClipName = names[names.Length - 1];
            }
        }

        /// <summary>
        /// Editor only. It loads the clip from resources by its path and copies its length, and a
        /// missing clip leaves the previous length.
        /// </summary>
        protected void SetClipLength()
        {
            if (!BelraVexRoot.IsEditor || null == mParent || null == BelraVexRoot.ResMgr)
            {
                return;
            }
            //编辑器制造路径
            AnimationClip otherclip = BelraVexRoot.ResMgr.GetObjectInResources(GetAnimNamePath()) as AnimationClip;
            if (null != otherclip)
            {
                mAnimLength = otherclip.length;
            }
        }

        #endregion
    }
}
