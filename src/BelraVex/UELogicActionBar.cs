/*
 * Runs one action bar, a timeline of action components built from UEEntityActionData for a model.
 * SetActionData creates the components. Start records the cast and target positions, works out the
 * bar's length, and starts and trigger-checks each component. Update then advances a local clock
 * by the frame delta and pushes it into every component each frame until that length is reached.
 * StopAction, Reset and OnDestroy tear the components down through DestroyActComponent; Reset
 * keeps the component list and the action data so Start can run the same bar again.
 */
namespace BelraVex {
    using System.Collections.Generic;
    using UnityEngine;

    //动作控制和状态
    public class UELogicActionBar : UEBaseComponent {
        private List<UEActionBase> mListComponent = new List<UEActionBase>();
        private UEEntityActionData mActData;
        private UEActionParam mParam;
        /// <summary>
        /// Seconds since Start. It advances only while the bar is enabled and not over.
        /// </summary>
        private float mLocalTime = 0;
        /// <summary>
        /// Bar length in seconds, set in Start; zero or less means the bar never ends on its own.
        /// </summary>
        private float mActionLifeCycleTime = 0;
        /// <summary>
        /// Scale for the configured length; zero means the length is not scaled.
        /// </summary>
        protected float mPercent = 0;
        protected bool mForceStop = false;

        public UELogicActionBar(UEActionParam param, UEModel model) {
            mParam = param;
            Owner = model;
        }

        /// <summary>
        /// Calls OnDestroy on each component. With onlyDestory set to true, the list is kept so
        /// that Reset and a later Start can reuse the same components.
        /// </summary>
        private void DestroyActComponent(bool onlyDestory = false) {
            for (int a = 0; a < mListComponent.Count; a++) {
                mListComponent[a].OnDestroy();
            }
            if (!onlyDestory) {
                mListComponent.Clear();
            }
        }

        internal void ChangeHanger() {
            for (int a = 0; a < mListComponent.Count; a++) {
                mListComponent[a].ChangeHanger();
            }
        }


        /// <summary>
        /// Asks every animation component to synchronise, without stopping at the first; returns
        /// true if any of them reports success.
        /// </summary>
        internal bool CheckAnim() {
            bool hasAnim = false;
            for (int a = 0; a < mListComponent.Count; a++) {
                UEAnimationAction anim = mListComponent[a] as UEAnimationAction;
                if (anim != null) {
                    if (anim.SynchronousMotion()) {
                        hasAnim = true;
                    }
                }
                else {
                }
            }
            return hasAnim;
        }

        /// <summary>
        /// Returns false when the entity has no animation component. Otherwise it returns the AND
        /// of all speed resets, which is true when the bar holds no animation data.
        /// </summary>
        internal bool ResetAnimSpeed(float speed) {
            var comp = Entity.GetComponent<UEEntityAnimationComponent>();
            if (comp == null) {
                return false;
            }
            bool result = true;
            for (int a = 0; a < mListComponent.Count; a++) {
                UEAnimationAction anim = mListComponent[a] as UEAnimationAction;
                if (anim != null) {
                    UEActionAnimationData data = anim.GetData<UEActionAnimationData>();
                    if (data != null) {
                        result &= comp.ResetActionAnimSpeed(data.Animation, speed);
                    }
                }
            }
            return result;
        }

        internal void StopAnim(string name) {
            var comp = Entity.GetComponent<UEEntityAnimationComponent>();
            if (comp == null) {
                return;
            }
            comp.StopActionAnimation(name);
        }

        //能否找到
        internal bool IsActionBar(string actname) {
            if (mActData == null) {
                return false;
            }
            return mActData.ActName.Equals(actname);
        }

        internal LOADPRIORITY GetPriority() {
            if (mActData == null) {
                return LOADPRIORITY.LOW;
            }
            return mActData.GetPriority(); ;
        }

        internal UEModel OwnerModel {
            get { return Owner as UEModel; }
        }

        internal UnityEngine.Vector3 BeginCastPos {
            get;
            set;
        }

        internal UnityEngine.Vector3 BeginTargetPos {
            get;
            set;
        }

        //动作文件编辑
        [UEEditorField(UEEditorFieldTypes.HasOneChild)]
        public UEEntityActionData ActionData {
            get { return mActData; }
            set {
                mActData = value;
            }
        }

        internal float Percent {
            get { return mPercent; }
            set { mPercent = value; }
        }

        internal float LocalTime {
            get { return mLocalTime; }
            set { mLocalTime = value; }
        }

