/// <summary>
/// What opening a dungeon difficulty takes, in the difficulty numbering of
/// DYNAMIC_INSTANCE_CONFIG.difficulty (DUNGEON_DIFFICULT): the hell difficulty takes its pass
/// item, the inferno difficulty the cleared normal and hell difficulties and the pass item.
/// </summary>
public enum UDM_PREMISE
{
    UDM_ITEM = DUNGEON_DIFFICULT.HELL,
    NORMAL_HELL_AND_ITEM = DUNGEON_DIFFICULT.INFERNO,
}
