/*
 * Defines the editable timeline action records and their binary layout. UEActionData holds the
 * trigger time and the action type, and CreateActionData maps a type to a new concrete record.
 * Each subclass's Load calls base.Load first, so the trigger time is read before the subclass
 * reads its own fields in a fixed order, and each Save writes them back in the same order. The
 * attributes on each property control how the editor labels and shows it. Reading and writing must
 * stay in step field by field, or every value after the first mismatch shifts.
 */
namespace BelraVex
{
    using UnityEngine;

    /// <summary>
    /// Animation action: only the animation name and its time are stored after the trigger time,
    /// while DynTime and IsLoop live in memory only.
    /// </summary>
    public class UEActionAnimationData : UEActionData
    {
        protected float mAnimTime;
        protected string mAnim1 = string.Empty;
        /// <summary>
        /// Not read or written by Load/Save, so it resets to false each time a record is created.
        /// </summary>
        protected bool mDynTime;
        protected bool mIsLoop;

        public UEActionAnimationData() : base(UEActionType.AnimationQueue)
        {
        }

        [UEDisplayName("动作名"), UEEditorField(UEEditorFieldTypes.ActionAnimation), UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string Animation
        {
            get
            {
                return this.mAnim1;
            }
            set
            {
                this.mAnim1 = value;
            }
        }

        [UEDisplayName("动作时间"), UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public float AnimTime
        {
            get
            {
                return this.mAnimTime;
            }
            set
            {
                this.mAnimTime = value;
            }
        }

        [UEDisplayName("是否同步动作条时间")]
        public bool DynTime
        {
            get
            {
                return this.mDynTime;
            }
            set
            {
                this.mDynTime = value;
            }
        }

        /// <summary>
        /// Exposed as a string for the editor, backed by a bool field.
        /// </summary>
        [UEPropertyShow(UEPropertyShowType.ReadOnly), UEDisplayName("动作资源是否循环")]
        public string IsLoop
        {
            get
            {
                // bool.ToString yields "True" or "False".
                return this.mIsLoop.ToString();
            }
            set
            {
                // bool.Parse accepts only true/false text (case-insensitive, surrounding
                // whitespace allowed), so any other value throws FormatException and null throws
                // ArgumentNullException.
                this.mIsLoop = bool.Parse(value);
            }
        }

        /// <summary>
        /// Reads, in order: trigger time (base), animation name, animation time, and returns false
        /// if the stream or reader is missing or the base read fails.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if ((fs == null) || (fs.Reader == null))
            {
                return false;
            }
            if (!base.Load(fs, version))
            {
                return false;
            }
            this.Animation = EditSLBinary.LoadString(fs);
            // Version 11 files store the time as an int32 that UEMathUtil.ConvertToFloat turns
            // into a float, and every other version stores a plain single, which is also what Save
            // writes.
            if (version == 11)
            {
                this.AnimTime = UEMathUtil.ConvertToFloat(fs.Reader.ReadInt32());
            }
            else
            {
                this.AnimTime = fs.Reader.ReadSingle();
            }
            return true;
        }

        /// <summary>
        /// Writes trigger time, name and a single-precision time, the layout that Load reads for
        /// any version other than 11.
        /// </summary>
        public override bool Save(UEBinaryFile fs)
        {
            if ((fs == null) || (fs.Writer == null))
            {
                return false;
            }
            if (!base.Save(fs))
            {
                return false;
            }
            EditSLBinary.SaveString(fs, this.Animation);
            fs.Writer.Write(this.AnimTime);
            return true;
        }
    }

    /// <summary>
    /// Attachment visibility action, stored as two booleans after the trigger time and both true by
    /// default.
    /// </summary>
    public class UEActionAttachHideData : UEActionData
    {
        protected bool mRecover = true;
        protected bool mHide = true;

        public UEActionAttachHideData() : base(UEActionType.AttachVisible)
        {
        }

