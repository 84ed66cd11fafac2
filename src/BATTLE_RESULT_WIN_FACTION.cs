/// <summary>
/// Winner of a battlefield (UEGSS2CBattleResult.win_faction) besides the two factions of
/// BATTLE_INFO_FACTION: BATTLE_RESULT_SAME, neither of them, is a draw.
/// </summary>
public enum BATTLE_RESULT_WIN_FACTION
{
    BATTLE_RESULT_SAME = 2,
}
