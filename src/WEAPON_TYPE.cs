/// <summary>
/// Weapon slots of a player's shown equipment (UEPlayer.Equips); the main-hand weapon is the
/// weapon slot.
/// </summary>
public enum WEAPON_TYPE
{
    W_MAINHAND = UEPlayerDef.SLOT_EQUIPMENT.SE_WEAPON,
}