        [UEDisplayName("是否隐藏挂件")]
        public bool Hide
        {
            get
            {
                return this.mHide;
            }
            set
            {
                this.mHide = value;
            }
        }

        [UEDisplayName("是否结束时恢复隐藏的挂件")]
        public bool Recover
        {
            get
            {
                return this.mRecover;
            }
            set
            {
                this.mRecover = value;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if ((fs == null) || (fs.Reader == null))
            {
                return false;
            }
            if (!base.Load(fs, version))
            {
                return false;
            }
            // Hide is read before Recover, the same order Save writes them in.
            this.mHide = fs.Reader.ReadBoolean();
            this.mRecover = fs.Reader.ReadBoolean();
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if ((fs == null) || (fs.Writer == null))
            {
                return false;
            }
            if (!base.Save(fs))
            {
                return false;
            }
            fs.Writer.Write(this.mHide);
            fs.Writer.Write(this.mRecover);
            return true;
        }
    }

    /// <summary>
    /// Attach-homing action with default hanger and node names used when a record is created rather
    /// than loaded.
    /// </summary>
    public class UEActionAttachHomingData : UEActionData
    {
        protected string mAttachName = "RightHand";
        protected string mAttachNode = "CC_Weapon";
        protected string mAttachedNode = "HH_RightHandWeapon";
        /// <summary>
        /// Not read or written by Load/Save.
        /// </summary>
        protected bool mCanChangeHanger;

        public UEActionAttachHomingData() : base(UEActionType.AttachHoming)
        {
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly), UEEditorField(UEEditorFieldTypes.AttachHanger), UEDisplayName("挂件名称")]
        public string AttachName
        {
            get
            {
                return this.mAttachName;
            }
            set
            {
                this.mAttachName = value;
            }
        }

        [UEDisplayName("CC挂点名称")]
        public string AttachNode
        {
            get
            {
                return this.mAttachNode;
            }
            set
            {
                this.mAttachNode = value;
            }
        }

        [UEDisplayName("HH挂点名称")]
        public string AttachedNode
        {
            get
            {
                return this.mAttachedNode;
            }
            set
            {
                this.mAttachedNode = value;
            }
        }

        /// <summary>
        /// Reads trigger time, then AttachName, AttachedNode and AttachNode, so on disk the HH node
        /// comes before the CC node even though the properties are declared the other way round.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if ((fs == null) || (fs.Reader == null))
            {
                return false;
            }
            if (!base.Load(fs, version))
            {
                return false;
            }
            this.AttachName = EditSLBinary.LoadString(fs);
            this.AttachedNode = EditSLBinary.LoadString(fs);
            this.AttachNode = EditSLBinary.LoadString(fs);
            return true;
        }

        /// <summary>
        /// Mirrors Load's order: AttachName, AttachedNode, AttachNode.
        /// </summary>
        public override bool Save(UEBinaryFile fs)
        {
            if ((fs == null) || (fs.Writer == null))
            {
                return false;
            }
            if (!base.Save(fs))
            {
                return false;
            }
            EditSLBinary.SaveString(fs, this.AttachName);
            EditSLBinary.SaveString(fs, this.AttachedNode);
            EditSLBinary.SaveString(fs, this.AttachNode);
            return true;
        }
    }

    /// <summary>
    /// Surround action with the same three-string layout as the homing action; it differs in its
    /// action type and its default AttachedNode.
    /// </summary>
    public class UEActionAttachSurroundData : UEActionData
    {
        protected string mAttachName = "RightHand";
        protected string mAttachNode = "CC_Weapon";
        protected string mAttachedNode = "HH_FuKong004";
        protected bool mCanChangeHanger;

        public UEActionAttachSurroundData() : base(UEActionType.AttachSurround)
        {
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly), UEEditorField(UEEditorFieldTypes.AttachHanger), UEDisplayName("挂件名称")]
        public string AttachName
        {
            get
            {
                return this.mAttachName;
            }
            set
            {
                this.mAttachName = value;
            }
        }

