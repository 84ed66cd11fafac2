namespace BelraVex
{
    /// <summary>
    /// Bit flags of what a world ray trace looks at.
    /// </summary>
    public enum RAYTRACE_STUFF
    {
        TERRAIN = 1,
        SCENE_OBJ = 2,
        UE_OBJ_IN_MANAGERS = 4,
    }
}
