/// <summary>
/// Answer of a yes/no request sent back on an rpc: 0 agrees and 1 refuses, as for the team
/// invite and apply answers (UETeamMan).
/// </summary>
public enum DLG_YESNO_STATE
{
    DYS_YES = 0,
    DYS_NO = 1,
}
