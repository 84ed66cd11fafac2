/// <summary>
/// Declares skill-casting enumerations with explicit values and no behavior. Most start at zero,
/// but SkillMoveType starts at -1 for NONE. SKILLSTATE_COUNT is 3, the number of members listed
/// before it.
/// </summary>
public enum LeaveSkillMoveMode
{
    LEAVESM_NORMAL = 0,
    LEAVESM_INTERRUPT = 1,
}

public enum SKILLSTATE_ENUM
{
    SKILLSTATE_NONE = 0,
    SKILLSTATE_CAN_MOVE = 1,
    SKILLSTATE_CANNOT_MOVE = 2,
    SKILLSTATE_COUNT = 3,
}

public enum SkillCameraFaceAdjustType
{
    NONE = 0,
    ALWAYS_LOOK = 1,
    GRADUALLY_LOOK = 2,
    FAR_CAM_DISTANCE = 3,
    NEAR_CAM_DISTANCE = 4,
    RESERVED = 5,
    CAM_ANIMATION = 6,
}

public enum SkillCancelFaceLock
{
    NO = 0,
    YES = 1,
    NONE = 2,
}

public enum SkillEffectTimeType
{
    NONE = 0,
    SKILL_LOOP = 1,
    PROCESS_LOOP = 2,
}

public enum SkillMoveStyle
{
    LINEAR = 0,
    TELEPORT = 1,
    JUMP = 2,
    /// <summary>
    /// NONE is 3 here, not 0, so a default SkillMoveStyle reads as LINEAR.
    /// </summary>
    NONE = 3,
}

public enum SkillMoveType
{
    NONE = -1,
    CAN_MOVE = 0,
    CAN_MOVE_CANCEL = 1,
    CAN_NOT_MOVE = 2,
}
