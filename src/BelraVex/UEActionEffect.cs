/*
 * Two action components spawn particle effects when an action bar reaches them. One ties an effect
 * to an actor at a named bind point, either parented to the actor or left in the scene at that
 * point's pose. The other places a free scene effect, using an offset and rotation worked out from
 * the actor or from the position recorded when the bar started. Both build an EffectParam in
 * BeginAction, hand it to the scene or the entity, and then set Enable to false so they fire once
 * per start; OnDestroy later releases that same EffectParam. Load and Save must read and write the
 * fields in the same order, and CloneData copies the editable fields from another instance of the
 * same class.
 */
namespace BelraVex {
    using System.Collections.Generic;
    using UnityEngine;


    [UEDisplayName("角色特效")]
    [UEActionTypeName(UEActionType.ActorEffect)]
    public class UEActionRoleEffect : UEActionComponent {
        public const string Format_EffectName     = "EffectName: ";
        public const string Format_BindPoint        = "BindPoint: ";
        public const string Format_DelByAction      = "DelByAction: ";
        public const string Format_AttachToActor    = "AttachToActor: ";
        public UEActionRoleEffect() :base(UEActionType.ActorEffect) {
        }

        [UEDisplayName("特效名字")]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        public string EffectName {
            get { return mEffectName; }
            set { mEffectName = value; }
        }

        [UEEditorField(UEEditorFieldTypes.BindPoint)]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("角色绑点名")]
        public string BindPoint {
            get { return mBindPoint; }
            set { mBindPoint = value; }
        }

        [UEDisplayName("是否跟随动作条消失")]
        public bool DestroyByAction {
            get { return mDestroyByAction; }
            set { mDestroyByAction = value; }
        }

        [UEDisplayName("是否跟随角色")]
        public bool AttachToActor {
            get { return mAttachToActor; }
            set { mAttachToActor = value; }
        }

        /// <summary>
        /// Returns false only when the base refuses to begin. When the action parameters turn
        /// effects off, the component disables itself without creating anything, so mEffectParam
        /// stays null and OnDestroy does nothing.
        /// </summary>
        internal override bool BeginAction() {
            if (!base.BeginAction()) {
                return false;
            }
            if (!EntityAct.Param.showeffect) {
                Enable = false;
                return true;
            }
            mEffectParam = new EffectParam();
            mEffectParam.Name = EffectName;
            mEffectParam.EffectLv = EntityAct.Param.effectlv;
            mEffectParam.StayType = Entity.StayType;
            // An effect that must vanish with the action is marked as not releasable on its own.
            // OnDestroy later passes the same flag to CanLeave.
            mEffectParam.CanRelease = !mDestroyByAction;
            // Not attached: the effect is placed once in world space at the bind point's current
            // pose and does not follow later movement. If the bind point is not found, the
            // EffectParam keeps its own default position and rotation.
            if (!AttachToActor) {
                Transform trans = Entity.GetBindPoint(BindPoint);
                if (null != trans) {
                    mEffectParam.Rotation = trans.rotation;
                    mEffectParam.Position = trans.position;
                }
                UEScene.AddSceneEffect(mEffectParam);
            }
            else {
                // Attached: only the bind point name is passed on, and the entity takes care of
                // the placement.
                mEffectParam.BindPoint = BindPoint;
                Entity.AddEffect(mEffectParam);
            }
            // Disabling after spawning makes the component fire once for each start of the action
            // bar.
            Enable = false;
            return true;
        }

        /// <summary>
        /// Copies only the four editable fields; the runtime mEffectParam is not taken from the
        /// source.
        /// </summary>
        internal override bool CloneData(UEActionComponent clone) {
            if (!base.CloneData(clone)) {
                return false;
            }

            EffectName = (clone as UEActionRoleEffect).EffectName;
            BindPoint = (clone as UEActionRoleEffect).BindPoint;
            DestroyByAction = (clone as UEActionRoleEffect).DestroyByAction;
            AttachToActor = (clone as UEActionRoleEffect).AttachToActor;

            return true;
            
        }

