/// <summary>
/// General-limit ids (UIDataGeneralLimit) of the parts of the fight power, the ids DataDef gives
/// as LIMIT_ID_*.
/// </summary>
public enum PLAYER_LIMIT
{
    SERVANT_INC_MAX = DataDef.LIMIT_ID_SERVANT,         // 宠物
    EQUIP_BODY = DataDef.LIMIT_ID_EQUIP_REINFORCE,      // 强化
    GEM_FOUR = DataDef.LIMIT_ID_GEM,                    // 宝石
    RIDE = DataDef.LIMIT_ID_MOUNT,                      // 坐骑
    WING = DataDef.LIMIT_ID_WING,                       // 翅膀
    SPEC_SKILL = DataDef.LIMIT_ID_SKILL,                // 技能
}
