/// <summary>
/// Rows of the observe-player comparison (DlgObservePlayerProp), one grid cell each in this order.
/// </summary>
public enum OB_HOST_PLAYER
{
    MAX_HP = 0,    // 最大生命值
    ALL_ATTR_DMG_LOW,    // 攻击
    ATTACK_PROP_DMG_PHYSIC,    // 物理攻击
    ATTACK_PROP_DMG_FIRE,    // 火焰攻击
    ATTACK_PROP_DMG_FROST,    // 冰霜攻击
    ATTACK_PROP_DMG_LIGHT,    // 闪电攻击
    ATTACK_PROP_DMG_POSION,    // 毒素攻击
    DEF,    // 防御
    ATTACK,    // 攻击强度
    ARMOR,    // 护甲
    LUCK_DMG_RATE,    // 幸运打击
    CRIT_RATE,    // 暴击率
    IMPAIR_CRIT_RATE,    // 命中率
    CRIT_DMG_RATIO,    // 暴击伤害
    IMPAIR_CRIT_DMG_RATIO,    // 穿透伤害
    HP_GEN_IN_COMBAT,    // 自然恢复HP(战斗中每5秒恢复HP)
    HP_GEN_IN_COMBAT_MIN,    // 自然恢复HP(战斗中每5秒恢复HP) 去除万分比
    UEMASTER,    // 箭矢抗性
    UEMASTER1,    // 毒素抗性
    UEMASTER2,    // 火焰抗性
    UEMASTER3,    // 冰霜抗性
    UEMASTER4,    // 闪电抗性
    RESIST,    // 物理抗性
    RESIST1,    // 火焰抗性
    RESIST2,    // 冰霜抗性
    RESIST3,    // 闪电抗性
    RESIST4,    // 毒素抗性
}
