/*
 * Holds network-related enumerations, with explicit values counting up from zero, and
 * PageNoticeInfo, a struct of four public fields with no behavior.
 */
using System;

public enum MsgOrientation
{
    IN = 0,
    OUT = 1,
}

public enum PING_COUNT_STATE
{
    NO_HINTING = 0,
    COUNTING = 1,
    HINTING = 2,
}

public enum PING_HINT_STATE
{
    NONE = 0,
    FIRST_HINT = 1,
    FOLLOW_HINT = 2,
}

public enum PING_STATE
{
    GOOD = 0,
    MIDDLE_GOOD = 1,
    MIDDLE = 2,
    MIDDLE_LOWER = 3,
    LOW = 4,
}

public enum RoleInfoSendType
{
    INFO_CHANGE = 0,
    LOGIN = 1,
    CREATE_NEW_ROLE = 2,
}

public enum SERVER_LINK_LOAD_TYPE
{
    INIT = 0,
    LOADING = 1,
    RELOADING = 2,
    LOADED = 3,
    ERROR = 4,
    FINISHED = 5,
}

public enum SERVER_STATE
{
    NORMAL = 0,
    HOT = 1,
    MAINTAIN = 2,
}

public enum SOUTHEAST_LOGIN_TYPE
{
    GUEST = 0,
    LINE = 1,
    GOOGLEPLAY = 2,
}

/// <summary>
/// As a struct, PageNoticeInfo is copied on assignment, so editing a copy's field leaves the
/// original unchanged. A default instance has zero integers and null strings.
/// </summary>
public struct PageNoticeInfo
{
    public int index;
    public int Type;
    public string Content;
    public string ContentUrl;
}
