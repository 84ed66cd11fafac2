/// <summary>
/// Slots of the element damage array (UEHostDef.HostProp.propDmg, 5 long), in the order of the
/// resistances: physical, fire, frost, lightning, poison.
/// </summary>
public enum PROP_DMG
{
    PHYSIC = 0,     // 物理
    FIRE,           // 火焰
    FROST,          // 冰霜
    LIGHT,          // 闪电
    POISON,         // 毒素
}
