/// <summary>
/// Instance types of DYNAMIC_INSTANCE_CONFIG.type that end with the victory and result dialogs,
/// in the UEDungeon.DUNGEON_TYPE numbering: the task (story) instances and the single-player
/// staged instances.
/// </summary>
public enum INST_TYPE
{
    PERSONAL_TOWER = UEDungeon.DUNGEON_TYPE.SINGLE,    // 单人副本
    PERSONAL_STORY = UEDungeon.DUNGEON_TYPE.TASK,      // 任务副本
}