        [UEDisplayName("CC挂点名称")]
        public string AttachNode
        {
            get
            {
                return this.mAttachNode;
            }
            set
            {
                this.mAttachNode = value;
            }
        }

        [UEDisplayName("HH挂点名称")]
        public string AttachedNode
        {
            get
            {
                return this.mAttachedNode;
            }
            set
            {
                this.mAttachedNode = value;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if ((fs == null) || (fs.Reader == null))
            {
                return false;
            }
            if (!base.Load(fs, version))
            {
                return false;
            }
            // Same order as Save below: hanger name, HH node, CC node.
            this.AttachName = EditSLBinary.LoadString(fs);
            this.AttachedNode = EditSLBinary.LoadString(fs);
            this.AttachNode = EditSLBinary.LoadString(fs);
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if ((fs == null) || (fs.Writer == null))
            {
                return false;
            }
            if (!base.Save(fs))
            {
                return false;
            }
            EditSLBinary.SaveString(fs, this.AttachName);
            EditSLBinary.SaveString(fs, this.AttachedNode);
            EditSLBinary.SaveString(fs, this.AttachNode);
            return true;
        }
    }

    /// <summary>
    /// Attack action referring to an att file by name, with an optional flag to use the target
    /// position captured at the start.
    /// </summary>
    public class UEActionAttackActionData : UEActionData
    {
        private string mAttackActionName = string.Empty;
        private bool mUsingBeginTargetPos;

        public UEActionAttackActionData() : base(UEActionType.AttackAction)
        {
        }

        [UEEditorField(UEEditorFieldTypes.NameOfObject), UEDisplayName("att文件名")]
        public string AttackActionName
        {
            get
            {
                return this.mAttackActionName;
            }
            set
            {
                this.mAttackActionName = value;
            }
        }

        [UEDisplayName("是否使用开始时目标位置")]
        public bool UsingBeginTargetPos
        {
            get
            {
                return this.mUsingBeginTargetPos;
            }
            set
            {
                this.mUsingBeginTargetPos = value;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if ((fs == null) || (fs.Reader == null))
            {
                return false;
            }
            if (!base.Load(fs, version))
            {
                return false;
            }
            // The att file name is always present, right after the trigger time.
            this.AttackActionName = EditSLBinary.LoadString(fs);
            // The flag exists only in files newer than version 8. For example, a version 8 file
            // stops after the name and UsingBeginTargetPos keeps its current value, false for a
            // new record.
            if (version > 8)
            {
                this.UsingBeginTargetPos = fs.Reader.ReadBoolean();
            }
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if ((fs == null) || (fs.Writer == null))
            {
                return false;
            }
            if (!base.Save(fs))
            {
                return false;
            }
            EditSLBinary.SaveString(fs, this.AttackActionName);
            // Always written, so output has the layout that Load expects for versions above 8.
            fs.Writer.Write(this.UsingBeginTargetPos);
            return true;
        }
    }

    /// <summary>
    /// Camera shake action with defaults of period 100, a shake vector of (0, 0.6, 0) and zero
    /// decay.
    /// </summary>
    public class UEActionCameraShakeData : UEActionData
    {
        private int mPeriod = 100;
        private Vector3 mOneSide = new Vector3(0f, 0.6f, 0f);
        private Vector3 mWeakValue = Vector3.zero;
        /// <summary>
        /// Read from the file and written back unchanged, but not otherwise used here.
        /// </summary>
        private int mVersion;

        public UEActionCameraShakeData() : base(UEActionType.CameraShake)
        {
        }

        [UEDisplayName("震屏最大循环时间")]
        public int Period
        {
            get
            {
                return this.mPeriod;
            }
            set
            {
                this.mPeriod = value;
            }
        }

