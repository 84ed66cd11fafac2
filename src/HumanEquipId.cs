/// <summary>
/// Slots of a demo player's shown equipment, the slots of UEPlayer.Equips.
/// </summary>
public enum HumanEquipId
{
    HEI_WEAPON = UEPlayerDef.SLOT_EQUIPMENT.SE_WEAPON,
}
