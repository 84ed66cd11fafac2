/// <summary>
/// Tween groups of the boss target bar's prefab (group 0 is the panel's open/close group).
/// </summary>
public enum UITWEENER_ID
{
    SELF_ACTIVED = 1,
    WARNING = 2,
    RECYCLE_ACTIVED = 3,
    HP_INDEX_CHANGE = 4,
}
