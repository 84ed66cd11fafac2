/// <summary>
/// TEAMERRO maps names to explicit codes 450 through 461, then 501 and 502. TEAMLEAVEREASON counts
/// from 0 to 3.
/// </summary>
internal enum TEAMERRO
{
    /// <summary>
    /// No TEAMERRO member is zero, so a default TEAMERRO value matches none of these names.
    /// </summary>
    ERROR_TEAM_FULL = 450,
    ERROR_TEAM_PLAYERINTEAM = 451,
    ERROR_TEAM_REFUSED = 452,
    ERROR_TEAM_NOTFOUND = 453,
    ERROR_TEAM_LEADEROFFLINE = 454,
    ERROR_TEAM_TRYAGAIN = 455,
    ERROR_TEAM_SETRULE_DENY = 456,
    ERROR_TEAM_RULEVOTING = 457,
    ERROR_TEAM_PRIVILEDGE = 458,
    ERROR_TEAM_VOTECOOL = 459,
    ERROR_TEAM_INVITETIMEOUT = 460,
    ERROR_TEAM_APPLYTIMEOUT = 461,
    ERROR_CMD_INVALID = 501,
    ERROR_PLAYER_OFFLINE = 502,
}

public enum TEAMLEAVEREASON
{
    TEAM_LEAVE_LEAVE = 0,
    TEAM_LEAVE_KICK_OUT = 1,
    TEAM_LEAVE_DISMISS = 2,
    Team_LEAVE_PLATFORM = 3,
}
