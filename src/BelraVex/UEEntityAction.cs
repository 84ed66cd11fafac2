/*
 * Holds one action bar: a list of UEActionComponent entries plus settings for layer, life time,
 * looping, branch and priority. It reads and writes these in a binary layout and drives the
 * components during play. Start records positions, rescales the life time from the runtime param's
 * play time and starts each component. Update advances mLocalTime by real delta time, copies it
 * into every component and ends the action once it passes its life time. Stop destroys the
 * components and clears the list, while Reset only destroys them. mPercent links these calls: zero
 * tells Start to derive the speed factor from the param, and Stop and Reset set it back to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



namespace BelraVex
{
    public class UEEntityAction : UEBaseComponent
    {
        public const string Format_Version = "ActionVersion: ";
        public const string Format_ChildCount = "ChildCount: ";
        public const string Format_ActionName = "ActionName: ";
        public const string Format_LifeTime = "LifeTime: ";
        public const string Format_CompType = "CompType: ";
        public const string Format_Layer = "Layer: ";
        public const string Format_Loop = "Loop: ";

        protected int mVersion;             // 动作条版本
        private string mActName;            // 动作条名字
        private float mLifeTime = 3f;         // 动作持续时间
        private UEACTIONLAYER mLayer;       // 动作表现层次
        private Boolean mIsLoop;            // 动作是否无限循环
        /// <summary>
        /// A value of -1 matches every branch in IsBranch.
        /// </summary>
        private int mBranch;                // 动作分支系别
        private LOADPRIORITY mPriority = LOADPRIORITY.NORMAL;  // 动作的优先级，用来控制降低低优先级的动作，优先显示同层振幅动作

        // 动作条参数，运行时赋值
        private UEActionParam mParam;

        private List<UEActionComponent> mListComponent = new List<UEActionComponent>();

        /// <summary>
        /// Seconds since Start. Start, Reset and Stop set it to 0, and Update pushes it into each
        /// component before updating that component.
        /// </summary>
        private float mLocalTime;             // 动作条执行的时间
        /// <summary>
        /// When zero, Start derives it from the param's play time. When nonzero, Start multiplies
        /// the life time by it instead.
        /// </summary>
        protected float mPercent;            // 动作条动画播放倍速

        protected Boolean mForceStop;          // 强制关系动作条不触发

        /// <summary>
        /// The model becomes Owner, which OwnerModel and Entity read back.
        /// </summary>
        public UEEntityAction(UEActionParam param, UEModel model)
        {
            mParam = param;
            Owner = model;
        }

        internal UEActionParam Param
        {
            get { return mParam; }
        }

        /// <summary>
        /// Filled by RecordPosition during Start, and zeroed by Reset and Stop.
        /// </summary>
        internal Vector3 BeginCastPos
        {
            get;
            set;
        }

        internal Vector3 BeginTargetPos
        {
            get;
            set;
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("版本号")]
        public int Version
        {
            get { return mVersion; }
            set { mVersion = value; }
        }

        [UEDisplayName("动作条的名字")]
        public string ActName
        {
            get { return mActName; }
            set { mActName = value; }
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEEditorField(UEEditorFieldTypes.ActionLayer)]
        [UEDisplayName("动作逻辑层")]
        public string Layer
        {
            get { return mLayer.ToString(); }
            set
            {
                if (Enum.IsDefined(typeof(UEACTIONLAYER), value))
                {
                    mLayer = (UEACTIONLAYER)Enum.Parse(typeof(UEACTIONLAYER), value);
                }
            }
        }
        [UEDisplayName("持续时间")]
        public float LiftTime
        {
            get { return mLifeTime; }
            set { mLifeTime = value; }
        }

        [UEDisplayName("是否循环动作")]
        public Boolean IsLoop
        {
            get { return mIsLoop; }
            set { mIsLoop = value; }
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("系别")]
        [UEEditorField(UEEditorFieldTypes.ActionBranch)]
        public string Branch
        {
            get { return mBranch.ToString(); }
            set
            {
                mBranch = int.Parse(value);
            }
        }

        [UEDisplayName("优先级")]
        [UEEditorField(UEEditorFieldTypes.ActionPriority)]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string Priority
        {
            get { return mPriority.ToString(); }
            set
            {
                mPriority = (LOADPRIORITY)Enum.Parse(typeof(LOADPRIORITY), value);
            }
        }

        internal float Percent
        {
            get { return this.mPercent; }
            set { this.mPercent = value; }
        }

        internal float LocalTime
        {
            get { return mLocalTime; }
            set { mLocalTime = value; }
        }

        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
        [UEDisplayName("如果有2个及以上动作的时候一定要注意动作的协接时间，前一个动作的结束时间和下一个动作的开始播放时间的匹配问题")]
        public string Explain
        {
            get;
            set;
        }

        [UEEditorField(UEEditorFieldTypes.HasChildren)]
        public List<UEActionComponent> ListComponent
        {
            get { return mListComponent; }
            set { mListComponent = value; }
        }

        internal UEModel OwnerModel
        {
            get { return Owner as UEModel; }
        }

        internal UEACTIONLAYER ActionLayer
        {
            get { return mLayer; }
        }

        /// <summary>
        /// Returns null when there is no Owner; otherwise it goes through the owning UEModel.
        /// </summary>
        internal UEEntity Entity
        {
            get
            {
                if (Owner == null) return null;
                return (Owner as UEModel).Entity;
            }
        }

        internal LOADPRIORITY GetPriority()
        {
            return mPriority;
        }

        /// <summary>
        /// A value of -1 on either side is a wildcard. For example, with mBranch 2, asking for 3
        /// gives false, while asking for -1 or 2 gives true.
        /// </summary>
        public Boolean IsBranch(Int32 branch)
        {
            if (branch == -1) return true;
            if (mBranch == -1) return true;
            return branch == mBranch;
        }

        public float GetActionLocalTime()
        {
            return mLocalTime;
        }

        /// <summary>
        /// Sets the component's back-reference to this action before adding it to the list.
        /// </summary>
        public void AddActionComponent(UEActionComponent comp)
        {
            comp.EntityAct = this;
            this.ListComponent.Add(comp);
        }

        public UEActionComponent GetActionComponent(int nIndex)
        {
            return this.ListComponent[nIndex];
        }

        /// <summary>
        /// Returns the first component that is a T or derives from T, in list order, or null if
        /// there is none.
        /// </summary>
        internal T GetActionComponent<T>() where T : UEActionComponent
        {
            for (int i = 0; i < ListComponent.Count; i++)
            {
                UEActionComponent com = this.ListComponent[i];
                T comp = com as T;
                if (comp != null)
                {
                    return comp;
                }
            }
            return null;
        }

        public int GetComponentCount()
        {
            return this.ListComponent.Count;
        }

        public void DelComponent(int nIndex)
        {
            this.ListComponent.RemoveAt(nIndex);
        }

        /// <summary>
        /// The version argument is the file format version, not mVersion. Fields read are:
        /// mVersion, layer, name, life time, loop flag, then branch if version &gt; 5, priority if
        /// version &gt; 6, then a count followed by typed components. Fields absent in older
        /// formats keep their current values. The list is cleared first, so after a false return it
        /// holds only the components read before the failure.
        /// </summary>
        public Boolean Load(UEBinaryFile fs, UInt32 version)
        {
            if (fs == null || fs.Reader == null) return false;

            mListComponent.Clear();
            mVersion = fs.Reader.ReadInt32();

            // From format 11 on, the layer is stored as an int. Earlier files store its name,
            // which goes through the Layer setter, so an unknown name leaves the layer unchanged.
            if (version >= 11)
            {
                mLayer = (UEACTIONLAYER)fs.Reader.ReadInt32();
            }
            else
            {
                Layer = EditSLBinary.LoadString(fs);
            }

            ActName = EditSLBinary.LoadString(fs);

            mLifeTime = fs.Reader.ReadSingle();
            IsLoop = fs.Reader.ReadBoolean();
            if (version > 5)
            {
                mBranch = fs.Reader.ReadInt32();
            }
            if (version > 6)
            {
                mPriority = (LOADPRIORITY)fs.Reader.ReadInt32();
            }

            Int32 count = fs.Reader.ReadInt32();
            for (Int32 i = 0; i < count; i++)
            {
                UEActionType type = (UEActionType)fs.Reader.ReadInt32();
                // An unknown type or a component whose own Load fails stops the load. Its bytes
                // cannot be skipped, so the entries after it cannot be read at the right place.
                UEActionComponent comp = UEActionComponent.CreateActionComp(type);
                if (comp == null)
                {
                    return false;
                }
                // The back-reference is set before comp.Load runs, so the component is already
                // linked to this action while it loads.
                comp.EntityAct = this;
                if (!comp.Load(fs, version))
                {
                    return false;
                }
                this.ListComponent.Add(comp);
            }

            return true;
        }

        /// <summary>
        /// Always writes the newest layout: the layer as an int, plus branch and priority. Load
        /// reads this back in the same order only when given a format version of 11 or higher. The
        /// format version itself is not written here.
        /// </summary>
        public Boolean Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null) return false;

            fs.Writer.Write(mVersion);
            fs.Writer.Write((Int32)mLayer);
            EditSLBinary.SaveString(fs, ActName);
            fs.Writer.Write(mLifeTime);

            fs.Writer.Write(IsLoop);
            fs.Writer.Write(mBranch);
            fs.Writer.Write((Int32)mPriority);

            Int32 count = this.ListComponent.Count;
            fs.Writer.Write(count);
            for (Int32 i = 0; i < count; i++)
            {
                fs.Writer.Write((Int32)this.ListComponent[i].ActionType);
                this.ListComponent[i].Save(fs);
            }

            return true;
        }

        internal void StopAction()
        {
            mForceStop = true;
            this.Stop();
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            this.Stop();
        }

        /// <summary>
        /// Nothing advances until the entity exists and its resources report OK. After that, a
        /// finished or disabled action is skipped as well.
        /// </summary>
        internal override void Update()
        {
            base.Update();

            if (Entity == null || Entity.ResStatus != ResStatus.OK)
            {
                return;
            }

            // 动作播放完毕 寿命等于0的时候或者动作暂停 停止状态机的更新
            if (LifeOver || !Enable) return;

            // mLocalTime is summed from BelraVexRoot.RealTime.DeltaTime, and each component gets
            // this same value before its own Update.
            mLocalTime += BelraVexRoot.RealTime.DeltaTime;
            // 刷新动作
            for (int i = 0; i < this.mListComponent.Count; i++)
            {
                var comp = this.mListComponent[i];
                comp.LocalTime = this.mLocalTime;
                comp.Update();
            }

            // Looping actions, and those with a life time of 0 or less, never end here. In the
            // editor, Stop destroys and clears the components. Outside it, only LifeOver is set
            // and the component list is kept.
            if (!IsLoop && mLifeTime > 0f && this.mLocalTime >= mLifeTime)
            {
                if (BelraVexRoot.IsEditor)
                {
                    Stop();
                }
                else
                {
                    LifeOver = true;
                }
            }
        }

        /// <summary>
        /// DestroyActComponent(true) calls OnDestroy on every component but keeps the list, so the
        /// same action can be started again. Stop, by contrast, clears the list.
        /// </summary>
        internal void Reset()
        {
            DestroyActComponent(true);

            this.BeginCastPos = Vector3.zero;
            this.BeginTargetPos = Vector3.zero;
            this.LocalTime = 0f;
            this.LifeOver = false;
            this.mForceStop = false;
            this.mPercent = 0;
        }

        /// <summary>
        /// RecordPosition reads Entity.Position, so the entity must be set. Example: with a life
        /// time of 2 s and param.playTime of 1000, mPercent = 1000 / 2 * 0.001 = 0.5 and the life
        /// time becomes 1000 * 0.001 = 1 s. If mPercent was already 0.5, the life time of 2 becomes
        /// 1 instead.
        /// </summary>
        internal override void Start()
        {
            RecordPosition();
            mLifeTime = UEActionDef.FixCorrectTime(mLifeTime);

            mLocalTime = 0f;
            if (this.mPercent == 0f)
            {
                // The FloatEqual check keeps a zero life time out of the divisor.
                if (mParam.playTime > 0 && !UEMathUtil.FloatEqual(mLifeTime, 0f))
                {
                    mPercent = mParam.playTime / mLifeTime * 0.001f;
                    mLifeTime = mParam.playTime * 0.001f; /*倍速播放，减少生命周期时间*/
                }
            }
            else
            {
                mLifeTime *= mPercent;
            }

            // Each component is started, given LocalTime 0, and then has CheckTrigger called, all
            // before the action's first Update.
            for (int i = 0; i < this.mListComponent.Count; i++)
            {
                this.mListComponent[i].Start();
                this.mListComponent[i].LocalTime = this.mLocalTime;
                this.mListComponent[i].CheckTrigger();
            }
            LifeOver = false;
            // Notifies the owner's ActionMan only after LifeOver has been cleared.
            if (OwnerModel != null && OwnerModel.ActionMan != null)
            {
                OwnerModel.ActionMan.OnActionChanged();
            }
        }

        /// <summary>
        /// BeginTargetPos changes only when the target id is nonzero and the scene finds that
        /// entity. Otherwise it keeps its earlier value, which is zero after Reset or Stop.
        /// </summary>
        internal void RecordPosition()
        {
            BeginCastPos = Entity.Position;

            if (Param.targetentityid != 0)
            {
                UEEntity entity = BelraVexRoot.Scene.GetEntityByID(Param.targetentityid);
                if (entity != null)
                {
                    BeginTargetPos = entity.Position;
                }
            }
        }

        /// <summary>
        /// Clearing mPercent makes the next Start derive the speed factor from the param again.
        /// </summary>
        public void Stop()
        {
            DestroyActComponent();
            this.BeginCastPos = Vector3.zero;
            this.BeginTargetPos = Vector3.zero;
            this.LocalTime = 0f;
            this.mForceStop = false;
            this.mPercent = 0;

            LifeOver = true;
        }

        /// <summary>
        /// Returns true as soon as one component reports missing, and false for an empty list.
        /// </summary>
        public Boolean HasMissing()
        {
            Boolean missing = false;
            for (int i = 0; i < mListComponent.Count; i++)
            {
                if (mListComponent[i].HasMissing())
                {
                    missing = true;
                    break;
                }
            }

            return missing;
        }

        /// <summary>
        /// Compares UEAnimationLayer values with &lt;, so the result is the largest enum value
        /// among the animation components. It returns None when there is no actor, model or model
        /// animation.
        /// </summary>
        public UEAnimationLayer GetHighestLayer()
        {
            UEAnimationLayer highlayer = UEAnimationLayer.None;
            UEActorEntity actor = Entity as UEActorEntity;
            if (actor == null || actor.Model == null)
            {
                return highlayer;
            }

            UEModelAnimation animcom = actor.Model.ModelAnimation;
            if (animcom == null)
            {
                return highlayer;
            }

            for (int i = 0; i < mListComponent.Count; i++)
            {
                UEActionAnimation actanim = mListComponent[i] as UEActionAnimation;
                if (actanim != null)
                {
                    UEAnimationLayer animlayer = animcom.GetAnimLayerByName(actanim.Animation);
                    if (highlayer < animlayer)
                    {
                        highlayer = animlayer;
                    }
                }
            }

            return highlayer;
        }

        /// <summary>
        /// Editor only. Flips Enable, which Update checks, and pauses or resumes the actor's
        /// animation to match.
        /// </summary>
        public void SetEnable()
        {
            if (!BelraVexRoot.IsEditor) return;
            Enable = !Enable;
            (Entity as UEActorEntity).AnimationComp.PauseAnimation(!Enable);
        }

        /// <summary>
        /// Layer and Priority are copied through their string properties, as enum names. Components
        /// whose type cannot be created, or whose CloneData fails, are dropped without notice, and
        /// the method still returns true. The param, positions and times are not copied.
        /// </summary>
        public Boolean CloneData(UEEntityAction src)
        {
            mListComponent.Clear();
            mVersion = src.mVersion;
            ActName = src.ActName;
            mLifeTime = src.mLifeTime;
            Layer = src.Layer;
            IsLoop = src.IsLoop;
            mBranch = src.mBranch;
            Priority = src.Priority;

            for (int i = 0; i < src.ListComponent.Count; i++)
            {
                UEActionComponent comp = UEActionComponent.CreateActionComp(src.ListComponent[i].ActionType);
                if (comp != null)
                {
                    comp.EntityAct = this;
                    if (comp.CloneData(src.ListComponent[i]))
                    {
                        this.ListComponent.Add(comp);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The stay type is raised to at least the entity's StayType, compared as enum values,
        /// before being passed with the priority to every component.
        /// </summary>
        public void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            if (staytype < Entity.StayType)
            {
                staytype = Entity.StayType;
            }

            for (int i = 0; i < ListComponent.Count; i++)
            {
                ListComponent[i].PreLoad(priority, staytype);
            }
        }

        /// <summary>
        /// With onlyDestory true, each component's OnDestroy runs but the list is kept for reuse,
        /// as Reset needs.
        /// </summary>
        private void DestroyActComponent(Boolean onlyDestory = false)
        {
            for (int i = 0; i < ListComponent.Count; i++)
            {
                ListComponent[i].OnDestroy();
            }

            if (!onlyDestory)
            {
                ListComponent.Clear();
            }
        }

        internal void GetRes(HashSet<string> setRes)
        {
            for (int i = 0; i < ListComponent.Count; i++)
            {
                ListComponent[i].GetRes(setRes);
            }
        }

        internal void GetResAsset(HashSet<String> setRes)
        {
            for (int i = 0; i < ListComponent.Count; i++)
            {
                ListComponent[i].GetResAsset(setRes);
            }
        }

        internal void ChangeHanger()
        {
            for (int i = 0; i < ListComponent.Count; i++)
            {
                ListComponent[i].ChangeHanger();
            }
        }

        /// <summary>
        /// Calls SynchronousMotion on every animation component without stopping early, and returns
        /// true if any of them returned true.
        /// </summary>
        internal Boolean CheckAnim()
        {
            Boolean sync = false;
            for (int i = 0; i < ListComponent.Count; i++)
            {
                UEActionAnimation actanim = ListComponent[i] as UEActionAnimation;
                if (actanim != null)
                {
                    if (actanim.SynchronousMotion())
                    {
                        sync = true;
                    }
                }
            }

            return sync;
        }

        /// <summary>
        /// The &amp;= keeps going through every animation component. The result is false if any
        /// reset fails, and also when the entity has no animation component.
        /// </summary>
        internal Boolean ResetAnimSpeed(float speed)
        {
            UEEntityAnimationComponent animcomp = Entity.GetComponent<UEEntityAnimationComponent>();
            if (animcomp == null)
            {
                return false;
            }

            Boolean ret = true;
            for (int i = 0; i < ListComponent.Count; i++)
            {
                UEActionAnimation actanim = ListComponent[i] as UEActionAnimation;
                if (actanim != null)
                {
                    ret &= animcomp.ResetActionAnimSpeed(actanim.Animation, speed);
                }
            }

            return ret;
        }

        internal void StopAnim(string name)
        {
            UEEntityAnimationComponent animcomp = Entity.GetComponent<UEEntityAnimationComponent>();
            if (animcomp == null)
            {
                return;
            }

            animcomp.StopActionAnimation(name);
        }

        public List<string> GetAnimationClipPathNameList()
        {
            UEModel modelcomp = Entity.GetComponent<UEModel>();
            if (modelcomp == null)
            {
                return null;
            }

            return modelcomp.GetAnimationClipPathNameList();
        }

        public List<string> GetAnimationClipNameList()
        {
            UEModel modelcomp = Entity.GetComponent<UEModel>();
            if (modelcomp == null)
            {
                return null;
            }

            return modelcomp.GetAnimationClipList();
        }

        /// <summary>
        /// Editor only. A time of 0 or less is ignored.
        /// </summary>
        internal void SetLifeTimeByAnimName(float time)
        {
            if (!BelraVexRoot.IsEditor) return;
            if (time <= 0)
            {
                return;
            }

            mLifeTime = time;
        }

        /// <summary>
        /// Returns the clip length in seconds, or 0 when the model, the animation data, the
        /// resource manager or the clip is missing.
        /// </summary>
        internal float GetAnimTimeByAnimName(string name)
        {
            UEModel model = Owner as UEModel;
            if (model == null)
            {
                return 0;
            }

            UEModelAnimationData anim = model.GetAnimDataByClipName(name);
            if (anim == null)
            {
                return 0;
            }

            UEResourceMan resman = BelraVexRoot.ResMgr;
            if (resman == null)
            {
                return 0;
            }

            AnimationClip clip = resman.GetObjectInResources(anim.GetAnimNamePath()) as AnimationClip;
            if (null != clip)
            {
                return clip.length;
            }

            return 0;
        }

        /// <summary>
        /// True only when the loaded clip's wrapMode is exactly WrapMode.Loop.
        /// </summary>
        internal Boolean IsAnimLoopOfAnimName(string name)
        {
            UEModel model = Owner as UEModel;
            if (model == null)
            {
                return false;
            }

            UEModelAnimationData anim = model.GetAnimDataByClipName(name);
            if (anim == null)
            {
                return false;
            }

            UEResourceMan resman = BelraVexRoot.ResMgr;
            if (resman == null)
            {
                return false;
            }

            AnimationClip clip = resman.GetObjectInResources(anim.GetAnimNamePath()) as AnimationClip;
            if (null != clip)
            {
                return WrapMode.Loop == clip.wrapMode;
            }

            return false;
        }

        /// <summary>
        /// Higher priorities sort first; equal priorities compare as 0.
        /// </summary>
        public static Int32 SortByPriority(UEEntityAction left, UEEntityAction right)
        {
            if (left.mPriority == right.mPriority) return 0;
            if (left.mPriority > right.mPriority) return -1;
            return 1;
        }
    }
}