        internal UEEntity Entity {
            get {
                if (Owner == null) {
                    return null;
                }
                return (Owner as UEModel).Entity;
            }
        }

        internal UEActionParam Param {
            get { return mParam; }
        }

        //是否是循环
        internal bool IsLoop()
        {
            if (mActData == null) {
                return false;
            }
            return mActData.IsLoop;
        }

        ///<summary>
        /// 是否被branch包含
        /// </summary>
        /// <returns>The branch.</returns>
        /// <param name="branch">Branch.</param>
        public bool IsBranch(int branch) {
            // With no data, the bar counts as belonging to any branch.
            if (mActData == null) {
                return true;
            }
            return mActData.IsBranch(branch);
        }

        //动作的本地时间
        public float GetActionLocalTime() {
            return mLocalTime;
        }
        //动作层
        internal UEACTIONLAYER ActionLayer {
            get { return mActData.ActionLayer; }
        }

        /// <summary>
        /// Appends one component per entry whose type CreateActionBase can build, in data order,
        /// and links each back to this bar; entries it cannot build are skipped. The existing list
        /// is not cleared here.
        /// </summary>
        internal bool SetActionData(UEEntityActionData data) {
            if (data == null) {
                return false;
            }
            mActData = data;
            for (int i = 0; i < data.LstData.Count; ++i) {
                UEActionBase actionbase = UEActionBase.CreateActionBase(data.LstData[i].ActionType);
                if (actionbase != null) {
                    actionbase.ActionBar = this;
                    actionbase.SetData(data.LstData[i]);
                    mListComponent.Add(actionbase);
                }
            }
            return true;
        }

        internal void StopAction() {
            DestroyActComponent(false);
            LifeOver = true;
        }

        internal override void OnDestroy() {
            base.OnDestroy();
            StopAction();
            ClearData();
        }

