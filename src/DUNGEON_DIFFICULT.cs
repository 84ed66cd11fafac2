/// <summary>
/// Difficulty of a dungeon (DYNAMIC_INSTANCE_CONFIG.difficulty), in the numbering of
/// UEDungeon.DUNGEON_GRADE: normal, hero, hell, inferno.
/// </summary>
public enum DUNGEON_DIFFICULT
{
    NORMAL = UEDungeon.DUNGEON_GRADE.DUNGEON_GRADE_COMMON,      // 普通
    HERO = UEDungeon.DUNGEON_GRADE.DUNGEON_GRADE_HARD,         // 困难
    HELL = UEDungeon.DUNGEON_GRADE.DUNGEON_GRADE_HELL,         // 噩梦
    INFERNO = UEDungeon.DUNGEON_GRADE.DUNGEON_GRADE_INFERNO,   // 地狱
}