        internal override void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE) {
            BelraVexRoot.EffectMan.PreCacheEffect(mEffectName, priority, staytype);
        }

        /// <summary>
        /// Runs for each component when the bar stops, resets or is destroyed. It releases the
        /// effect created in BeginAction, if there is one.
        /// </summary>
        internal override void OnDestroy() {
            base.OnDestroy();
            if (mEffectParam == null) {
                return;
            }
            // A parameter whose Effect was never filled in is logged and then dropped.
            if (mEffectParam.Effect == null) {
                UELogMan.LogError("remove effect error: Effect is null" + mEffectName, LoggerFile.LF_DEFAULT);
            }
            else {
                // If CanLeave refuses for this flag, the effect is destroyed now. Otherwise it is
                // put back under the effect pool and its reference cleared, so this component
                // keeps no hold on it.
                if (!mEffectParam.CanLeave(mDestroyByAction)) {
                    mEffectParam.Destroy();
                }
                else {
                    mEffectParam.SetEffectParentToEffectPool();
                    mEffectParam.Effect = null;
                }
            }
            mEffectParam = null;
        }

        internal override void GetResAsset(HashSet<string> setRes) {
            // Empty names are skipped, so no empty key enters the resource set.
            if (mEffectName != string.Empty) {
                setRes.Add(mEffectName);
            }
        }

        /// <summary>
        /// Reports missing when no effect is named or when the resource lookup returns null.
        /// </summary>
        internal override bool HasMissing() {
            if (string.IsNullOrEmpty(mEffectName)) {
                return true;
            }
            UnityEngine.Object obj = BelraVexRoot.ResMgr.GetObjectInResources(mEffectName);
            return obj == null;
        }

        /// <summary>
        /// After the base data, reads two strings and then two booleans, in the order Save writes
        /// them. A change here needs the matching change in Save.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version) {
            if (fs == null || fs.Reader == null) {
                return false;
            }
            if (!base.Load(fs, version)) {
                return false;
            }
            EffectName = EditSLBinary.LoadString(fs);
            BindPoint = EditSLBinary.LoadString(fs);
            DestroyByAction = fs.Reader.ReadBoolean();
            AttachToActor = fs.Reader.ReadBoolean();
            return true;
        }

        public override bool Save(UEBinaryFile fs) {
            if (fs == null || fs.Writer == null) {
                return false;
            }
            if (!base.Save(fs)) {
                return false;
            }
            EditSLBinary.SaveString(fs, EffectName);
            EditSLBinary.SaveString(fs, BindPoint);
            fs.Writer.Write(DestroyByAction);
            fs.Writer.Write(AttachToActor);
            return true;
        }

        private EffectParam mEffectParam = null;

        private string mEffectName = string.Empty;
        /// <summary>
        /// Defaults for a fresh component: a bind point named "default", and an effect that is
        /// removed with the action and attached to the actor.
        /// </summary>
        private string mBindPoint = "default";
        private bool mDestroyByAction = true;
        private bool mAttachToActor = true;
    }

    [UEDisplayName("场景特效")]
    [UEActionTypeName(UEActionType.SceneEffect)]
    public class UEActionSceneEffect : UEActionComponent {
        public const string Format_EffectName = "EffectName: ";
        public const string Format_Offset     = "Offset: ";
        public const string Format_Rot        = "Rot: ";
        public const string Format_OffsetFollow = "OffsetFollow: ";
        public const string Format_RotFollow = "RotFollow: ";

        public UEActionSceneEffect()
            : base(UEActionType.SceneEffect) {
        }

        [UEDisplayName("特效名称")]
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string EffectName {
            get { return mEffectName; }
            set { mEffectName = value; }
        }

        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
        [UEDisplayName("如果选择跟随角色位移则用当前角色的矩阵计算输入的偏移量+当前位置，否则用输入的位移加当前位置")]
        public string OffsetFollowDesc {
            get;
            set;
        }

        [UEDisplayName("偏移")]
        public Vector3 Offset
        {
            get { return mOffSet; }
            set { mOffSet = value; }
        }
        [UEDisplayName("跟随角色位移")]
        public bool OffsetFollow {
            get { return mbOffsetFollow; }
            set { mbOffsetFollow = value; }
        }

        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
        [UEDisplayName("如果选择随角色旋转则用当前角色的旋转，否则用输入的旋转")]
        public string RotFollowDesc {
            get;
            set;
        }

        [UEDisplayName("旋转")]
        public Vector3 Rot
        {
            get { return mRot; }
            set { mRot = value; }
        }
        [UEDisplayName("跟随角色旋转")]
        public bool RotFollow {
            get { return mbRotFollow; }
            set { mbRotFollow = value; }
        }

        [UEDisplayName("贴地面，不跟随角色的位置")]
        public bool SetToGround {
            get;
            set;
        }


        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
        [UEDisplayName("如果开启下面的使用初始位置时，则上面的跟随旋转和跟随移动都无效")]
        public string UsingCastPosDesc
        {
            get;
            set;
        }

        [UEDisplayName("是否用开始时位置")]
        public bool UsingBeginCastPos
        {
            get;
            set;
        }
        /// <summary>
        /// Picks a position and a rotation, optionally snaps the height to the ground, then adds a
        /// scene effect and disables itself so it fires once.
        /// </summary>
        internal override bool BeginAction() {
            if (!base.BeginAction()) {
                return false;
            }       

            if (!EntityAct.Param.showeffect) {
                Enable = false;
                return true;
            }

            Vector3 pos = Vector3.zero;
            Quaternion rot = Quaternion.identity;

            // Using the cast position overrides both follow flags. The position is where the actor
            // stood when the bar started (set by RecordPosition on the action bar), the rotation
            // is Rot alone, and Offset is ignored.
            if (UsingBeginCastPos)
            {
                pos = EntityAct.BeginCastPos;
                rot = Quaternion.Euler(Rot);
            }
            else
            {
                UEEntity entity = Entity;
                Vector3 offset = Offset;
                // The offset is turned by the actor's rotation only. For example, an actor turned
                // 90 degrees about Y maps Offset (0,0,1) to (1,0,0) before it is added to the
                // actor position. Without follow, the offset is added along world axes.
                if (OffsetFollow) {
                    var matrix = Matrix4x4.TRS(Vector3.zero, entity.Rotation, new Vector3(1, 1, 1));
                    offset = matrix * offset;
                }
                pos = entity.Position + offset;
                if (RotFollow) {
                    // Rot is applied in the actor's frame, after the actor's own rotation.
                    rot = entity.Rotation * Quaternion.Euler(Rot);
                }
                else {
                    rot = Quaternion.Euler(Rot);
                }
            }
     
            // Ground snapping happens last, so it also applies to the cast-position branch; only y
            // changes.
            if (SetToGround) {
                pos.y = Entity.Scene.GetGroundHeight(pos);
            }
       
            mEffectParam = new EffectParam();
            mEffectParam.Name = EffectName;
            mEffectParam.EffectLv = EntityAct.Param.effectlv;
            mEffectParam.Rotation = rot;
            mEffectParam.Position = pos;
            mEffectParam.StayType = Entity.StayType;
            // The effect is not releasable on its own, and OnDestroy destroys it in every case.
            mEffectParam.CanRelease = false;            
            UEScene.AddSceneEffect(mEffectParam);
            
            Enable = false;
            return true;
        }

        /// <summary>
        /// Destroys the spawned effect when the component is torn down; nothing happens if none was
        /// created.
        /// </summary>
        internal override void OnDestroy() {
            base.OnDestroy();
            if (mEffectParam != null) {
                mEffectParam.Destroy();
                mEffectParam = null;
            }
        }

        internal override void GetResAsset(HashSet<string> setRes) {
            if (mEffectName != string.Empty) {
                setRes.Add(mEffectName);
            }
        }

        internal override void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE) {
            BelraVexRoot.EffectMan.PreCacheEffect(mEffectName, priority, staytype);
        }

        internal override bool HasMissing() {
            if (string.IsNullOrEmpty(mEffectName)) {
                return true;
            }
            UnityEngine.Object obj = BelraVexRoot.ResMgr.GetObjectInResources(mEffectName);
            return obj == null;
        }

        internal override bool CloneData(UEActionComponent clone) {
            if (!base.CloneData(clone)) {
                return false;
            }

            EffectName = (clone as UEActionSceneEffect).EffectName;
            Offset = (clone as UEActionSceneEffect).Offset;
            Rot = (clone as UEActionSceneEffect).Rot;
            OffsetFollow = (clone as UEActionSceneEffect).OffsetFollow;
            RotFollow = (clone as UEActionSceneEffect).RotFollow;
            SetToGround = (clone as UEActionSceneEffect).SetToGround;
            UsingBeginCastPos = (clone as UEActionSceneEffect).UsingBeginCastPos;
            return true;
        }

        /// <summary>
        /// Older files lack the later booleans. Versions up to 4 stop after RotFollow, versions 5
        /// to 8 add SetToGround, and versions above 8 also add UsingBeginCastPos. Fields that are
        /// not read keep their current values.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version) {
            if (fs == null || fs.Reader == null) {
                return false;
            }
            if (!base.Load(fs, version)) {
                return false;
            }
            EffectName = EditSLBinary.LoadString(fs);
            Offset = EditSLBinary.LoadVector3(fs);
            Rot = EditSLBinary.LoadVector3(fs);
            OffsetFollow = fs.Reader.ReadBoolean();
            RotFollow = fs.Reader.ReadBoolean();
            if (version > 4)
            {
                SetToGround = fs.Reader.ReadBoolean();
                if (version > 8)
                {
					UsingBeginCastPos = fs.Reader.ReadBoolean();
				}
            }

            return true;
        }

        /// <summary>
        /// Always writes the newest layout, including both later booleans, whatever version the
        /// data was loaded from.
        /// </summary>
        public override bool Save(UEBinaryFile fs) {
            if (fs == null || fs.Writer == null) {
                return false;
            }
            if (!base.Save(fs)) {
                return false;
            }
            EditSLBinary.SaveString(fs, EffectName);
            EditSLBinary.SaveVector3(fs, Offset);
            EditSLBinary.SaveVector3(fs, Rot);
            fs.Writer.Write(OffsetFollow);
            fs.Writer.Write(RotFollow);
            fs.Writer.Write(SetToGround);
            fs.Writer.Write(UsingBeginCastPos);
            return true;
        }

        private Vector3 mOffSet = Vector3.zero; //这个是相对角色的便宜    
        private Vector3 mRot = Vector3.zero;
        private bool mbRotFollow = false;
        private EffectParam mEffectParam = null;

        private string mEffectName = string.Empty;
        /// <summary>
        /// By default the offset follows the actor's rotation, while the effect's rotation does
        /// not.
        /// </summary>
        private bool mbOffsetFollow = true;
    }
}