        internal override void Update() {
            base.Update();
            // Nothing advances until the entity's resources are loaded, the data is set, and the
            // bar is neither over nor paused, so paused time does not count.
            if (Entity == null || Entity.ResStatus != ResStatus.OK) {
                return;
            }
            if (mActData == null) {
                return;
            }

            //暂停
            if (LifeOver || !Enable) {
                return;
            }
            //每个动作条都分配本地时间，以防出现回溯时间
            mLocalTime = BelraVexRoot.RealTime.DeltaTime + mLocalTime;
            for (int i = 0; i < mListComponent.Count; ++i) {
                UEActionBase act = mListComponent[i];
                act.LocalTime = mLocalTime;
                act.Update();
            }

            if (!mActData.IsLoop)
            {
                // 非循环播放时，当超出播放时间后停止动作条循环旋转
                if (mActionLifeCycleTime > 0)
                {
                    // In the editor the components are torn down at once. At runtime only LifeOver
                    // is set, and the components remain until StopAction or OnDestroy.
                    if (mLocalTime >= mActionLifeCycleTime)
                    {
                        if (BelraVexRoot.IsEditor)
                        {
                            StopAction();
                        }
                        else
                        {
                            LifeOver = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ClearData wipes mActData, so the reference is saved first and put back. LifeOver is
        /// cleared so that Update runs again after the next Start.
        /// </summary>
        internal void Reset() {
            var data = mActData;
            DestroyActComponent(true);
            ClearData();
            mActData = data;
            LifeOver = false;
        }

        //开始动作条
        internal override void Start() {
            if (mActData == null) {
                return;
            }
            //动作记录位置
            RecordPosition();
            //取到的配置的动作长度
            mActionLifeCycleTime = UEActionDef.FixCorrectTime(mActData.LiftTime);
            //动作发起的时间
            mLocalTime = 0;
            // With no preset percent, a positive playTime in milliseconds replaces the length. For
            // example, playTime 2000 with a configured 1 s gives mPercent 2 and a length of 2 s. A
            // preset percent instead scales the configured length; for example, 0.5 turns 1 s into
            // 0.5 s.
            if (mPercent == 0) {
                //param为玩家调用，并用playtime强制指定动作播放的长度
                if (mParam.playTime > 0 && !UEMathUtil.FloatEqual(mActionLifeCycleTime, 0)) {
                    //如果播放时间超出配置的动作长度，是不是改变这个动作播放的percent
                    mPercent = mParam.playTime / mActionLifeCycleTime*0.001f;
                    //是不是改变动作配置中动作的长度
                    mActionLifeCycleTime = mParam.playTime*0.001f;//动作的播放截止时间
                }
            }
            else
            {
                mActionLifeCycleTime *= mPercent;
            }

            // Each component is restarted, given local time zero, and then runs CheckTrigger with
            // that time.
            for (int i = 0; i < mListComponent.Count; ++i) {
                mListComponent[i].Start();
                mListComponent[i].LocalTime = mLocalTime;
                mListComponent[i].CheckTrigger();
            }
            // The bar is marked alive only after its components have started, and then the owner's
            // action manager is told that the action changed.
            LifeOver = false;
            if (OwnerModel != null &&
                OwnerModel.ActionMan != null) {
                OwnerModel.ActionMan.OnActionChanged();
            }

        }

        //记录起始和目标的位置
        internal void RecordPosition() {
            // BeginCastPos is what scene effects read when they use the cast position. The target
            // position is updated only when a target id is set and that entity is found; otherwise
            // it keeps its previous value.
            BeginCastPos = Entity.Position;
            if (Param.targetentityid != 0) {
                var ent = BelraVexRoot.Scene.GetEntityByID(Param.targetentityid);
                if (ent != null) {
                    BeginTargetPos = ent.Position;
                }
            }
        }

        public List<string> GetAnimationClipPathNameList() {
            var comp = Entity.GetComponent<UEModel>();
            if (comp == null) {
                return null;
            }
            return comp.GetAnimationClipPathNameList();
        }

        public List<string> GetAnimationClipNameList() {
            var comp = Entity.GetComponent<UEModel>();
            if (comp == null) {
                return null;
            }
            return comp.GetAnimationClipList();
        }


        /// <summary>
        /// Stops at the first component that reports a missing resource.
        /// </summary>
        public bool HasMissing() {
            bool isMissing = false;
            for (int i = 0; i < mListComponent.Count; ++i) {
                if (mListComponent[i].HasMissing()) {
                    isMissing = true;
                    break;
                }
            }
            return isMissing;
        }

        public UEAnimationLayer GetHighestLayer() {
            UEAnimationLayer result = UEAnimationLayer.None;
            var actor = Entity as UEActorEntity;
            if (ActionData == null) {
                return result;
            }
            return ActionData.GetHighestLayer(Entity as UEActorEntity);
        }

        /// <summary>
        /// Editor-only pause toggle; the actor's animation is paused or resumed to match.
        /// </summary>
        public void SetEnable() {
            if (!BelraVexRoot.IsEditor) {
                return;
            }
            Enable = !Enable;
            (Entity as UEActorEntity).AnimationComp.PauseAnimation(!Enable);
        }

        /// <summary>
        /// Resets all per-run state, including the action data reference. Callers that want to keep
        /// the data must save it first, as Reset does.
        /// </summary>
        internal void ClearData() {
            mActData = null;
            mActionLifeCycleTime = 0;
            BeginCastPos = Vector3.zero;
            BeginTargetPos = Vector3.zero;
            LocalTime = 0;
            mForceStop = false;
            mPercent = 0;
        }

        //置动作帧数
        internal void SetLifeTimeByAnimName(float time)
        {
            // Editor only, and times of zero or less are ignored. The new length takes effect at
            // the next Start, which is where the bar length is read.
            if (!BelraVexRoot.IsEditor || mActData == null) {
                return;
            }
            if (0 >= time) {
                return;
            }
            mActData.LiftTime = time;
        }

        //根据动画名获取
        internal float GetAnimTimeByAnimName(string name) {
            // Returns the clip length in seconds, or 0 when the model, its animation data, the
            // resource manager or the clip is missing.
            var model = Owner as UEModel;
            if (model == null) {
                return 0;
            }
            var animData = model.GetAnimDataByClipName(name);
            if (animData == null) {
                return 0;
            }
            var resMan = BelraVexRoot.ResMgr;
            if (resMan == null) {
                return 0;
            }

            var clip = resMan.GetObjectInResources(animData.GetAnimNamePath()) as AnimationClip;
            if (null != clip) {
                return clip.length;
            }

            return 0;
        }

        //根据动画名称查找当前类型
        internal bool IsAnimLoopOfAnimName(string name) {
            var model = Owner as UEModel;
            if (model == null) {
                return false;
            }
            var animData = model.GetAnimDataByClipName(name);
            if (animData == null) {
                return false;
            }
            var resMan = BelraVexRoot.ResMgr;
            if (resMan == null) {
                return false;
            }

            var clip = resMan.GetObjectInResources(animData.GetAnimNamePath()) as AnimationClip;

            if (null != clip) {

                // Only WrapMode.Loop counts as looping; any other wrap mode, or a missing clip,
                // gives false.
                return (clip.wrapMode == WrapMode.Loop);
            }

            return false;
        }
    }
}