        [UEDisplayName("震屏方向和大小")]
        public Vector3 OneSide
        {
            get
            {
                return this.mOneSide;
            }
            set
            {
                this.mOneSide = value;
            }
        }

        [UEDisplayName("震屏衰减幅度")]
        public Vector3 WeakValue
        {
            get
            {
                return this.mWeakValue;
            }
            set
            {
                this.mWeakValue = value;
            }
        }

        /// <summary>
        /// Reads trigger time, an int32 kept in mVersion, the int32 period, then the OneSide and
        /// WeakValue vectors through EditSLBinary.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if ((fs == null) || (fs.Reader == null))
            {
                return false;
            }
            if (!base.Load(fs, version))
            {
                return false;
            }
            this.mVersion = fs.Reader.ReadInt32();
            this.Period = fs.Reader.ReadInt32();
            this.OneSide = EditSLBinary.LoadVector3(fs);
            this.WeakValue = EditSLBinary.LoadVector3(fs);
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if ((fs == null) || (fs.Writer == null))
            {
                return false;
            }
            if (!base.Save(fs))
            {
                return false;
            }
            // mVersion goes first so the int32 before Period round-trips exactly as it was read.
            fs.Writer.Write(this.mVersion);
            fs.Writer.Write(this.Period);
            EditSLBinary.SaveVector3(fs, this.OneSide);
            EditSLBinary.SaveVector3(fs, this.WeakValue);
            return true;
        }
    }

    /// <summary>
    /// Base for every action record: owns the trigger time shared by all actions and the type fixed
    /// at construction.
    /// </summary>
    public abstract class UEActionData
    {
        protected float mTriggerTime;
        protected UEActionType mActionType;

        public UEActionData(UEActionType type)
        {
            this.mActionType = type;
        }

        /// <summary>
        /// Factory used to build an empty record for a stored type before Load fills it.
        /// CameraCurve explicitly yields null, and any type not listed falls out of the switch with
        /// data still null, so callers must check the result before calling Load.
        /// </summary>
        public static UEActionData CreateActionData(UEActionType type)
        {
            UEActionData data = null;
            switch (type)
            {
                case UEActionType.SceneEffect:
                    data = new UEActionSceneEffectData();
                    return data;

                case UEActionType.ActorEffect:
                    data = new UEActionRoleEffectData();
                    return data;

                case UEActionType.ActionSound:
                    data = new UEActionSoundCompData();
                    return data;

                case UEActionType.AnimationQueue:
                    data = new UEActionAnimationData();
                    return data;

                case UEActionType.StartOpration:
                    data = new UEActionStartOprationData();
                    return data;

                case UEActionType.CameraShake:
                    data = new UEActionCameraShakeData();
                    return data;

                case UEActionType.AttackAction:
                    data = new UEActionAttackActionData();
                    return data;

                case UEActionType.AttachVisible:
                    data = new UEActionAttachHideData();
                    return data;

                case UEActionType.CameraCurve:
                    return null;

                case UEActionType.AttachSurround:
                    data = new UEActionAttachSurroundData();
                    return data;

                case UEActionType.AttachHoming:
                    data = new UEActionAttachHomingData();
                    return data;
            }
            return data;
        }

        /// <summary>
        /// Empty hook that subclasses may override to free what they hold.
        /// </summary>
        internal virtual void Release()
        {
        }

        /// <summary>
        /// Reads only the trigger time. Every subclass calls this first, so after it returns the
        /// reader is positioned at the subclass's own fields.
        /// </summary>
        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            if ((fs == null) || (fs.Reader == null))
            {
                return false;
            }
            // Version 11 stores the trigger time as a raw int32 converted through
            // UEMathUtil.ConvertToFloat, while other versions store a single-precision float
            // directly.
            if (version == 11)
            {
                int rawTriggerTime = fs.Reader.ReadInt32();
                this.TriggerTime = UEMathUtil.ConvertToFloat(rawTriggerTime);
            }
            else
            {
                this.TriggerTime = fs.Reader.ReadSingle();
            }
            return true;
        }

