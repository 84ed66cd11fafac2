/// <summary>
/// Equipment slots of another player's shown equipment; PE_COUNT is the length of
/// UEPlayer.Equips, the slots the equip masks cover.
/// </summary>
public enum PLAYER_EQUIP
{
    PE_COUNT = UEPlayerDef.SLOT_EQUIPMENT.SE_COUNT,
}
