/// <summary>
/// Values of the data tables as the client reads them.
/// </summary>
public class UEDataTableDef
{
    /// <summary>
    /// DYNAMIC_INSTANCE_CONFIG.type, in the UEDungeon.DUNGEON_TYPE numbering.
    /// </summary>
    public enum DynInsType
    {
        SIGNAL = UEDungeon.DUNGEON_TYPE.SINGLE,     // 单人副本
    }
}