        /// <summary>
        /// Writes the trigger time as a float, the form that Load reads for versions other than 11.
        /// </summary>
        public virtual bool Save(UEBinaryFile fs)
        {
            if ((fs == null) || (fs.Writer == null))
            {
                return false;
            }
            fs.Writer.Write(this.TriggerTime);
            return true;
        }

        /// <summary>
        /// Shown in the editor as a slider on the action time line.
        /// </summary>
        [UEPropertyShow(UEPropertyShowType.ActionTimeSlider), UEDisplayName("触发时间点")]
        public float TriggerTime
        {
            get
            {
                return this.mTriggerTime;
            }
            set
            {
                this.mTriggerTime = value;
            }
        }

        /// <summary>
        /// Read-only and set only by the constructor, so a record's type cannot change after
        /// creation.
        /// </summary>
        internal UEActionType ActionType
        {
            get
            {
                return this.mActionType;
            }
        }
    }

    /// <summary>
    /// Effect bound to a character: effect name, bind point, and whether it follows the actor and
    /// is destroyed with the action.
    /// </summary>
    public class UEActionRoleEffectData : UEActionData
    {
        private bool mAttachToActor = true;
        private string mBindPoint = "default";
        private bool mDestroyByAction = true;
        private string mEffectName = string.Empty;
        /// <summary>
        /// Not read or written by Load/Save.
        /// </summary>
        private EffectParam mEffectParam;

        public UEActionRoleEffectData() : base(UEActionType.ActorEffect)
        {
        }

        [UEDisplayName("是否跟随角色")]
        public bool AttachToActor
        {
            get
            {
                return this.mAttachToActor;
            }
            set
            {
                this.mAttachToActor = value;
            }
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly), UEDisplayName("角色绑点名"), UEEditorField(UEEditorFieldTypes.BindPoint)]
        public string BindPoint
        {
            get
            {
                return this.mBindPoint;
            }
            set
            {
                this.mBindPoint = value;
            }
        }

        [UEDisplayName("是否跟随动作条消失")]
        public bool DestroyByAction
        {
            get
            {
                return this.mDestroyByAction;
            }
            set
            {
                this.mDestroyByAction = value;
            }
        }

        [UEDisplayName("特效名字"), UEEditorField(UEEditorFieldTypes.NameOfObject), UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string EffectName
        {
            get
            {
                return this.mEffectName;
            }
            set
            {
                this.mEffectName = value;
            }
        }

        /// <summary>
        /// After the trigger time, reads effect name, bind point, DestroyByAction, then
        /// AttachToActor. Both booleans default to true only for records that are created rather
        /// than loaded.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if ((fs == null) || (fs.Reader == null))
            {
                return false;
            }
            if (!base.Load(fs, version))
            {
                return false;
            }
            this.EffectName = EditSLBinary.LoadString(fs);
            this.BindPoint = EditSLBinary.LoadString(fs);
            this.DestroyByAction = fs.Reader.ReadBoolean();
            this.AttachToActor = fs.Reader.ReadBoolean();
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if ((fs == null) || (fs.Writer == null))
            {
                return false;
            }
            if (!base.Save(fs))
            {
                return false;
            }
            EditSLBinary.SaveString(fs, this.EffectName);
            EditSLBinary.SaveString(fs, this.BindPoint);
            fs.Writer.Write(this.DestroyByAction);
            fs.Writer.Write(this.AttachToActor);
            return true;
        }
    }

    /// <summary>
    /// Scene effect placed with an offset and rotation that can either follow the character or be
    /// used as given.
    /// </summary>
    public class UEActionSceneEffectData : UEActionData
    {
        /// <summary>
        /// Default zero vector until Load or the editor sets it.
        /// </summary>
        private Vector3 mOffSet;
        private Vector3 mRot;
        private bool mbRotFollow;
        private EffectParam mEffectParam;
        private string mEffectName = string.Empty;
        private bool mbOffsetFollow = true;

        public UEActionSceneEffectData() : base(UEActionType.SceneEffect)
        {
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly), UEDisplayName("特效名称"), UEEditorField(UEEditorFieldTypes.NameOfObject)]
        public string EffectName
        {
            get
            {
                return this.mEffectName;
            }
            set
            {
                this.mEffectName = value;
            }
        }

        /// <summary>
        /// Help-box text properties such as this one only carry an editor message and are never
        /// saved.
        /// </summary>
        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc), UEDisplayName("如果选择跟随角色位移则用当前角色的矩阵计算输入的偏移量+当前位置，否则用输入的位移加当前位置")]
        public string OffsetFollowDesc { get; set; }

        [UEDisplayName("偏移")]
        public Vector3 Offset
        {
            get
            {
                return this.mOffSet;
            }
            set
            {
                this.mOffSet = value;
            }
        }

        [UEDisplayName("跟随角色位移")]
        public bool OffsetFollow
        {
            get
            {
                return this.mbOffsetFollow;
            }
            set
            {
                this.mbOffsetFollow = value;
            }
        }

        [UEDisplayName("如果选择随角色旋转则用当前角色的旋转，否则用输入的旋转"), UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
        public string RotFollowDesc { get; set; }

        [UEDisplayName("旋转")]
        public Vector3 Rot
        {
            get
            {
                return this.mRot;
            }
            set
            {
                this.mRot = value;
            }
        }

        [UEDisplayName("跟随角色旋转")]
        public bool RotFollow
        {
            get
            {
                return this.mbRotFollow;
            }
            set
            {
                this.mbRotFollow = value;
            }
        }

        /// <summary>
        /// Auto-property that is saved and loaded only for newer versions (see Load).
        /// </summary>
        [UEDisplayName("贴地面，不跟随角色的位置")]
        public bool SetToGround { get; set; }

        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc), UEDisplayName("如果开启下面的使用初始位置时，则上面的跟随旋转和跟随移动都无效")]
        public string UsingCastPosDesc { get; set; }

        [UEDisplayName("是否用开始时位置")]
        public bool UsingBeginCastPos { get; set; }

        /// <summary>
        /// Reads, in order: trigger time, effect name, offset, rotation, OffsetFollow, RotFollow,
        /// then the version-gated booleans.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if ((fs == null) || (fs.Reader == null))
            {
                return false;
            }
            if (!base.Load(fs, version))
            {
                return false;
            }
            this.EffectName = EditSLBinary.LoadString(fs);
            this.Offset = EditSLBinary.LoadVector3(fs);
            this.Rot = EditSLBinary.LoadVector3(fs);
            this.OffsetFollow = fs.Reader.ReadBoolean();
            this.RotFollow = fs.Reader.ReadBoolean();
            // SetToGround appears only after version 4 and UsingBeginCastPos only after version 8.
            // For example, a version 6 file supplies SetToGround but not UsingBeginCastPos, which
            // stays false.
            if (version > 4)
            {
                this.SetToGround = fs.Reader.ReadBoolean();
            }
            if (version > 8)
            {
                this.UsingBeginCastPos = fs.Reader.ReadBoolean();
            }
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if ((fs == null) || (fs.Writer == null))
            {
                return false;
            }
            if (!base.Save(fs))
            {
                return false;
            }
            EditSLBinary.SaveString(fs, this.EffectName);
            EditSLBinary.SaveVector3(fs, this.Offset);
            EditSLBinary.SaveVector3(fs, this.Rot);
            fs.Writer.Write(this.OffsetFollow);
            fs.Writer.Write(this.RotFollow);
            // Both gated booleans are always written, giving the newest layout that Load handles.
            fs.Writer.Write(this.SetToGround);
            fs.Writer.Write(this.UsingBeginCastPos);
            return true;
        }
    }
}
