/// <summary>
/// League reputations the league boss costs, as indexes of UELeagueDetail.GetReputation (the
/// LEAGUE_REPUTATION_INDEX numbering).
/// </summary>
public enum LeagueRepClass
{
    LEAGUE_REP_MONEY = LEAGUE_REPUTATION_INDEX.LEAGUE_REPUTATION_MONEY,     // 帮会资金
    LEAGUE_REP_KINGDOM = LEAGUE_REPUTATION_INDEX.LEAGUE_REPUTATION_KP,      // 王国积分
}
