/// <summary>
/// Object definitions shared with the server.
/// </summary>
public class UEDefDef
{
    /// <summary>
    /// Bits of an object's 64-bit state word as the server sends it (UEPlayer.States). The bits
    /// the client also tests by number elsewhere: dead 0, transformed 1, sneaking 3, dying 32,
    /// crushed (not selectable) 34, in league war 60. INVADER_FLAG, FLOATING and PATH_MOVING
    /// are tested nowhere else by number.
    /// </summary>
    public enum OBJECT_STATE : ulong
    {
        OS_DEAD = 1UL << 0,
        OS_TRANSFORMED = 1UL << 1,
        OS_INVADER_FLAG = 1UL << 2,
        OS_SNEAKING = 1UL << 3,
        OS_DYING = 1UL << 32,
        OS_FLOATING = 1UL << 33,
        OS_GANGCRUSHFLINTED = 1UL << 34,
        OS_PATH_MOVING = 1UL << 35,
        OS_INLEAGUEWAR = 1UL << 60,
    }
}
