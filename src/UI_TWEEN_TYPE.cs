/// <summary>
/// Tween groups of the wing dialog's prefab. The break page uses the same groups as the mount
/// dialog, which writes them as numbers (break view 9, return 10, bless fly 3).
/// </summary>
public enum UI_TWEEN_TYPE
{
    WINGCELLCHOOSEFX = 1,
    WINGMATERIACONTFX = 2,
    WINGBREAKCLICKFX = 3,
    BREAKVIEWANIM = 9,
    WINGBREAKRETURN = 10,
}
