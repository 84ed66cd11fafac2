/// <summary>
/// Declares game-side enumerations, each with explicit integer values and no behavior. Every one
/// except STATE_ID runs from zero upward in steps of one. STATE_ID has a plain run from 0 to 11,
/// then marker values at 100, 200 and 300 that each open a further block; for example, 101 to 104
/// follow STATE_HP_ONLY_BEGIN. Because the numbers are written out, reordering members leaves each
/// value unchanged. Changing a number changes which name a stored or cast integer maps to.
/// </summary>
public enum MRC_TYPE
{
    MRC_SUCCESS = 0,
    MRC_ALREADY_MOUNT = 1,
    MRC_INVALID_MOUNT = 2,
    MRC_INVALID_STATE = 3,
    MRC_COMBAT_DISABLED = 4,
    MRC_INVALID_AREA = 5,
    MRC_NOT_ENOUGH_LEVEL = 6,
    MRC_INVALID_MOUNT_AREA = 7,
}

public enum MUSIC_DEF
{
    NONE = 0,
    FIGHTING = 1,
}

public enum PAUSE_COUNT_STATE
{
    PAUSE_INIT = 0,
    BEGIN_PAUSE_TIMER = 1,
    PAUSE_TIMING = 2,
    PAUSE_TIMER_OVER = 3,
    PAUSE_FINISHED = 4,
}

public enum POWER_STATE
{
    GOOD = 0,
    MIDDLE = 1,
    LOW = 2,
}

public enum ProfilerType
{
    STAT = 0,
    FPS = 1,
    INFO = 2,
    GESTURE = 3,
    LOG = 4,
    ASSET = 5,
}

public enum STATE_ID
{
    STATE_UNKNOWN = 0,
    STATE_DUMMY = 1,
    STATE_STAND = 2,
    STATE_MOVE = 3,
    STATE_ENCHANT = 4,
    STATE_SESSION = 5,
    STATE_DEAD = 6,
    STATE_CONTROLLED = 7,
    STATE_HUGGED = 8,
    STATE_USE = 9,
    STATE_PATHMOVE = 10,
    STATE_WEDDINGPARADE = 11,
    STATE_HP_ONLY_BEGIN = 100,
    STATE_HP_SERVMOVE = 101,
    STATE_HP_LOOT = 102,
    STATE_HP_MINE = 103,
    STATE_HP_SERVICE = 104,
    STATE_EP_ONLY_BEGIN = 200,
    STATE_EP_IDLE = 201,
    STATE_NPC_ONLY_BEGIN = 300,
}

public enum VITAL_CHANGE_REASON
{
    VITAL_CHANGE_REASON_UPDATE = 0,
    VITAL_CHANGE_REASON_CASH_BUY = 1,
    VITAL_CHANGE_REASON_ITEM_BUY = 2,
    VITAL_CHANGE_REASON_INSTANCE = 3,
    VITAL_CHANGE_REASON_WIPEOUT = 4,
    VITAL_CHANGE_REASON_TASK = 5,
    VITAL_CHANGE_REASON_CLEAR_FATIGUE = 6,
    VITAL_CHANGE_REASON_DEBUG = 7,
}

public enum WING_STATE
{
    WING_STATE_UNKNOWN = 0,
    WING_STATE_LOCKED = 1,
    WING_STATE_UPGRADE = 2,
    WING_STATE_BREAK = 3,
    WING_STATE_OK = 4,
}

public enum WORLD_STATE
{
    INIT = 0,
    LOADING_DATA = 1,
    LOADING_SCENE = 2,
    LOADED = 3,
}

public enum WorldType
{
    WORLD_TYPE_GAME = 0,
    WORLD_TYPE_LOGIN = 1,
}
