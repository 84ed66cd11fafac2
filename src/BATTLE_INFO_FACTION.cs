/// <summary>
/// Faction of a battlefield entry (battle_faction of the battle info and result messages), the values
/// of UEBattleMan.BATTLE_FACTION.
/// </summary>
public enum BATTLE_INFO_FACTION
{
    BATTLE_INFO_ATTACKER = 0,   // 进攻方
    BATTLE_INFO_DEFENCER = 1,   // 防御方
}
