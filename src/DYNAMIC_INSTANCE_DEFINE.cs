/// <summary>
/// Template ids of instances the client names.
/// </summary>
public enum DYNAMIC_INSTANCE_DEFINE
{
    /// <summary>
    /// The 3v3 arena (UEArenaMan.ARENA3V3_INSTANCEID).
    /// </summary>
    ARENA_BATTLE = UEArenaMan.ARENA3V3_INSTANCEID,
}
