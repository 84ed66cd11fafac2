namespace UEPlayerDef
{
    /// <summary>
    /// Slots of a player's shown equipment (UEPlayer.Equips). The weapon is slot 0; SE_COUNT is the
    /// length of the Equips array.
    /// </summary>
    public enum SLOT_EQUIPMENT
    {
        SE_WEAPON = 0,  //武器
        SE_COUNT = 10,
    }
}
