/// <summary>
/// Faction of a battlefield entry (battle_faction of the battle info and result messages); 0 is
/// no faction.
/// </summary>
public enum BATTLE_INFO_FACTION
{
    BATTLE_INFO_ATTACKER = 1,   // 进攻方
    BATTLE_INFO_DEFENCER = 2,   // 防御方
}
