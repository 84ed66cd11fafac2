/*
 * Turns an action-bar attack step into an attack request for the shared attack manager.
 * BeginAction reads the effect flags, target and positions from the owning bar's parameters. It
 * combines them with this component's attack name and begin-position flag in a UEAttackActionParam
 * and passes that to UEAttackActionMan.AddAttackAction. PreLoad sends a smaller parameter set to
 * the same manager ahead of time. Load, Save and CloneData carry the two editable fields.
 */
namespace BelraVex
{
    [UEActionTypeName(UEActionType.AttackAction)]
    [UEDisplayName("Att文件")]
    public class UEActAttackAction : UEActionComponent
    {
        public const string Format_AttackActionName = "AttackActionName: ";

        /// <summary>
        /// Name of the attack definition; it is sent to the manager both when preloading and when
        /// the attack starts.
        /// </summary>
        private string mAttackActionName = string.Empty;
        private bool mUsingBeginTargetPos = false;

        public UEActAttackAction()
            : base(UEActionType.AttackAction)
        {
        }

        #region Display
        [UEDisplayName("att文件名")]
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        public string AttackActionName
        {
            get { return mAttackActionName; }
            set { mAttackActionName = value; }
        }

        [UEDisplayName("是否使用开始时目标位置")]
        public bool UsingBeginTargetPos
        {
            get { return mUsingBeginTargetPos; }
            set { mUsingBeginTargetPos = value; }
        }
        #endregion

        internal override bool BeginAction()
        {
            if (!base.BeginAction())
            {
                return false;
            }

            // With effects switched off the step counts as handled: it disables itself and reports
            // success, so nothing is spawned but the bar does not see a failure.
            if (!EntityAct.Param.showeffect)        // 不显示特效，则跳过
            {
                Enable = false;
                return true;
            }

            long TargetEntityID = EntityAct.Param.targetentityid;
            // A zero target ID means there is nothing to attack; unlike the hidden-effect case,
            // this disables the step and reports failure.
            if (TargetEntityID == 0L)
            {
                Enable = false;
                return false;
            }
            UEAttackActionParam ActionParam;
            ActionParam = new UEAttackActionParam();
            ActionParam.HideRoleEffect = EntityAct.Param.hideroleeffect;
            ActionParam.EffectLv = EntityAct.Param.effectlv;
            ActionParam.CastEntityID = Entity.ID;
            ActionParam.TargetEntityID = TargetEntityID;
            ActionParam.AttName = AttackActionName;
            ActionParam.TargetPos = EntityAct.Param.targetPos;
            // Both the live target position and the one captured when the bar began are passed,
            // together with UsingBeginTargetPos, so the choice between them is not made here.
            ActionParam.BeginTargetPos = EntityAct.BeginTargetPos;
            ActionParam.UsingBeginTargetPos = UsingBeginTargetPos;
            ActionParam.StayType = Entity.StayType;
            ActionParam.hidehiteffect = EntityAct.Param.hidehiteffect;
            UEAttackAction AttackAction = BelraVexRoot.UEAttackActionMan.AddAttackAction(ActionParam);

            return true;
        }

        internal override bool CloneData(UEActionComponent clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }

            // The source must be a UEActAttackAction: otherwise the as cast gives null and reading
            // its properties throws.
            AttackActionName = (clone as UEActAttackAction).AttackActionName;
            UsingBeginTargetPos = (clone as UEActAttackAction).UsingBeginTargetPos;
            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }

            AttackActionName = EditSLBinary.LoadString(fs);
            // Data written before version 9 has no flag, so the field keeps its current value;
            // Save always writes it, so resaved data uses the newer layout.
            if (version > 8)
            {
                UsingBeginTargetPos = fs.Reader.ReadBoolean();
            }
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            if (!base.Save(fs))
            {
                return false;
            }

            // Field order must match Load: the name string first, then the flag.
            EditSLBinary.SaveString(fs, AttackActionName);
            fs.Writer.Write(UsingBeginTargetPos);
            return true;
        }

        internal override void PreLoad(
            LOADPRIORITY priority = LOADPRIORITY.NORMAL,
            ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE
            )
        {
            // Only name, stay type and priority are set, and stay type and priority come from the
            // caller rather than from the entity as in BeginAction.
            UEAttackActionParam ActionParam;
            ActionParam = new UEAttackActionParam();
            ActionParam.AttName = AttackActionName;
            ActionParam.StayType = staytype;
            ActionParam.Priority = priority;
            BelraVexRoot.UEAttackActionMan.PreLoad(ActionParam);
        }
    }
}
